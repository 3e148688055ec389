/*
 * Rolls an equipment bag's type, tier and price, sells it for diamonds or coins, and spawns pooled
 * bags into the game's tab folders. A roll method (GoblineItems or GoblineEquipItemMoney) sets
 * _typeNum, _makeTear and _price. A buy method then checks the currency and calls GetShopItem.
 * GetShopItem spawns bags through StartObjPool and switches the UI to its bought state via Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GoblineShop : MonoBehaviour
{
    private GameManager _gameManager;
    private PopUpManager _popUpManager;
    private BigNumber _bigNumber;
    private EquipStar _equipStar;
    private EquipWeapon[] _equipWeapon = new EquipWeapon[4];
    private WeaponBook[] _weaponBook = new WeaponBook[4];

    public GameObject[] _buyCheck;
    public GameObject[] _priceBtn;

    public Text _priceText;
    public Image _itemImage;

    private double _price;
    private int _typeNum;
    private int _makeTear;

    private void Awake()
    {
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _bigNumber = transform.root.GetComponent<BigNumber>();

        _equipStar = transform.root.GetComponent<ParentComponent>()._equipStar;

        for (int i = 0; i < _equipWeapon.Length; i++)
        {
            _equipWeapon[i] = transform.root.GetComponent<ParentComponent>()._equips[i];
        }

        for(int i = 0; i < _weaponBook.Length; i++)
        {
            _weaponBook[i] = transform.root.GetComponent<ParentComponent>()._weaponBook[i];
        }
    }

    public void Init(bool check, bool priceBtn)
    {
        for (int i = 0; i < _buyCheck.Length; i++)
        {
            _buyCheck[i].SetActive(check);
        }

        for(int i = 0; i < _priceBtn.Length; i++)
        {
            _priceBtn[i].SetActive(priceBtn);
        }
    }

    public void GoblineEquipItemMoney(bool TenLv, int typeNum)
    {
        _typeNum = typeNum;

        if (TenLv)
        {
            _makeTear = 10;
            _itemImage.sprite = _weaponBook[_typeNum]._image[9].sprite;
        }
        else
        {
            // Otherwise the offer is one tier below the type's highest craftable tier, e.g. a max
            // of 20 gives tier 19 and image index 18.
            _makeTear = _equipWeapon[_typeNum]._maxMakeTearLevel - 1;
            _itemImage.sprite = _weaponBook[_typeNum]._image[_makeTear - 1].sprite;
        }
    }

    public void GoblineItems(bool diaItem, bool useTypeNum, int typeNum)
    {
        // A random type from 0 to 3 is drawn first; useTypeNum replaces it with the caller's type.
        _typeNum = UnityEngine.Random.Range(0, 4);

        if(useTypeNum)
        {
            _typeNum = typeNum;
        }

        int _max = _equipWeapon[_typeNum]._maxMakeTearLevel;
        int _min = 1;

        // The window covers at most 24 tiers below the max and never starts under the type's
        // default tier, e.g. a max of 30 gives a min of 6.
        if (_max > 24)
        {
            _min = _max - 24;
        }

        if (_min < _equipWeapon[_typeNum]._defaultTearLevel)
        {
            _min = _equipWeapon[_typeNum]._defaultTearLevel;
        }

        int tierNum = _max - _min;
        int per = 0;

        // Diamond rolls draw 1 to 1000 and coin rolls draw 1 to 1000000, and both are tested
        // against the same table values.
        if (diaItem)
        {
            per = UnityEngine.Random.Range(1, 1001);
        }
        else
        {
            per = UnityEngine.Random.Range(1, 1000001);
        }

        int[] percentage = new int[tierNum + 1];

        // Reads the column named Rank plus the window width, row by row. The first row whose value
        // is at least the roll wins, and row i gives tier max - i.
        for(int i = 0; i < percentage.Length; i++)
        {
            percentage[i] = int.Parse(_equipStar._starTable[i]["Rank" + tierNum].ToString());

            if(per <= percentage[i])
            {
                _makeTear = _max - i;

                // For example, a max of 30, a min of 6 and row 2 give tier 28 and rank 23, which
                // costs 230 diamonds.
                int myRank = _makeTear - _min + 1;

                if (diaItem)
                {
                    _price = myRank * 10;
                }
                else
                {
                    // The coin price doubles with each rank: 6 percent of total coins times
                    // 2^rank. So rank 3 with 1000 total coins gives round(60 * 8) = 480.
                    _price = Math.Round((_gameManager._totalCoin * 0.06) * Math.Pow(2, myRank));
                }

                _priceText.text = _bigNumber.ChangeBigNumber(_price);
                _itemImage.sprite = _weaponBook[_typeNum]._image[_makeTear - 1].sprite;

                return;
            }
        }
    }

    public void ClickBuyItemDia()
    {
        // A shortfall opens caution popup 1; the coin path uses 0.
        if (_gameManager._diamond >= _price)
        {
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);

            GetShopItem(1);
        }
        else
        {
            _popUpManager.GoblineCautionPopUp(1);
        }
    }

    public void ClickBuyItemCoin()
    {
        if (_gameManager._coin >= _price)
        {
            _gameManager._coin -= _price;
            _gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);

            GetShopItem(1);
        }
        else
        {
            _popUpManager.GoblineCautionPopUp(0);
        }
    }

    public void GetShopItem(int num)
    {
        // Case 1 spawns the rolled bag into its type's folder at _makeTear. Cases 0, 2 and 3 drop
        // one bag of tier 10, 17 or 25 into each of the first three folders. Every value ends in
        // the bought state.
        switch (num)
        {
            case 0:
                for(int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 10);
                }
                break;
            case 1:
                StartObjPool(_gameManager._tapForder[_typeNum].transform, _makeTear);
                break;
            case 2:
                for (int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 17);
                }
                break;
            case 3:
                for (int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 25);
                }
                break;
        }
        Init(true, false);
    }

    public void GetShopSpecialItem()
    {
        for(int i = 0; i < 3; i++)
        {
            StartObjPool(_gameManager._tapForder[i].transform, 33);
        }
    }

    private void StartObjPool(Transform parentPos, int lv)
    {
        Vector2 _randPos = new Vector2(UnityEngine.Random.Range(_gameManager._makeHammerXpos[0], _gameManager._makeHammerXpos[1]), UnityEngine.Random.Range(_gameManager._makeHammerYpos[0], _gameManager._makeHammerYpos[1]));
        GameObject _goblineBag = CObjectPool.current.GetObject(_gameManager._goblineBagPrefab);
        _goblineBag.GetComponent<MouseEventGobline>()._tearLevel = lv;
        _goblineBag.transform.position = _randPos;
        // Assigning transform.parent keeps the world position, so the bag stays at the random
        // point set above.
        _goblineBag.transform.parent = parentPos;
        _goblineBag.SetActive(true);
    }
}
