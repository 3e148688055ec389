/*
 * Runs the first-play weapon tutorial. While enabled it listens to SaveLoadData's load event; when
 * the loaded data lacks the PFir tag it locks the listed buttons, opens equip tab 0 and shows a
 * make button. Making a weapon starts a pointing hand that moves between two made items.
 * MakeWeaponFinish unlocks the buttons and saves PFir so the tutorial does not run again, and
 * after a minute it highlights the equip button if that button still has not been clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayFirst : MonoBehaviour
{
    private GameManager _gameManager;
    public RenreViaManager _renreViaManager;

    public GameObject _makeFirstBtn;
    public GameObject _sdFxCircle;
    public GameObject _hand;

    public bool _clickEquipBtn;

    public UnityEngine.UI.Button[] _btns;

    private string _saveFileName = "Save.txt?tag=";

    protected virtual void OnEnable()
    {
        SaveLoadData.LoadEventManager += this.Load;
    }

    protected virtual void OnDisable()
    {
        SaveLoadData.LoadEventManager -= this.Load;
    }

    private void Awake()
    {
        // Requires a parent that carries ParentComponent, which supplies the shared GameManager.
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
    }

    public void FirstStart()
    {
        for (int i = 0; i < _btns.Length; i++)
        {
            _btns[i].enabled = false;
        }

        _gameManager.ClickEquipBtn(0);

        _makeFirstBtn.SetActive(true);
        // A zero make count is raised to 1 before the first make click, and its label is refreshed
        // to match.
        if (_gameManager._curMakeNum.Equals(0))
        {
            _gameManager._curMakeNum = 1;
            _gameManager._curMakeNumText.text = _gameManager._curMakeNum.ToString();
        }
    }

    public void ClickMakeFirstBtn()
    {
        _gameManager.ClickMakeButton();
        _makeFirstBtn.SetActive(false);

        StartCoroutine(ShowExplain());
    }

    public void MakeWeaponFinish()
    {
        _hand.SetActive(false);

        for (int i = 0; i < _btns.Length; i++)
        {
            _btns[i].enabled = true;
        }
        StartCoroutine(Timer());

        ES2.Save(true, _saveFileName + "PFir");
    }

    public void ClickEquipBtn()
    {
        _clickEquipBtn = true;
    }

    IEnumerator ShowExplain()
    {
        yield return new WaitForSeconds(1.5f);

        List<GameObject> equipList = new List<GameObject>();

        // Children tagged ObjPool are skipped, and at least two other items must remain for the
        // indexing below.
        foreach (Transform child in _gameManager._tapForder[0].transform)
        {
            if (!child.CompareTag("ObjPool"))
            {
                equipList.Add(child.gameObject);
            }
        }

        Transform tr1 = equipList[0].transform;
        Transform tr2 = equipList[1].transform;
        _hand.SetActive(true);
        _hand.transform.position = tr2.position;
        StartCoroutine(Drag(tr1, tr2));
    }

    IEnumerator Drag(Transform tr1, Transform tr2)
    {
        while (_hand.activeInHierarchy)
        {
            yield return null;
            // The hand moves from the second item toward the first at 2 units per second, pauses
            // 0.3 s on arrival and jumps back. The loop ends once MakeWeaponFinish hides the hand.
            _hand.transform.position = Vector2.MoveTowards(_hand.transform.position, tr1.position, 2.0f * Time.deltaTime);

            if (_hand.transform.position == tr1.position)
            {
                yield return new WaitForSeconds(0.3f);
                _hand.transform.position = tr2.position;
            }
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(60f);
        if (!_clickEquipBtn)
        {
            _sdFxCircle.SetActive(true);
        }
    }

    private void Load (ES2Data es2data)
    {
        if (!es2data.TagExists("PFir"))
        {
            FirstStart();
        }
        else
        {
            // Returning players skip the tutorial, and any leftover RK tag is deleted.
            if (es2data.TagExists("RK"))
            {
                ES2.Delete(_saveFileName + "RK");
            }
        }
    }
}
