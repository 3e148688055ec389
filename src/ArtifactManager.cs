/*
 * Sells a random artifact level for a fixed diamond price. CheckPrice deducts and saves the
 * diamonds, Check rolls an index whose range widens with the warrior level, and Upgrade rerolls
 * until it lands on an artifact that is not yet maxed. When every artifact in the range is maxed,
 * CheckPrice takes nothing and shows Max. The class also tints the buy button through
 * the CheckPriceColor event. It switches the price to Max once every artifact is maxed, checking
 * both after a purchase and after a save load.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactManager : MonoBehaviour
{
	private BigNumber _bigNumber;
	private GameManager _gameManager;
	private PopUpManager _popUpManager;

	public WarriorUpgrade_Level _warriorUpgrade_Level;
	public Artifact_03[] _artifacts;
	public Image _buyBtnImage;
	public Text _priceText;
	public Button _priceBtn;

	private double _initPrice = 15;
	private string _savefileName = "Save.txt?tag=";

	private void Awake()
	{
		_bigNumber = transform.parent.GetComponent<BigNumber>();
		_gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
		_popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
	}
    protected virtual void OnEnable()
    {
		CheckPriceColor.CheckPriceColorEvent += CheckColor;
		SaveLoadData.LoadEventManager += MaxLevelCheck;
    }

	protected virtual void OnDisable()
	{
		CheckPriceColor.CheckPriceColorEvent -= CheckColor;
		SaveLoadData.LoadEventManager -= MaxLevelCheck;
	}
    public void CheckPrice()
	{
		if (!CanRoll())
			_priceText.text = "Max";
		else if (_gameManager._diamond >= _initPrice)
		{
			_priceText.text = _bigNumber.ChangeBigNumber(_initPrice);
			_gameManager._diamond -= _initPrice;
			_gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
			ES2.Save(_gameManager._diamond, _savefileName + "Dia");
			Check();
		}
		else
			_popUpManager.CautionPopUp(1);
	}
	private int FirstRoll()
	{
		// Random.Range with ints excludes the upper bound. Below warrior level 25, indices 0 to 2
		// are never rolled; below level 75, index 0 is never rolled; the last artifact can always
		// come up.
		if (_warriorUpgrade_Level._curLevel<25)
			return 3;
		else if (_warriorUpgrade_Level._curLevel < 75)
			return 1;
		else
			return 0;
	}
	private bool CanRoll()
	{
		for (int i = FirstRoll(); i < _artifacts.Length; i++)
		{
			if (_artifacts[i]._curLevel < _artifacts[i]._maxLevel)
				return true;
		}
		return false;
	}
	private void Check()
	{
		Upgrade(Random.Range(FirstRoll(), _artifacts.Length));
	}
	private void Upgrade(int num)
	{
		// A maxed pick goes back into Check for a new roll; by this point the diamonds have
		// already been spent, and CanRoll has made sure a roll can land.
		if (_artifacts[num]._curLevel >= _artifacts[num]._maxLevel)
		{
			Check();
		}
		else
		{
			ArtifactActive(num);
		}
	}
	private void ArtifactActive(int num)
	{
		_popUpManager.ArtifactPopUp(_artifacts[num]._image.sprite, _artifacts[num]._name.text);
		_artifacts[num].UpgradePublic();
		MaxLevelCheck(null);
	}
	private void CheckColor(Color buyColor, Color notBuyColor)
	{
		if(_buyBtnImage != null)
		{
			if (_gameManager._diamond >= _initPrice)
				_buyBtnImage.color = buyColor;
			else
				_buyBtnImage.color = notBuyColor;
		}
	}
	private void MaxLevelCheck(ES2Data es2data)
	{
		int count = 0;
		for (int i = 0; i < _artifacts.Length; i++)
		{
			if (_artifacts[i]._curLevel >= _artifacts[i]._maxLevel)
				count++;
		}
		if(count.Equals(_artifacts.Length))
		{
			_priceText.text = "Max";
			_priceBtn.enabled = false;
		}
	}
}
