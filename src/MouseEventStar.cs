/*
 * Replaces the base release handling: the overlap is tested at the transform position with no
 * pivot offset, pockets take the item with no capacity check, and merges are made with any
 * overlapping object that shares this tag.
 */
using UnityEngine;

public class MouseEventStar : MouseEventEquip
{
    public override void OnMouseUp()
    {
        _mouseButtonDown = false;
        _sr.sortingOrder = 0;
        Collider2D[] cols =
            Physics2D.OverlapCircleAll(this.transform.position, _collider2D.radius);

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].gameObject.CompareTag("Pocket"))
            {
                var boxbag = cols[i].gameObject.GetComponent<Bag>();
                _pocketNum = boxbag._bagNum;
                boxbag.InPocket();
                MoveEvent();
                return;
            }
            
            // Partners match by tag, not by tier, and the merge passes the current tab index where
            // the base class passes _typeNum. A full tab shows pop-up 2 and the scan goes on.
            if (cols[i].gameObject.CompareTag(this.gameObject.tag) && cols[i].gameObject != this.gameObject)
            {
                if (_gameManager._curPutNum[_gameManager._curTap] < _gameManager._maxPutNum)
                {
                    _col2D = cols[i];
                    Vector2 mouPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    _equip.DeleteObject(_gameManager._curTap, _tearLevel, this.gameObject, _col2D.gameObject, mouPos, false);
                    return;
                }
                else
                {
                    _popUpManager.CautionPopUp(2);
                }
            }
        }
    }
}
