/*
 * Manages one weapon tab: it merges two objects of a tier into a higher tier, spawns default-tier
 * objects, raises the highest-made tier, and saves and restores the tab through ES2. DeleteObject
 * picks a merge result, and WaitCheckCoroutine spawns it 0.25 s later from EquipObjectPool under
 * _gameManager._tapForder[_type]. A spawned object above _maxMakeTearLevel goes to CheckPopUp,
 * which stores the new record, books it and runs the stage checks. Save and load handlers stay
 * bound to static SaveLoadData and RenreViaManager events between OnEnable and OnDisable. Keys
 * carry _type so each tab's entries stay apart.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class EquipWeapon : MonoBehaviour
{
	protected EquipChange			_equipChange;
	protected GameManager			_gameManager;
	protected PlayerState			_playerState;
	protected SoundManager			_soundManager;
	protected PlayerWpState			_playerWpState;
	protected PopUpManager			_popUpManager;
	protected StageManager			_stageManager;
	public WeaponBook				_weaponBook;
	public EquipStar				_equipStar;
	public GameObject[]				_objects;
	public Text[]					_objectsName;
	public SpriteRenderer[]			_objectSprite;
	public int						_maxTearLevel;
	public int						_maxMakeTearLevel;
	public int						_defaultTearLevel;
	public int						_makeSaveRate;
	public double					_maxMakeTearPower;
	public int						_combineStarRate;
	public int						_type;
	/// <summary>
	/// Last ES2Data passed to LoadEquip.
	/// </summary>
	ES2Data							_loadData;

	/// <summary>
	/// Prefix for every ES2.Save and ES2.Delete key. Reads in LoadEquip use bare tags on the
	/// ES2Data passed in.
	/// </summary>
	private string _saveFilename = "Save.txt?tag=";

	#region 유물
	private WaitForSeconds	waitCoroutineTime	= new WaitForSeconds(0.25f);
	private WaitForSeconds	changeTime01		= new WaitForSeconds(0.5f);
	private WaitForSeconds	changeTime02		= new WaitForSeconds(0.3f);
	/// <summary>
	/// Scratch lists reused by TimeSave and cleared at the start of each save.
	/// </summary>
	List<GameObject>		equipList			= new List<GameObject>();
	List<GameObject>		goblineList			= new List<GameObject>();

	/// <summary>
	/// Needs EquipChange and ParentComponent on the parent and PlayerWpState on this object. Later
	/// methods rely on these cached references.
	/// </summary>
	protected virtual void Awake ()
	{
		_equipChange 		= transform.parent.GetComponent<EquipChange>();
		_gameManager 		= transform.parent.GetComponent<ParentComponent>()._gameManager;
		_playerState		= transform.parent.GetComponent<ParentComponent>()._playerState;
		_soundManager		= transform.parent.GetComponent<ParentComponent>()._soundManager;
		_popUpManager 		= transform.parent.GetComponent<ParentComponent>()._popUpManager;
		_stageManager		= transform.parent.GetComponent<ParentComponent>()._stageManager;
		_playerWpState		= GetComponent<PlayerWpState>();
	}
	
	protected virtual void OnEnable ()
	{
		// TimeSave is bound to two save events, so either one writes this tab. OnDisable removes
		// the same handlers, so a disabled tab neither saves nor loads.
		SaveLoadData.TimeSaveEvent += TimeSave;
		SaveLoadData.CoroutineSaveEvent += TimeSave;
		SaveLoadData.LoadEventEquip += LoadEquip;
		RenreViaManager.RenreviaSaveEvent	+= RenreviaSave;
		RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
	}

	protected virtual void OnDisable ()
	{
		SaveLoadData.TimeSaveEvent -= TimeSave;
		SaveLoadData.CoroutineSaveEvent -= TimeSave;
		SaveLoadData.LoadEventEquip -= LoadEquip;
		RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
		RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
	}

	public virtual void DeleteObject (int type, int tearLv, GameObject obj, GameObject colObj, Vector2 boomTr, bool auto)
	{
		// obj and colObj are the two objects being merged, both of tier tearLv. The result takes
		// colObj's pocket.
		MouseEventEquip mouseEvent = obj.GetComponent<MouseEventEquip>();
		MouseEventEquip colMouseEvent = colObj.GetComponent<MouseEventEquip>();
		bool move 		= mouseEvent._autoMoving;
		bool colMove 	= colMouseEvent._autoMoving;
		int pocketNum 	= colMouseEvent._pocketNum;

		// Clamps the effect and spawn point to obj's vertical movement range.
		if (boomTr.y > mouseEvent._moveYPosUp)
		{
			boomTr = new Vector2(boomTr.x, mouseEvent._moveYPosUp);
		}
		else if (boomTr.y < mouseEvent._moveYPosDown)
		{
			boomTr = new Vector2(boomTr.x, mouseEvent._moveYPosDown);
		}

		// Manual merges go ahead only when neither object is auto-moving, auto merges only when
		// both are. Otherwise both stop auto-moving and no merge happens.
		if (!auto)
		{
			if (move || colMove)
			{
				obj.GetComponent<MouseEventEquip>()._autoMoving = colObj.GetComponent<MouseEventEquip>()._autoMoving = false;
				return;
			}
		}
		else
		{
			if (!move || !colMove)
			{
				obj.GetComponent<MouseEventEquip>()._autoMoving = colObj.GetComponent<MouseEventEquip>()._autoMoving = false;
				return;
			}
		}

		bool makeSave = false;

		_gameManager.StartObjPool(_gameManager._boomPrefab, boomTr, _gameManager._tapForder[type].transform, null);
		// The save chance is _makeSaveRate out of 200, only below _maxMakeTearLevel - 5. obj is
		// kept and shifted 1 unit right. The put count is unchanged because one object leaves and
		// one arrives.
		if (UnityEngine.Random.Range(0, 200) < _makeSaveRate && tearLv < (_maxMakeTearLevel - 5))
		{
			Vector2 tr = new Vector2(obj.transform.position.x + 1, obj.transform.position.y);
			_gameManager.StartObjPool(_gameManager._boomPrefab, tr, _gameManager._tapForder[type].transform, null);
			obj.transform.position = tr;
			_gameManager.StartObjPool(_gameManager._makeSavePrefab, tr, _gameManager._tapForder[type].transform, null);

			makeSave = true;
		}
		else
		{
			// Two objects become one, so the put count drops by one.
			EquipObjectPool.current.PoolObject(obj);
			_gameManager._curPutNum[type]--;
			_gameManager.PutNumCalcul(type);
		}

		EquipObjectPool.current.PoolObject(colObj);
		if (!makeSave)
		{
			// randNum is 0 to 1999. Below _makeFastRateArt[1] the result jumps two tiers.
			// Otherwise, below _makeFastRateUp + _makeFastRateArt[0] it jumps one extra tier. With
			// 20 and 100, rolls 0-19 give +2, 20-99 give +1, and the rest give the normal next
			// tier. Both jumps need tearLv < _maxMakeTearLevel - 5.
			int randNum = UnityEngine.Random.Range(0, 2000);
			if (tearLv < (_maxMakeTearLevel - 5) && randNum < _gameManager._makeFastRateArt[1])
			{
				StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv + 2], boomTr, pocketNum));
				_gameManager.StartObjPool(_gameManager._makeFastPrefab[1], boomTr, _gameManager._tapForder[type].transform, null);
			}
			else if (tearLv < (_maxMakeTearLevel - 5) && randNum < (_gameManager._makeFastRateUp + _gameManager._makeFastRateArt[0]))
			{
				StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv + 1], boomTr, pocketNum));
				_gameManager.StartObjPool(_gameManager._makeFastPrefab[0], boomTr, _gameManager._tapForder[type].transform, null);
			}
			else
			{
				// _objects is indexed by tier minus one, so _objects[tearLv] is the next tier.
				StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv], boomTr, pocketNum));
			}
		}
		else
		{
			// A saved merge never gets a fast jump.
			StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv], boomTr, pocketNum));
		}

		// The combine-star chance is _combineStarRate out of 1000. Auto merges only get it while
		// _gameManager._anvilSkill is set.
		if (UnityEngine.Random.Range(0, 1000) < _combineStarRate)
		{
			if (!auto || _gameManager._anvilSkill)
			{
				_equipStar.CreateDefultEquip(type, 2);
			}
		}
	}

	/// <summary>
	/// The _type parameter hides the field, so the tab folder comes from the argument.
	/// </summary>
	public virtual void CreateDefultEquip (int _type, Vector2 tr, bool auto)
	{
		_gameManager.StartObjPool(_gameManager._boomPrefab, tr, _gameManager._tapForder[_type].transform, null);
		StartCoroutine(WaitCoroutine(_type, tr, auto));
	}

	protected virtual IEnumerator WaitCoroutine (int type, Vector2 tr, bool auto)
	{
		yield return waitCoroutineTime;

		// Spawns the default tier at index _defaultTearLevel - 1, placed at tr with _movePos 15
		// units left in the current pocket.
		int defaultTear = _defaultTearLevel - 1;
		_soundManager._boom.PlaySound();

		GameObject newObj = EquipObjectPool.current.GetObject(_objects[defaultTear]);
		newObj.transform.position = tr;
		newObj.transform.parent = _gameManager._tapForder[type].transform;
		newObj.SetActive(true);

		MouseEventEquip mouseEventEquip = newObj.GetComponent<MouseEventEquip>();
		mouseEventEquip._pocketNum = _gameManager._curPocket;
		mouseEventEquip._oriPos = tr;
		mouseEventEquip._movePos = new Vector2(tr.x - 15, tr.y);

		// Totals are recomputed here only while PlayerWpState's _artifact flag is set.
		if (_playerWpState._artifact)
		{
			_playerWpState.TotalValue();
		}
	}

	/// <summary>
	/// Public entry used by EquipStar so the delayed spawn runs as a coroutine on this tab.
	/// </summary>
	public virtual void StartWaitCheckCoroutine (int type, GameObject obj, Vector2 tr, int pocketNum)
	{
		StartCoroutine(WaitCheckCoroutine(type, obj, tr, pocketNum));
	}

	protected virtual IEnumerator WaitCheckCoroutine (int type, GameObject obj, Vector2 tr, int pocketNum)
	{
		yield return waitCoroutineTime;

		_soundManager._boom.PlaySound();
		GameObject newObj = EquipObjectPool.current.GetObject(obj);
		newObj.transform.position = tr;
		newObj.transform.parent = _gameManager._tapForder[type].transform;
		newObj.SetActive(true);
		
		MouseEventEquip mouseEventEquip = newObj.GetComponent<MouseEventEquip>();
		mouseEventEquip._pocketNum = pocketNum;
		// An object for another pocket is placed at its moved position, with _oriPos 15 units to
		// the right. In the current pocket the spawn point is _oriPos and _movePos lies 15 units
		// left.
		if (mouseEventEquip._pocketNum != _gameManager._curPocket)
		{
			mouseEventEquip._oriPos = new Vector2(tr.x + 15, tr.y);
			mouseEventEquip._movePos = tr;
		}
		else
		{
			mouseEventEquip._oriPos = tr;
			mouseEventEquip._movePos = new Vector2(tr.x - 15, tr.y);
		}

		// Tier 1 objects return before the record check and TotalValue.
		if (mouseEventEquip._tearLevel.Equals(1))
		{
			yield break;
		}

		// A tier above the highest made one becomes the new record. Its name comes from
		// _objectsName at tier minus one.
		if (mouseEventEquip._tearLevel > _maxMakeTearLevel)
		{
			CheckPopUp(mouseEventEquip._tearLevel, mouseEventEquip._power, newObj, _objectsName[mouseEventEquip._tearLevel - 1].text);
		}

		_playerWpState.TotalValue();
	}

	/// <summary>
	/// Stores lv and power as the record, books index lv - 1 and saves the record. It then shows
	/// the popup before running the stage checks.
	/// </summary>
	public virtual void CheckPopUp (int lv, double power, GameObject newObj, string name)
	{
		_maxMakeTearLevel		= lv;
		_maxMakeTearPower		= power;
		_weaponBook.BookNewItem(_maxMakeTearLevel - 1, _maxTearLevel);
		ES2.Save(_maxMakeTearLevel, _saveFilename + "MMTLv" + _type);

		Sprite sp = newObj.GetComponent<SpriteRenderer>().sprite;
		_popUpManager.EquipPopUp(sp, name, _type, _maxMakeTearPower, this, lv);

		// Type 3 runs the pet map check. Other types run CheckMapLevel once, or three times when
		// the new tier is 33.
		if (_type.Equals(3))
		{
			_stageManager.CheckPetMapLevel();
		}
		else if (_maxMakeTearLevel.Equals(33))
		{
			for (int i = 0; i < 3; i++)
			{
				_stageManager.CheckMapLevel();
			}
		}
		else
		{
			_stageManager.CheckMapLevel();
		}
	}
	#endregion

	#region 장비 변경
	public virtual void ChangeEquip (int level, Sprite sp)
	{
		StartCoroutine(ChangePlayerEquip(sp));
	}

	/// <summary>
	/// Plays the box animation, waits 0.5 s, shows the level-up effect and sound, waits 0.3 s, then
	/// swaps the sprite at the current warrior id.
	/// </summary>
	protected virtual IEnumerator ChangePlayerEquip (Sprite sp)
	{
		_equipChange.BoxAniStart(sp);
		yield return changeTime01;

		GameObject obj	= CObjectPool.current.GetObject(_gameManager._lvUpPrefab);
		obj.SetActive(true);
		_soundManager._lvUp.PlaySound();

		yield return changeTime02;

		_objectSprite[_playerState._warriorId].sprite = sp;
	}
	#endregion

	#region 저장
	protected virtual void TimeSave ()
	{
		#region 장비
		// Children not tagged ObjPool count as equipment. Their tiers are saved as type+"FLv"+i in
		// child order, and LoadEquip recreates them in that order.
		equipList.Clear();
		foreach (Transform tr in _gameManager._tapForder[_type].transform)
		{
			if (!tr.CompareTag("ObjPool"))
			{
				equipList.Add(tr.gameObject);
			}
		}
		
		ES2.Save(equipList.Count, _saveFilename + "LC" + _type);
		
		int num = 0;
		for (int i = 0; i < equipList.Count; i++)
		{
			MouseEventEquip mouseEventEquip = equipList[i].GetComponent<MouseEventEquip>();
			ES2.Save(mouseEventEquip._tearLevel, _saveFilename + _type + "FLv" + i);
			
			// Tier 0 entries are left out of the CurPN count; LoadEquip reloads them as stars.
			if (mouseEventEquip._tearLevel > 0)
			{
				num++;
			}
		}
		
		ES2.Save(num, _saveFilename + "CurPN" + _type);
		#endregion
		
		#region 고블린가방
		goblineList.Clear();
		// Goblin bags are children tagged ObjPool that carry MouseEventGobline. Only their tiers
		// are stored, not their positions.
		foreach (Transform tr in _gameManager._tapForder[_type].transform)
		{
			if (tr.CompareTag("ObjPool") && tr.GetComponent<MouseEventGobline>() != null)
			{
				goblineList.Add(tr.gameObject);
			}
		}
		
		ES2.Save(goblineList.Count, _saveFilename + "CurGo" + _type);
		if (goblineList.Count > 0)
		{
			for (int i = 0; i < goblineList.Count; i++)
			{
				MouseEventGobline mouseEvent = goblineList[i].GetComponent<MouseEventGobline>();
				ES2.Save(mouseEvent._tearLevel, _saveFilename + _type + "GoFLv" + i);
			}
		}
		#endregion
	}
	#endregion
	
	#region 불러오기
	protected virtual void LoadEquip (ES2Data es2data)
	{
		_loadData = es2data;
		// Tags are read from es2data without the _saveFilename prefix.
		if (es2data.TagExists("ID"))
		{
			_playerState._warriorId = es2data.Load<int>("ID");
		}

		#region 장비 불러오기
		// With a stored record, restores the highest tier and its power from the prefab. Except
		// for type 3, it also restores the player sprite at the warrior id. Otherwise FirstLoad
		// places a starter object.
		if (es2data.TagExists("MMTLv" + _type))
		{
			_maxMakeTearLevel	= es2data.Load<int>("MMTLv" + _type);
			_maxMakeTearPower 	= _objects[_maxMakeTearLevel - 1].GetComponent<MouseEventEquip>()._power;
			if (!_type.Equals(3))
			{			
				_objectSprite[_playerState._warriorId].sprite = _objects[_maxMakeTearLevel - 1].GetComponent<SpriteRenderer>().sprite;
			}
		}
		else
		{
			FirstLoad();
		}
		
		if (es2data.TagExists("CurPN" + _type))
		{
			_gameManager._curPutNum[_type] = es2data.Load<int>("CurPN" + _type);
			_gameManager._curPutNumText[_type].text = _gameManager._curPutNum[_type].ToString();	
		}
		
		if (es2data.TagExists("LC" + _type))
		{
			int equipCount 	= es2data.Load<int>("LC" + _type);	
			for (int i = 0; i < equipCount; i++)
			{
				// A missing tier tag defaults to 1.
				int tearLevel = 1;
				if (es2data.TagExists(_type + "FLv" + i))
				{
					tearLevel = es2data.Load<int>(_type + "FLv" + i);
				}
				
				// Any FPo and FTr tags for this slot are deleted. Positions are not restored here.
				if (es2data.TagExists(_type + "FPo" + i))
				{
					ES2.Delete(_saveFilename + _type + "FPo" + i);
				}
				if (es2data.TagExists(_type + "FTr" + i))
				{
					ES2.Delete(_saveFilename + _type + "FTr" + i);
				}

				GameObject obj	= null;	
				// Tier 0 marks a star, taken from CObjectPool using EquipStar's first object.
				if (tearLevel.Equals(0))
				{
					obj		= CObjectPool.current.GetObject(_equipStar._objects[0]);
				}
				else
				{
					obj 	= EquipObjectPool.current.GetObject(_objects[tearLevel - 1]);
				}

				obj.transform.parent = _gameManager._tapForder[_type].transform;
				obj.SetActive(true);

	 			// A loaded tier above the record raises and saves it, just like the record branch
	 			// above.
	 			if (tearLevel > _maxMakeTearLevel)
				{
		 			_maxMakeTearLevel = tearLevel;

	 				ES2.Save(_maxMakeTearLevel, _saveFilename + "MMTLv" + _type);
					_maxMakeTearPower 	= _objects[_maxMakeTearLevel - 1].GetComponent<MouseEventEquip>()._power;
					if (!_type.Equals(3))
					{			
						_objectSprite[_playerState._warriorId].sprite = _objects[_maxMakeTearLevel - 1].GetComponent<SpriteRenderer>().sprite;
					}
				}
			}
		}

		// RootValue runs once all equipment is back, before goblin bags are restored.
		_playerWpState.RootValue();

		#endregion
		
		#region 고블린 가방 불러오기
		if (es2data.TagExists("CurGo" + _type))
		{
			int goblineCount = es2data.Load<int>("CurGo" + _type);
			if (goblineCount > 0)
			{
				for (int i = 0; i < goblineCount; i++)
				{
					if (es2data.TagExists(_type + "GoFLv" + i))
					{
						GameObject obj 				= CObjectPool.current.GetObject(_gameManager._goblineBagPrefab);
						MouseEventGobline mouseEvent 	= obj.GetComponent<MouseEventGobline>();
						mouseEvent._tearLevel 	= es2data.Load<int>(_type + "GoFLv" + i);
						// Bags get a random position inside the hammer spawn rectangle.
						obj.transform.position 		= new Vector2(UnityEngine.Random.Range(_gameManager._makeHammerXpos[0], _gameManager._makeHammerXpos[1]), UnityEngine.Random.Range(_gameManager._makeHammerYpos[0], _gameManager._makeHammerYpos[1]));
						obj.transform.parent 			= _gameManager._tapForder[_type].transform;
						obj.SetActive(true);
					}
				}
			}
		}
		#endregion
	}

	//	최초 로드
	protected virtual void FirstLoad ()
	{
		// Places one tier 1 object at (0, -2.5) with _movePos 15 units left. It saves the current
		// _maxMakeTearLevel, so the next load takes the record branch.
		GameObject obj					= EquipObjectPool.current.GetObject(_objects[0]);
		obj.transform.position				= new Vector2(0, -2.5f);
		obj.transform.parent 				= _gameManager._tapForder[_type].transform;

		MouseEventEquip mouseEventEquip	= obj.GetComponent<MouseEventEquip>();
		mouseEventEquip._pocketNum 		= _gameManager._curPocket;
		mouseEventEquip._oriPos 			= obj.transform.position;
		mouseEventEquip._movePos 			= new Vector2(-15, -2.5f);

		obj.SetActive(true);

		ES2.Save(_maxMakeTearLevel, _saveFilename + "MMTLv" + _type);
	}
	#endregion

	/// <summary>
	/// Copies this tab's existing tags into dic as strings under the same tag names. RenreviaLoad
	/// writes them back.
	/// </summary>
	protected virtual void RenreviaSave (ES2Data es2data, Dictionary<string, string> dic)
	{
		// Dictionary.Add throws on a duplicate key, so only the type 0 tab adds the shared ID.
		if (es2data.TagExists("ID") && _type.Equals(0))
		{
			dic.Add("ID", _playerState._warriorId.ToString());
		}

		if (es2data.TagExists("MMTLv" + _type))
		{
			// The record value comes from the field, not from es2data.
			dic.Add("MMTLv" + _type, _maxMakeTearLevel.ToString());
		}
		if (es2data.TagExists("LC" + _type))
		{
			dic.Add("LC" + _type, es2data.Load<int>("LC" + _type).ToString());
		}
		if (es2data.TagExists("CurPN" + _type))
		{
			dic.Add("CurPN" + _type, es2data.Load<int>("CurPN" + _type).ToString());
		}
		// The loop re-reads LC on each pass and ends at once when the tag is absent.
		for (int i = 0; es2data.TagExists("LC" + _type) && i < es2data.Load<int>("LC" + _type); i++)
		{
			if (es2data.TagExists(_type + "FLv" + i))
			{
				dic.Add(_type + "FLv" + i, es2data.Load<int>(_type + "FLv" + i).ToString());
			}
		}


		if (es2data.TagExists("CurGo" + _type))
		{
			int goblineCount = es2data.Load<int>("CurGo" + _type);
			dic.Add("CurGo" + _type, goblineCount.ToString());

			if (goblineCount > 0)
			{
				for (int i = 0; i < goblineCount; i++)
				{
					if (es2data.TagExists(_type + "GoFLv" + i))
					{
						dic.Add(_type + "GoFLv" + i, es2data.Load<int>(_type + "GoFLv" + i).ToString());
					}
				}
			}
		}
	}

	void RenreviaLoad (Dictionary<string, string> dic)
	{
		// int.Parse throws on any value that is not an integer string.
		if (dic.ContainsKey("ID") && _type.Equals(0))
		{
			ES2.Save(int.Parse(dic["ID"].ToString()), _saveFilename + "ID");
		}

		if (dic.ContainsKey("MMTLv" + _type))
		{
			ES2.Save(int.Parse(dic["MMTLv" + _type].ToString()), _saveFilename + "MMTLv" + _type);
		}
		if (dic.ContainsKey("LC" + _type))
		{
			ES2.Save(int.Parse(dic["LC" + _type].ToString()), _saveFilename + "LC" + _type);
		}
		if (dic.ContainsKey("CurPN" + _type))
		{
			ES2.Save(int.Parse(dic["CurPN" + _type].ToString()), _saveFilename + "CurPN" + _type);
		}
		for (int i = 0; dic.ContainsKey("LC" + _type) && i < int.Parse(dic["LC" + _type].ToString()); i++)
		{
			if (dic.ContainsKey(_type + "FLv" + i))
			{
				ES2.Save(int.Parse(dic[_type + "FLv" + i].ToString()), _saveFilename + _type + "FLv" + i);
			}
		}

		if (dic.ContainsKey("CurGo" + _type))
		{
			// Values are saved with _saveFilename, so the next LoadEquip finds them as bare tags.
			ES2.Save(int.Parse(dic["CurGo" + _type].ToString()), _saveFilename + "CurGo" + _type);

			for (int i = 0; i < int.Parse(dic["CurGo" + _type].ToString()); i++)
			{
				if (dic.ContainsKey(_type + "GoFLv" + i))
				{
					ES2.Save(int.Parse(dic[_type + "GoFLv" + i].ToString()), _saveFilename + _type + "GoFLv" + i);
				}
			}
		}
	}


	/// <summary>
	/// Whole values print as is, others with "N2": 3f gives "3" and 3.456f gives "3.46". Separators
	/// follow the current culture.
	/// </summary>
	protected virtual string GetN2 (float A)
	{
		string n2 = string.Empty;
		if (A == (int)A)
		{
	        n2 = A.ToString();
		}
		else
		{
	        n2 = A.ToString("N2");
		}
		return n2;
	}
}
