/*
 * Flies a clickable reward carrier leftwards across the screen, and _storkNum picks whether a
 * click goes to the treasure reward or the goblin reward on AdManager. While it flies, the shop
 * button is hidden and open reward popups are closed. Disabling the carrier restarts the AdManager
 * ad timer for its next appearance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorkMove : PrefabMove
{
	public AdManager _adManager;
	public GameObject _storkBtn;
    public GameObject _shopBtn;
	public PopUpManager _popUpManager;
	public int _storkNum;

	protected virtual void Start()
	{
		_moveSpeed = _oriMoveSpeed;
	}
	public void ClickBtn()                      //명찰 터치
	{
		if(_storkNum.Equals(0)) _adManager.TreasureClick();
		else _adManager.GoblineClick();

		_storkBtn.SetActive(false);                  // 명찰 딜레이
		// The shop button comes back one second after the click, not at once.
		Invoke("ResetShopBtn", 1.0f);
	}
	private void ResetShopBtn()
	{
		_shopBtn.SetActive(true);
	}
	private void OnMouseDown()                          // 터치
	{
		ClickBtn();                                     // 명찰 딜레이
	}
    protected override void OnEnable()			//명찰 활성화시 활성화
	{
		StartCoroutine(Move());
		_storkBtn.SetActive(true);
		for (int i = 0; i < _popUpManager._rewardPopUp.Length; i++)
		{
			if (_popUpManager._rewardPopUp[i].gameObject.activeInHierarchy)
			{
				_popUpManager._rewardPopUp[i].SetTrigger("Close");
			}
		}
	}
	private void OnDisable()                    // 명찰 비활성화
	{
		if (_adManager != null)
		{
			_adManager.StartAdTimerCoroutine();
			_storkBtn.SetActive(false);
		}
	}
	protected override IEnumerator Move()
	{
		_shopBtn.SetActive(false);
		while (true)
		{
			yield return null;
			transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);                      //명찰 이동
			// Passing _goalPos on the x axis deactivates this object through the _stork array,
			// which runs OnDisable and so restarts the ad timer.
			if (_goalPos > transform.position.x)                                                //명찰 위치 초기화
			{
				_adManager._stork[_storkNum].SetActive(false);
				if(!_shopBtn.activeInHierarchy)
					_shopBtn.SetActive(true);
				break;
			}
		}
	}
}
