/*
 * Keeps the placed pets matched to the highest-tier merged items on the field. Whenever an item is
 * made or merged, CheckFieldLevel sorts both the pets and the field items by tier. If the leading
 * tiers differ, it pools every pet and spawns one per field item up to _maxPutPetNum, putting
 * ground pets and sky pets in their own slot lists. A spawn above the current make tier hides the
 * top new pet, and ChangePlayerEquip later shows any such hidden pets with a boom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both comparers sort by _tearLevel, highest first, by negating the ascending comparison.
/// </summary>
class UpPetSort : IComparer<GameObject>                 //내림차순 정렬
{
    public int Compare(GameObject _objA, GameObject _objB)
    {
        int tierA = _objA.GetComponent<Pet>()._tearLevel;
        int tierB = _objB.GetComponent<Pet>()._tearLevel;

        return -tierA.CompareTo(tierB);
    }
}
class FieldPetSort : IComparer<GameObject>
{
    public int Compare(GameObject _objA, GameObject _objB)
    {
        int tierA = _objA.GetComponent<MouseEventEquip>()._tearLevel;
        int tierB = _objB.GetComponent<MouseEventEquip>()._tearLevel;

        return -tierA.CompareTo(tierB);
    }
}

public class EquipPet : EquipWeapon
{
    public Transform _petForder;                                   //펫 넣을 폴더
    public Transform[] _petGroundPos;                                //펫 넣을 위치
    public Transform[] _petSkyPos;                                //펫 넣을 위치
    public GameObject[] _pets;                                     //펫들
    public Sprite[] _petImages;                                    //펫 이미지들
    public int _maxPutPetNum;                       //펫 넣을 수 있는 최대 마리
    public int _petGroundNum;                                    //펫 넣은 마리 수
    public int _petSkyNum;                                    //펫 넣은 마리 수

    private Vector3 _objScalePet = new Vector3(1, 1, 1);        //펫 크기

    /// <summary>
    /// Cached wait objects, reused by the merge and equip coroutines.
    /// </summary>
    private WaitForSeconds waitCheckCoroutineTime = new WaitForSeconds(0.25f);
    private WaitForSeconds changePlayerEquipTime = new WaitForSeconds(0.5f);
    /// <summary>
    /// After a short delay and a sound, spawns a default-tier item at tr in the given tab for the
    /// current pocket, then re-syncs the pets.
    /// </summary>
    protected override IEnumerator WaitCoroutine(int type, Vector2 tr, bool auto)                     //합성시 소리 대기 함수
    {
        yield return new WaitForSeconds(0.25f);
        _soundManager._boom.PlaySound();
        // _objects is indexed from tier 1, so tier n uses index n-1.
        GameObject newObj = EquipObjectPool.current.GetObject(_objects[_defaultTearLevel - 1]);             //무기 오브젝트 생성
        newObj.transform.position = tr;
        newObj.SetActive(true);
        newObj.transform.parent = _gameManager._tapForder[type].transform;
        MouseEventEquip mouseEventEquip = newObj.GetComponent<MouseEventEquip>();
        mouseEventEquip._pocketNum = _gameManager._curPocket;
        mouseEventEquip._oriPos = tr;
        mouseEventEquip._movePos = new Vector2(tr.x - 15f, tr.y);      //먼지효과 내보내는 위치

        CheckFieldLevel(false);

        // Artifacts 04 and 05 raise _artifact, and only then does a new item refresh the weapon
        // totals.
        if (_playerWpState._artifact)
        {
            _playerWpState.TotalValue();
        }
    }
    /// <summary>
    /// When maxTear is true, the first new pet is hidden; this is used while a popup for an item
    /// above the make tier is pending.
    /// </summary>
    public void CheckFieldLevel(bool maxTear)
    {
        //편성 펫 리스트
        List<GameObject> upPetList = new List<GameObject>();
        foreach (Transform child in _petForder)
        {
            // Children tagged ObjPool count as pooled and are skipped, so only placed pets are
            // compared.
            if (child.CompareTag("ObjPool") == false)
            {
                upPetList.Add(child.gameObject);
            }
        }
        upPetList.Sort(new UpPetSort());
        //필드 펫 리스트
        List<GameObject> fieldPetList = new List<GameObject>();
        foreach (Transform child in _gameManager._tapForder[_type].transform)
        {
            if (child.CompareTag("Equip"))
            {
                fieldPetList.Add(child.gameObject);
            }
        }
        fieldPetList.Sort(new FieldPetSort());

        //현재 필드에 있는 pet 갯수
        int petCount = fieldPetList.Count;

        //펫을 넣을 수 있는 최대 마리보다 크면 최대 마리로 바꿔줌.
        if (petCount > _maxPutPetNum)
            petCount = _maxPutPetNum;

        int compareCount;
        int correct = 0;

        //편성 펫수와 필드 펫수 중 작은 값
        if (petCount < upPetList.Count)
            compareCount = petCount;
        else
            compareCount = upPetList.Count;

        // Both lists are sorted descending, so this counts how many leading positions already
        // match by tier.
        for (int i = 0; i < compareCount; i++)
        {
            if (upPetList[i].GetComponent<Pet>()._tearLevel.Equals(fieldPetList[i].GetComponent<MouseEventEquip>()._tearLevel))
                correct++;
        }

        // For example, field tiers 5,4,4,2 with a cap of 3 call for 3 pets. Placed pets 5,4,3
        // match only 2, so all are rebuilt as 5,4,4; placed pets 5,4,4 match 3, and nothing
        // changes.
        if (correct != petCount)
        {
            GameObject[] newPets = new GameObject[petCount];

            // The counters restart so slots fill from index 0; each slot array must hold as many
            // pets of its kind as the cap allows.
            _petGroundNum = _petSkyNum = 0;
            for (int i = 0; i < upPetList.Count; i++)
            {
                EquipObjectPool.current.PoolObject(upPetList[i].gameObject);               //편성 펫 리스트를 오브젝트 풀링
            }

            for (int i = 0; i < petCount; i++)                                          //펫을 필드 수만큼 생성
            {
                int tear = fieldPetList[i].GetComponent<MouseEventEquip>()._tearLevel;
                // A field tier of n spawns _pets[n-1], the same indexing as _objects.
                newPets[i] = EquipObjectPool.current.GetObject(_pets[tear - 1]);       //편성 펫 리스트로부터 티어에 맞는 펫 생성
                newPets[i].transform.position = transform.position;
                newPets[i].transform.parent = _petForder;                                   //펫 폴더 속으로
                newPets[i].transform.localScale = _objScalePet;
                Pet _pet = newPets[i].GetComponent<Pet>();
                _pet._posNum = i + 1;
                // The prefab's tag decides whether the pet goes to a ground slot or a sky slot.
                if (newPets[i].CompareTag("PetGround"))
                {
                    newPets[i].transform.position = _petGroundPos[_petGroundNum].position;                   //펫이 서있는 곳으로
                    _petGroundNum++;
                }
                else
                {
                    newPets[i].transform.position = _petSkyPos[_petSkyNum].position;                   //펫이 서있는 곳으로
                    _petSkyNum++;
                }
                newPets[i].SetActive(true);
            }

            if (maxTear)
            {
                // Index 0 is the highest-tier pet, which stays hidden until ChangePlayerEquip
                // turns it on.
                newPets[0].SetActive(false);
            }
        }
    }
    /// <summary>
    /// After a delay, spawns the given merge result at tr, sets its slide positions by pocket, and
    /// decides whether it needs a popup before re-syncing the pets.
    /// </summary>
    protected override IEnumerator WaitCheckCoroutine(int type, GameObject obj, Vector2 tr, int pocketNum)
    {
        yield return waitCheckCoroutineTime;
        _soundManager._boom.PlaySound();
        GameObject newObj = EquipObjectPool.current.GetObject(obj);             //무기 오브젝트 생성
        newObj.transform.position = tr;
        newObj.SetActive(true);
        newObj.transform.parent = _gameManager._tapForder[type].transform;
        MouseEventEquip mouseEventEquip = newObj.GetComponent<MouseEventEquip>();
        mouseEventEquip._pocketNum = pocketNum;
        // For another pocket, the item starts 15 units to the right and has tr as its move point.
        // For the current pocket it starts at tr, and its move point is 15 units to the left.
        if (mouseEventEquip._pocketNum != _gameManager._curPocket)                  //진입한 포켓이 다른포켓일때
        {
            mouseEventEquip._oriPos = new Vector2(tr.x + 15f, tr.y);
            mouseEventEquip._movePos = tr;
        }
        else                                  //진입한 포켓이 현재 포켓일때
        {
            mouseEventEquip._oriPos = tr;
            mouseEventEquip._movePos = new Vector2(tr.x - 15f, tr.y);      //먼지효과 내보내는 위치
        }
        if (mouseEventEquip._tearLevel.Equals(1))
            yield break;
        //현재 티어보다 레어, 에픽등급이면 누르기 전까지는 무제한 대기
        if (mouseEventEquip._tearLevel > _maxMakeTearLevel)                   //최고 등급보다 레어, 에픽일때
        {
            CheckPopUp(mouseEventEquip._tearLevel, mouseEventEquip._power, newObj, _objectsName[mouseEventEquip._tearLevel - 1].text);
            CheckFieldLevel(true);
            CheckPet(mouseEventEquip._tearLevel);
            yield break;
        }

        CheckFieldLevel(false);
    }
    public void CheckPet(int level)
    {
        // Uses the pet image for the current make tier and the item name for the given level.
        Sprite sp = _petImages[_maxMakeTearLevel - 1];
        _popUpManager.EquipPopUp(sp, _objectsName[level - 1].text, _type, _maxMakeTearPower, this, level);
    }
    /// <summary>
    /// After half a second, reactivates every hidden placed pet, skipping pooled ones, with a boom
    /// effect and a sound at each.
    /// </summary>
    protected override IEnumerator ChangePlayerEquip(Sprite sp)
    {
        yield return changePlayerEquipTime;
        foreach (Transform child in _petForder)
        {
            if (!child.gameObject.activeInHierarchy && !child.gameObject.CompareTag("ObjPool"))
            {
                child.gameObject.SetActive(true);
                _gameManager.StartObjPool(_gameManager._boomPrefab, child.transform.position);
                _soundManager._boom.PlaySound();
            }
        }
    }
    /// <summary>
    /// After the base first load, places one tier-1 pet in ground slot 0 as position 1.
    /// </summary>
    protected override void FirstLoad()
    {
        base.FirstLoad();
        GameObject _pet = EquipObjectPool.current.GetObject(_pets[0]);
        _pet.transform.position = _petGroundPos[0].position;
        _pet.transform.parent = _petForder;
        _pet.transform.localScale = _objScalePet;
        Pet pet = _pet.GetComponent<Pet>();
        pet._posNum = 1;
        _pet.SetActive(true);
    }
    protected override void LoadEquip(ES2Data es2data)
    {
        // Runs the base load first, so the pets re-sync against the loaded field items.
        base.LoadEquip(es2data);

        CheckFieldLevel(false);
    }
}
