/*
 * Handles star objects on the weapon tabs. Merging two stars draws a weapon tier from the CSV star
 * table. Clicking a goblin bag yields a weapon of the bag's tier. CreateDefultEquip spawns a fresh
 * star. Each path plays the boom effect and updates the GameManager put count for the tab. Weapon
 * spawns are handed to that tab's EquipWeapon through StartWaitCheckCoroutine, which spawns after
 * 0.25 s. The tab components come from the parent's ParentComponent in Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EquipStar : EquipWeapon
{
	public List<Dictionary<string, object>>		_starTable;
	public WeaponBook[]	_wBook;
	public int[]		_bonusStar;
	public SaveLoadData _saveLoadData;

	/// <summary>
	/// Tab components indexed by typeNum, 0 to 3, copied from ParentComponent._equips in Awake.
	/// </summary>
	private EquipWeapon[]	_equipWeapon 		= new EquipWeapon[4];
	private WaitForSeconds	waitCoroutineTime 	= new WaitForSeconds(0.25f);

	protected override void Awake ()
	{
		base.Awake();
		_starTable = CSVReader.Read("StarTable");

		for (int i = 0; i < _equipWeapon.Length; i++)
		{
			_equipWeapon[i] = transform.parent.GetComponent<ParentComponent>()._equips[i];
		}	
	}
	
	/// <summary>
	/// Empty override, so the base subscriptions to the save and load events are not added for this
	/// component.
	/// </summary>
	protected override void OnEnable ()
	{
	}

	#region 유물 생성
	public override void DeleteObject (int typeNum, int lv, GameObject obj, GameObject colObj, Vector2 boomTr, bool auto)
	{
		_gameManager.StartObjPool(_gameManager._boomPrefab, boomTr, _gameManager._tapForder[typeNum].transform, null);

		int tearRate = _equipWeapon[typeNum]._maxMakeTearLevel;

		// The draw window starts at most 24 tiers below the highest made tier and never under the
		// tab's default tier. For example, max 30 and default 3 give minLevel 6 and maxLevel 24.
		int minLevel = 1;
		if (tearRate > 24)
		{
			minLevel = tearRate - 24;
		}
		if (minLevel < _equipWeapon[typeNum]._defaultTearLevel)
		{
			minLevel = _equipWeapon[typeNum]._defaultTearLevel;
		}
		int maxLevel = tearRate - minLevel;
		int randNum = UnityEngine.Random.Range(1, 1000001);
		int[] menuArr = new int[maxLevel + 1];


		CObjectPool.current.PoolObject(obj);
		CObjectPool.current.PoolObject(colObj);

		_gameManager._curPutNum[typeNum]++;
		_gameManager.PutNumCalcul(typeNum);

		Invoke("SoundYeah", 0.5f);

		// randNum runs 1 to 1,000,000 and is compared with table values read as cumulative
		// thresholds. The first row i whose "Rank"+maxLevel column reaches randNum picks tier
		// tearRate - i. With tearRate 30 and row 2 first to reach it, rand is 28. If no row
		// reaches randNum, nothing is spawned.
		for (int i = 0; i < menuArr.Length; i++) 	//	랜덤하게 무기 등급 추첨
		{
			menuArr[i] = int.Parse(_starTable[i]["Rank" + maxLevel].ToString());

			if (randNum <= menuArr[i])
			{
				int rand = tearRate - i;
				// The bonus chance is (_bonusStar[0] + _bonusStar[1]) out of 200, and only when
				// rand is more than 5 tiers below the highest made tier. _objects is indexed by
				// tier minus one, so _objects[rand] is one tier above the drawn tier.
				if (UnityEngine.Random.Range(0, 200) < _bonusStar[0] + _bonusStar[1] && rand < (_equipWeapon[typeNum]._maxMakeTearLevel - 5))
				{
					_equipWeapon[typeNum].StartWaitCheckCoroutine(typeNum, _equipWeapon[typeNum]._objects[rand], boomTr, _gameManager._curPocket);
					_gameManager.StartObjPool(_gameManager._bonusStarPrefab, boomTr, _gameManager._tapForder[typeNum].transform, null);
				}
				else
				{
					_equipWeapon[typeNum].StartWaitCheckCoroutine(typeNum, _equipWeapon[typeNum]._objects[rand - 1], boomTr, _gameManager._curPocket);
				}
				break;
			}
		}
	}

	void SoundYeah ()
	{
		_soundManager._yeah.PlaySound();
	}
	#endregion

	#region 스타 생성
	protected IEnumerator WaitCoroutine (int typeNum, Vector2 tr)
	{
		yield return waitCoroutineTime;

		_soundManager._boom.PlaySound();

		// Stars come from CObjectPool rather than EquipObjectPool, always as _objects[0] of this
		// component.
		GameObject newObj = CObjectPool.current.GetObject(_objects[0]);
		newObj.transform.position = tr;
		newObj.SetActive(true);
		newObj.transform.parent = _gameManager._tapForder[typeNum].transform;

		MouseEventEquip mouseEventEquip = newObj.GetComponent<MouseEventEquip>();
		mouseEventEquip._pocketNum = _gameManager._curPocket;
		mouseEventEquip._oriPos = tr;
		mouseEventEquip._movePos = new Vector2(tr.x - 15, tr.y);
	}

	public void CreateDefultEquip (int typeNum, int skill)
	{
		Vector2 tr = new Vector2(UnityEngine.Random.Range(_gameManager._makeHammerXpos[0], _gameManager._makeHammerXpos[1]), UnityEngine.Random.Range(_gameManager._makeHammerYpos[0], _gameManager._makeHammerYpos[1]));
		// Skill 1 shows the make-star effect and 2 the combine-star effect, which
		// EquipWeapon.DeleteObject uses. Other values show only the boom.
		switch(skill)
		{
			case 1:
			_gameManager.StartObjPool(_gameManager._makeStarPrefab, tr, _gameManager._tapForder[typeNum].transform, null);
			break;

			case 2:
			_gameManager.StartObjPool(_gameManager._combineStarPrefab, tr, _gameManager._tapForder[typeNum].transform, null);
			break;
		}

		_gameManager.StartObjPool(_gameManager._boomPrefab, tr, _gameManager._tapForder[typeNum].transform, null);
		StartCoroutine(WaitCoroutine(typeNum, tr));
	}
	#endregion

	#region 고블린 가방
	public void ClickGoblineBag (int typeNum, int tearLevel, GameObject obj, Vector2 boomTr)
	{
		_gameManager.StartObjPool(_gameManager._boomPrefab, boomTr, _gameManager._tapForder[typeNum].transform, null);
		CObjectPool.current.PoolObject(obj);

		_gameManager._curPutNum[typeNum]++;
		_gameManager.PutNumCalcul(typeNum);

		Invoke("SoundYeah", 0.5f);

		if (_equipWeapon[typeNum]._maxMakeTearLevel < tearLevel)
		{
			// Books the tiers skipped between the old record and the bag's tier. For example, max
			// 10 and bag 13 book indices 10 and 11. The spawned tier-13 object later passes
			// CheckPopUp, which books index 12.
			for (int i = _equipWeapon[typeNum]._maxMakeTearLevel; i < (tearLevel - 1); i++)
			{
				_wBook[typeNum].BookNewItem(i, _equipWeapon[typeNum]._maxTearLevel);
			}
		}

		if (tearLevel < _equipWeapon[typeNum]._defaultTearLevel)
		{
			tearLevel = _equipWeapon[typeNum]._defaultTearLevel;
		}
		_equipWeapon[typeNum].StartWaitCheckCoroutine(typeNum, _equipWeapon[typeNum]._objects[tearLevel - 1], boomTr, _gameManager._curPocket);
	}
	#endregion
}
