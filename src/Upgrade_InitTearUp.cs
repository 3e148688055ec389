/*
 * Upgrade that raises the starting tier for one equipment type (_typeNum) and removes anything
 * below it. A level above the weapon's highest made tier spawns a default item of the top tier.
 * Lower-tier items, and for type 3 lower-tier pets, are then destroyed, and the put counter is
 * adjusted.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade_InitTearUp : WarriorUpgrade_Int
{
    public EquipPet _equipPet;
    public EquipWeapon _equipWeapon;
    public int _typeNum;

    protected override void PriceCalculate()
    {
		// 50 times the current level, capped at 300: level 2 costs 100, and level 6 and up cost
		// 300.
		_price = 50 * _curLevel;

        if (_price > 300) _price = 300;
    }

    protected override void Upgrade(bool load)
    {
        _equipWeapon._defaultTearLevel = _curLevel;

        if (_curLevel > _equipWeapon._maxMakeTearLevel)
        {
            // Tiers are 1-based, so tier N sits at index N - 1.
            GameObject obj = _equipWeapon._objects[_equipWeapon._defaultTearLevel - 1];
            MouseEventEquip _equip = obj.GetComponent<MouseEventEquip>();

            _equipWeapon.CheckPopUp(_equipWeapon._defaultTearLevel, _equip._power, obj, _equipWeapon._objectsName[_equip._tearLevel - 1].text);
            if (_typeNum.Equals(3))
            {
                _equipPet.CheckPet(_equip._tearLevel);
            }
            _gameManager._curPutNum[_typeNum]++;
            _equipWeapon.CreateDefultEquip(_typeNum, new Vector2(0, -2.5f), false);

        }

        foreach (Transform tr in _gameManager._tapForder[_typeNum].transform)
        {
            // Only children tagged Equip are checked. Each one destroyed lowers the tab's put
            // count by one.
            if (tr.tag.Equals("Equip") && tr.GetComponent<MouseEventEquip>()._tearLevel < _curLevel)
            {
                // Unity defers Destroy to the end of the frame, so removing children here doesn't
                // disturb the transform loop.
                Destroy(tr.gameObject);
                _gameManager._curPutNum[_typeNum]--;
            }
        }

        if (_typeNum.Equals(3))
        {
            foreach (Transform tr in _equipPet._petForder)
            {
                if (tr.tag.Equals("ObjPool")) continue;
                if (tr.GetComponent<Pet>()._tearLevel < _curLevel)
                {
                    Destroy(tr.gameObject);
                }
            }
        }

        _playerWpState.TotalValue();
        if (_gameManager._curTap.Equals(_typeNum)) _gameManager.PutNumCalcul(_typeNum); //펫의 경우 풀링이라 관련이없음 
    }

	/// <summary>
	/// Restores only the level and default tier; no items are spawned or destroyed on load.
	/// </summary>
	protected override void Load(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            _equipWeapon._defaultTearLevel = _curLevel;
        }
        else
        {
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
        }
    }
}
