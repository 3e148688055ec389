/*
 * Slides a pair of button groups away and back. ClickPlayerBtn toggles between hidden, with the
 * groups moved to the two move targets, and shown, with both at _oriPos. Hiding also starts a
 * timer that shows them again after ten seconds if they are still hidden.
 */
using System.Collections; 
using UnityEngine;
using UnityEngine.UI;

public class ClickPlayer : MonoBehaviour
{
    public GameObject[] _rightBtns;
    public GameObject _leftBtns;
    public Transform _rightMovePos;
    public Transform _leftMovePos;
    public Transform _oriPos;

    /// <summary>
    /// Cached once and reused by every coroutine run, so no new wait object is allocated per hide.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(10.0f);

    public void ClickShow()
    {
        _rightBtns[1].transform.position = _oriPos.position;
        _leftBtns.transform.position = _oriPos.position;
    }

    public void ClickHide()
    {
        _rightBtns[1].transform.position = _rightMovePos.position;
        _leftBtns.transform.position = _leftMovePos.position;
    }

    public void ClickPlayerBtn()
    {
        // The shown or hidden state is read from the left group's position alone. Vector3 equality
        // in Unity is approximate, so tiny float drift still counts as a match.
        if (_leftBtns.transform.position == _leftMovePos.position)
        {
            ClickShow();
        }
        else
        {
            ClickHide();
            // Each hide starts its own timer. Hiding, showing and hiding again within ten seconds
            // leaves two timers, and the earlier one can bring the buttons back sooner.
            StartCoroutine(ShowCoroutine());
        }
    }

    IEnumerator ShowCoroutine()
    {
        yield return delay;
        if (_leftBtns.transform.position == _leftMovePos.position)
        {
            ClickShow();
        }
    }
}
