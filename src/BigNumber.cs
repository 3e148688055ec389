/*
 * Turns a double into short text: below 1000 the floored whole number, otherwise the value divided
 * by 1000^index, cut to two decimals, plus a suffix, so 1234567 gives 1.23M.
 */
using System;
using UnityEngine;

public class BigNumber : MonoBehaviour
{
	// 1000 단위마다 K, M, B, T 다음은 aa, ab ... 
	private string[] _unit = { "", "K", "M", "B", "T" };

	public string ChangeBigNumber(double value)
	{
		if (value < 1000)
		{
			return Math.Floor(value).ToString();
		}

		int index = (int)Math.Floor(Math.Log10(value) / 3);
		double num = Math.Floor(value / Math.Pow(1000, index) * 100) / 100;

		return num.ToString("0.##") + UnitName(index);
	}

	private string UnitName(int index)
	{
		if (index < _unit.Length)
		{
			return _unit[index];
		}

		int i = index - _unit.Length;
		// Past T, index 5 gives aa and index 31 gives ba.
		return ((char)('a' + i / 26)).ToString() + (char)('a' + i % 26);
	}
}
