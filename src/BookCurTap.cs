/*
 * Each time it is enabled, it reopens the click panel on the game manager's current tab.
 */
using UnityEngine;

public class BookCurTap : MonoBehaviour {
	public GameManager _gameManager;
	public ClickPannel _clickPannel;

    void OnEnable() {
		_clickPannel.ClickPanelBtn (_gameManager._curTap);
    }
}
