/*
 * Loads a TextAsset by Resources path, drops carriage returns, splits on newlines, reads the first
 * line as column names and builds one dictionary per non-blank later line, in file order.
 */
using System.Collections.Generic;
using UnityEngine;

// Resources 폴더의 CSV를 읽어 줄마다 (열 이름, 값) 사전으로 돌려준다. 숫자는 int 또는 float이 된다.
public class CSVReader
{
	public static List<Dictionary<string, object>> Read(string file)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load<TextAsset>(file);
		string[] lines = data.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split(',');

		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
			{
				continue;
			}

			string[] values = lines[i].Split(',');
			Dictionary<string, object> entry = new Dictionary<string, object>();
			// Fields split on every comma with no quote handling; columns past the shorter of
			// header and row are skipped, and int is tried before float.
			for (int j = 0; j < header.Length && j < values.Length; j++)
			{
				int n;
				float f;
				if (int.TryParse(values[j], out n))
				{
					entry[header[j]] = n;
				}
				else if (float.TryParse(values[j], out f))
				{
					entry[header[j]] = f;
				}
				else
				{
					entry[header[j]] = values[j];
				}
			}
			list.Add(entry);
		}
		return list;
	}
}
