/*
 * Coin upgrade that sets the game manager's maximum put count to _initData plus the level and
 * writes it to every max-count label. Whenever that maximum exceeds the capacity of the current
 * pockets, it opens another pocket. The pocket count is saved under its own tag and included in
 * the dictionary export and import.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Upgrade_MaxPut : WarriorUpgrade_MakeMax
{
    public int _pocketCount;
    public int _pocketPutNum;

	protected override void PriceCalculate()
	{
		// Grows tenfold per level: 10, 100, 1000 at levels 0, 1, 2.
		_price = System.Math.Round(10 * System.Math.Pow(10, _curLevel));
	}

	protected override void Upgrade(bool load)
	{
		_gameManager._maxPutNum = _initData + _curLevel;
        for (int i = 0; i < _gameManager._maxPutNumText.Length; i++)
        {
            _gameManager._maxPutNumText[i].text = _gameManager._maxPutNum.ToString();
        }

        // Opens at most one pocket per upgrade. With 5 slots per pocket and 1 pocket, a max of 6
        // raises the count to 2.
        if(_gameManager._maxPutNum > _pocketPutNum * _pocketCount)
        {
            _pocketCount++;

            CheckPocketCount();
        }
    }

    void CheckPocketCount()
    {
        // A single pocket shows no extra columns or backing. From two pockets up, the first
        // _pocketCount columns and the backing are shown.
        if (_pocketCount == 1)
            return;

        for (int i = 0; i < _pocketCount; i++)
        {
            _gameManager._pocketCol[i].SetActive(true);
        }

        _gameManager._pocketBack.gameObject.SetActive(true);
    }

    protected override void Save()
    {
        base.Save();
        ES2.Save(_pocketCount, _saveFileName + "BCN");
    }

    protected override void Load(ES2Data es2data)
    {
        base.Load(es2data);

        if(es2data.TagExists("BCN"))
        {
            _pocketCount = es2data.Load<int>("BCN");
            CheckPocketCount();
        }
    }

    protected override void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            dic.Add(_saveName + _saveNum, _curLevel.ToString());
        }

        if (es2data.TagExists("BCN"))
        {
            dic.Add("BCN", _pocketCount.ToString());
        }
	}

	protected override void RenreviaLoad(Dictionary<string, string> dic)
	{
		if (dic.ContainsKey(_saveName + _saveNum))
		{
			ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
		}

        if(dic.ContainsKey("BCN"))
        {
            ES2.Save(int.Parse(dic["BCN"].ToString()), _saveFileName + "BCN");
        }
	}
}
