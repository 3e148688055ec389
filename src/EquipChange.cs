/*
 * Shows the box with the given sprite and fires its Exit animation trigger, using components
 * cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipChange : MonoBehaviour
{
	private Image _boxImage;
	private Animator _boxAni;
	public GameObject _box;

	private void Awake()
	{
		_boxImage = _box.GetComponent<Image>();
		_boxAni = _box.GetComponent<Animator>();
    }
	public void BoxAniStart(Sprite sp)
	{
		_boxImage.sprite = sp;		//방패를 박스 스프라이트로
		_box.SetActive(true);					//박스 켬
		_boxAni.SetTrigger("Exit");				//박스에 있는 애니메이션
	}
}
