/*
 * Drives the Tapjoy offerwall. After a successful connect it creates the placement and requests
 * content. OfferWall shows the content when it is ready, and otherwise re-requests it or
 * reconnects; each dismiss requests fresh content. Currency earned in the offerwall is added to
 * diamonds, then the same amount is spent on the Tapjoy side.
 */
using TapjoyUnity;
using UnityEngine;

public class TapjoyManager : MonoBehaviour
{
	public PopUpManager _popUpManager;
	public GameManager _gameManager;

	/// <summary>
	/// Set only in HandleConnectSuccess; until a connect has succeeded it is null, and OfferWall
	/// reconnects instead of showing.
	/// </summary>
	public static TJPlacement _offerwallPlacement;

	private void OnEnable()
	{
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;		//장패 연결에 성공했을 때
		TJPlacement.OnContentShow += HandlePlacementContentShow;	//장패를 성공적으로 요청함
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;	//장패를 닫았을 때
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;    //장패에서 요구한 행동을 보상받음
	}
	private void OnDisable()
	{
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
	}
	public void HandleConnectSuccess()		//초기화
	{
		_offerwallPlacement = TJPlacement.CreatePlacement("offerwall_unit_aos");

		if (Tapjoy.IsConnected)
		{
			_offerwallPlacement.RequestContent();	//장패 컨텐츠 요청
		}
	}
	public void HandlePlacementContentShow(TJPlacement placement)		//장패
	{
		_popUpManager._loadingPopUp.SetActive(false);
		Tapjoy.GetCurrencyBalance();	//장패에서 요구한 행동을 하면 보상이 쌓임
	}
	public void HandlePlacementContentDismiss(TJPlacement placement)
	{
		_popUpManager._loadingPopUp.SetActive(false);
		if (Tapjoy.IsConnected)
		{
			_offerwallPlacement.RequestContent();	//장패 컨텐츠 요청함
		}
		else
		{
			_popUpManager.FailPopUp(4);
			Tapjoy.Connect();						//장패 초기화
		}
	}
	public void HandleEarnedCurrency(string currencyName, int amount)
	{
		Tapjoy.ShowDefaultEarnedCurrencyAlert();
		_gameManager._diamond += amount;
		_gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
		Tapjoy.SpendCurrency(amount);
	}
	public void OfferWall()
	{
		// Failure popup 1 means there is no network. Popup 4 is used when Tapjoy is not connected
		// and always comes with a reconnect.
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			_popUpManager.FailPopUp(1);
		}
		else
		{
            if (_offerwallPlacement != null && _offerwallPlacement.IsContentReady())
            {
                // The loading popup stays up until the show or dismiss callback hides it.
                _popUpManager._loadingPopUp.SetActive(true);
                _offerwallPlacement.ShowContent();
            }
            else
            {
                if (Tapjoy.IsConnected)
                    _offerwallPlacement.RequestContent();
                else
                {
                    _popUpManager.FailPopUp(4);
                    Tapjoy.Connect();
                }
            }
        }
	}
}
