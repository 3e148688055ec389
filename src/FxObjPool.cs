/*
 * Reuses five animators in turn, reparenting and triggering one per call.
 */
using UnityEngine;

public class FxObjPool : MonoBehaviour
{
	public Animator[] _fxAni;
	int _countNum;
	Vector2 _localTr = new Vector2(0, 0);

	public void ShowFx (Transform tr)
	{
		_fxAni[_countNum].gameObject.transform.SetParent(tr);
		_fxAni[_countNum].gameObject.GetComponent<RectTransform>().localPosition = _localTr;
		_fxAni[_countNum].gameObject.SetActive(true);
		_fxAni[_countNum].SetTrigger("Start");
		_countNum++;
		// Index wraps after 4, so _fxAni needs five entries.
		if (_countNum > 4) _countNum = 0;
	}
}
