/*
 * Lets an equipment item be dragged within screen bounds and, on release, dropped into a pocket or
 * merged with another item of the same tier. OnMouseUp checks the colliders overlapping its circle
 * collider: a Pocket takes the item unless that pocket is full, and a matching-tier item is passed
 * with it to _equip.DeleteObject. The three move coroutines bring a pair of items together before
 * calling DeleteObject, and they stop if either item is grabbed. MoveEvent, also raised by
 * GameManager, places the item at _oriPos when its pocket is the current one and at _movePos
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MouseEventEquip : MonoBehaviour
{
    /// <summary>
    /// Item kind. Type 3 has a body child that is raised while dragging, and types 0–3 get their
    /// own y bounds on one device flag.
    /// </summary>
    public int _typeNum;
    public int _pocketNum;
    /// <summary>
    /// Merge tier; an item merges only with another of equal tier.
    /// </summary>
    public int _tearLevel;
    public double _power;
       
    /// <summary>
    /// _oriPos is the spot used while this item's pocket is the current one; _movePos is where it
    /// is placed otherwise.
    /// </summary>
    public Vector2 _oriPos;
    public Vector2 _movePos;

    protected CircleCollider2D _collider2D;
    [HideInInspector] public Collider2D _col2D;
    [HideInInspector] public bool _mouseButtonDown;
    public bool _autoMoving;
    protected SpriteRenderer _sr;
       
    public EquipWeapon _equip;
    public GameManager _gameManager;
    public PopUpManager _popUpManager;
    protected Vector2 _pivot;
    protected float _petZ;
    public bool _maxLevel;
    public GameObject _petBody;
    public float _petBodyZ;

    /// <summary>
    /// _moveXPosRight is the lowest allowed x and _moveXPosLeft the highest, and drag positions are
    /// clamped between them.
    /// </summary>
    protected float _moveXPosRight = -4f;
    protected float _moveXPosLeft = 4f;
    public float _moveYPosUp = 1f;
    public float _moveYPosDown = -6.5f;

    // Use this for initialization
    void Awake()
    {
        // Power doubles with each tier: tier 1 gives 1, tier 3 gives 4.
        _power = System.Math.Pow(2, _tearLevel - 1);
        _sr = this.GetComponent<SpriteRenderer>();
        _collider2D = this.GetComponent<CircleCollider2D>();
        // The collider offset is added to the position on release, so the overlap test is centred
        // on the collider.
        _pivot = _collider2D.offset;

        if(_typeNum.Equals(3))
        {
            _petBody = transform.GetChild(0).gameObject;
            _petBodyZ = transform.GetChild(0).gameObject.transform.position.z;
        }
    }

    protected virtual void Start()
    {
        // An item already at the maximum tier is flagged and never merges further.
        if (_equip._maxTearLevel.Equals(_tearLevel))
            _maxLevel = true;

        // Both device flags narrow the x range to ±3.3; the first one also sets y bounds for each
        // type.
        if (_gameManager._iphoneX)
        {
            switch (_typeNum)
            {
                case 0: _moveYPosUp = 0.0f; _moveYPosDown = -6.0f; break;
                case 1: _moveYPosUp = 1.0f; _moveYPosDown = -5.8f; break;
                case 2: _moveYPosUp = 1.0f; _moveYPosDown = -6.0f; break;
                case 3: _moveYPosUp = 0.5f; _moveYPosDown = -6.3f; break;
            }
            _moveXPosLeft = 3.3f;
            _moveXPosRight = -3.3f;
        }

        if(_gameManager._s8Plus)
        {
            _moveXPosLeft = 3.3f;
            _moveXPosRight = -3.3f;
        }
    }

    protected virtual void OnEnable()
    {
        // Flags and the last merge partner are reset each time the item is enabled. The MoveEvent
        // subscription is paired with its removal in OnDisable.
        _autoMoving = false;
        _mouseButtonDown = false;
        _col2D = null;

        GameManager.MoveEvent += MoveEvent;
    }

    protected virtual void OnDisable()
    {
        GameManager.MoveEvent -= MoveEvent;
        _autoMoving = false;
    }

    protected virtual void OnMouseDrag()
    {
        // The item follows the pointer only after OnMouseDown, then each axis is clamped: a
        // pointer at x 5 is held at 4, or at 3.3 on the narrowed devices.
        if (_mouseButtonDown == true)
        {
            Vector2 mouPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.transform.position = new Vector2(mouPos.x, mouPos.y);

            if (this.transform.position.x < _moveXPosRight)
            {
                this.transform.position = new Vector2(_moveXPosRight, this.transform.position.y);
            }
            else if (this.transform.position.x > _moveXPosLeft)
            {
                this.transform.position = new Vector2(_moveXPosLeft, this.transform.position.y);
            }
            if (this.transform.position.y < _moveYPosDown)
            {
                this.transform.position = new Vector2(this.transform.position.x, _moveYPosDown);
            }
            else if (this.transform.position.y > _moveYPosUp)
            {
                this.transform.position = new Vector2(this.transform.position.x, _moveYPosUp);
            }
        }
    }

    protected virtual void OnMouseDown()
    {
        _mouseButtonDown = true;
        // Lifting draws the item above the others: the pet body moves to z −3.5, and every other
        // type raises its sorting order to 1.
        if (_typeNum.Equals(3))
        {
            _petBody.transform.position = new Vector3(_petBody.transform.position.x, _petBody.transform.position.y, -3.5f);
        }
        else
        {
            _sr.sortingOrder = 1;
        }
    }

    public virtual void OnMouseUp()
    {
        _mouseButtonDown = false;
        if (_typeNum.Equals(3))
        {
            _petBody.transform.position = new Vector3(_petBody.transform.position.x, _petBody.transform.position.y, _petBodyZ);
        }
        else
        {
            _sr.sortingOrder = 0;
        }
        // The overlap is taken at the collider centre with the collider's radius, and colliders
        // are handled in the order returned. An accepted pocket, a pool object or a merge partner
        // ends the method.
        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(
                                                   this.transform.position.x + _pivot.x, this.transform.position.y + _pivot.y), _collider2D.radius);

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].gameObject.CompareTag("Pocket"))
            {
                var boxbag = cols[i].gameObject.GetComponent<Bag>();
                int pocket = boxbag._bagNum;
                List<GameObject> mouseEvents = new List<GameObject>();
                // Counts the items in the current tab's folder that already use that pocket,
                // skipping pool objects. At 32 or more the pocket is full, so the item snaps back
                // to _oriPos and the remaining colliders are still checked.
                foreach (Transform child in _gameManager._tapForder[_gameManager._curTap].transform)
                {
                    if (!child.CompareTag("ObjPool") && child.GetComponent<MouseEventEquip>()._pocketNum.Equals(pocket))
                    {
                        mouseEvents.Add(child.gameObject);
                    }
                }

                if (mouseEvents.Count > 31)
                {
                    _popUpManager.CautionPopUp(5);
                    this.transform.position = _oriPos;
                }
                else
                {
                    // Once accepted, the item takes the pocket number and MoveEvent repositions it
                    // right away.
                    _pocketNum = pocket;
                    boxbag.InPocket();
                    MoveEvent(); 
                    return;
                }
                continue;
            }

            if (cols[i].gameObject.tag.Equals("ObjPool"))
            {
                return;
            }

            // Any collider that is neither a pocket nor a pool object is read as another equipment
            // item.
            var mouseEvent = cols[i].gameObject.GetComponent<MouseEventEquip>();
            // A different item of the same tier is a merge partner. At the maximum tier the
            // partner is remembered, but no merge happens.
            if (mouseEvent._tearLevel.Equals(_tearLevel) && cols[i].gameObject != this.gameObject)
            {
                _col2D = cols[i];

                Vector2 mouPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (_tearLevel != _equip._maxTearLevel)
                {
                    _equip.DeleteObject(_typeNum, _tearLevel, this.gameObject, _col2D.gameObject, mouPos, false);
                }
                return;
            }
        }
    }

    /// <summary>
    /// CurMove, PocketMove and NoAniMove each start one coroutine that ends in _equip.DeleteObject
    /// with the animate flag set to true.
    /// </summary>
    public virtual void CurMove(GameObject delObj, bool delObjMouseDown)
    {
        StartCoroutine(CurMoveCoroutine(delObj, delObjMouseDown));
    }

    public void PocketMove(GameObject delObj, bool delObjMouseDown)
    {
        StartCoroutine(PocketMoveCoroutine(delObj, delObjMouseDown));
    }

    public void NoAniMove(GameObject delObj, bool delObjMouseDown)
    {
        StartCoroutine(NoAniMoveCoroutine(delObj, delObjMouseDown));
    }

    #region 클래스 - CurMove 코루틴
    IEnumerator CurMoveCoroutine(GameObject delObj, bool delObjMouseDown)
    {
        // Both items meet at their midpoint: items at x 0 and x 2 both head for x 1 at 20 units
        // per second.
        float centerX = (this.transform.position.x + delObj.transform.position.x) * 0.5f;
        float centerY = (this.transform.position.y + delObj.transform.position.y) * 0.5f;

        Vector2 center = new Vector2(centerX, centerY);
        // delObjMouseDown is a copy taken when the call is made, so after the start only this
        // item's live drag flag can stop the loop.
        while (_mouseButtonDown == false && delObjMouseDown == false)
        {
            // Unity's null test also catches a destroyed partner, and that ends the coroutine with
            // no merge.
            if (delObj != null)
            {
                this.transform.position =
                    Vector2.MoveTowards(this.transform.position, center, 20f * Time.deltaTime);

                delObj.transform.position =
                    Vector2.MoveTowards(delObj.transform.position, center, 20f * Time.deltaTime);

                if (this.transform.position == delObj.transform.position)
                {
                    _equip.DeleteObject(_typeNum, _tearLevel, this.gameObject, delObj, center, true);
                    yield break;
                }
            }
            else
            {
                yield break;
            }
            yield return null;
        }

        // Reached only when a drag interrupted the move; both items then stop auto-moving.
        if (this.gameObject != null)
        {
            _autoMoving = false;
        }
        if (delObj != null)
        {
            delObj.GetComponent<MouseEventEquip>()._autoMoving = false;
        }
    }
    #endregion

    #region 클래스 - PocketMove 코루틴
    IEnumerator PocketMoveCoroutine(GameObject delObj, bool delObjMouseDown)
    {
        while (_mouseButtonDown == false && delObjMouseDown == false)
        {
            if (delObj != null)
            {
                // Only this item moves, at 40 units per second, onto the partner's position.
                this.transform.position =
                    Vector2.MoveTowards(this.transform.position, delObj.transform.position, 40f * Time.deltaTime);

                if (this.transform.position == delObj.transform.position)
                {
                    _equip.DeleteObject(_typeNum, _tearLevel, this.gameObject, delObj, this.transform.position, true);
                    yield break;
                }
            }
            else
            {
                yield break;
            }
            yield return null;
        }

        if (this.gameObject != null)
        {
            _autoMoving = false;
        }
        if (delObj != null)
        {
            delObj.GetComponent<MouseEventEquip>()._autoMoving = false;
        }
    }
    #endregion

    #region 클래스 - NoAniMove 코루틴
    IEnumerator NoAniMoveCoroutine(GameObject delObj, bool delObjMouseDown)
    {
        while (_mouseButtonDown == false && delObjMouseDown == false)
        {
            // No animation: after a 0.5 s wait the item jumps onto its partner and the merge runs
            // once.
            yield return new WaitForSeconds(0.5f);

            if (delObj != null)
            {
                this.transform.position = delObj.transform.position;

                _equip.DeleteObject(_typeNum, _tearLevel, this.gameObject, delObj, this.transform.position, true);
                yield break;
            }
            else
            {
                yield break;
            }
        }

        if (this.gameObject != null)
        {
            _autoMoving = false;
        }
        if (delObj != null)
        {
            delObj.GetComponent<MouseEventEquip>()._autoMoving = false;
        }
    }
    #endregion

    protected virtual void MoveEvent()
    {
        if (this.gameObject.Equals(null))
        {
            return;
        }

        // Compares this item's pocket with the GameManager's current pocket.
        if (_gameManager._curPocket != _pocketNum)
        {
            this.transform.position = _movePos;
        }
        else
        {
            this.transform.position = _oriPos;
        }
    }
}
