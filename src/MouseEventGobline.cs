/*
 * Clicking passes the current tab, this object's tier, the object itself and the pointer's world
 * position to _equipStar.ClickGoblineBag; if the tab is full, caution pop-up 2 is shown instead.
 */
using UnityEngine;

public class MouseEventGobline : MonoBehaviour
{
    public GameManager _gameManager;
    public PopUpManager _popUpManager;
    public EquipStar _equipStar;
    public int _tearLevel;

    void OnMouseDown()
    {
        if (_gameManager._curPutNum[_gameManager._curTap] < _gameManager._maxPutNum)
        {
            Vector2 mouPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _equipStar.ClickGoblineBag(_gameManager._curTap, _tearLevel, this.gameObject, mouPos);
        }
        else
            _popUpManager.CautionPopUp(2);
    }
}
