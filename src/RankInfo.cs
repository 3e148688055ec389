/*
 * Displays one ranking entry: nickname, chapter and stage texts, plus a small figure built from
 * three equipment images and pet icons. Awake caches the Image and RectTransform of the three
 * equipment objects, so the Set methods must run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankInfo : MonoBehaviour {

    public Text _nickNameText;
    public Text _chapText;
    public Text _stageCountText;
    public Image _idImage;

    public GameObject _wp;
    public GameObject _sd;
    public GameObject _hm;
    public Image[] _petImage;


    Image _wpImage;
    Image _sdImage;
    Image _hmImage;

    RectTransform _wpRect;
    RectTransform _sdRect;
    RectTransform _hmRect;

    void Awake()
    {
        _wpImage = _wp.GetComponent<Image>();
        _sdImage = _sd.GetComponent<Image>();
        _hmImage = _hm.GetComponent<Image>();

        _wpRect = _wp.GetComponent<RectTransform>();
        _sdRect = _sd.GetComponent<RectTransform>();
        _hmRect = _hm.GetComponent<RectTransform>();
    }

    public void SetEquipImage(Image wp, Image sd, Image hm)
    {
        // Only the sprites are copied from the given Images; size and position come from the other
        // two methods.
        _wpImage.sprite = wp.sprite;
        _sdImage.sprite = sd.sprite;
        _hmImage.sprite = hm.sprite;
    }

    public void SetEquipPos(Vector2 wpPos, Vector2 sdPos, Vector2 hmPos)
    {
        _wpRect.anchoredPosition = wpPos;
        _sdRect.anchoredPosition = sdPos;
        _hmRect.anchoredPosition = hmPos;
    }

    public void SetEquipScale(Vector2 wpScale, Vector2 sdScale, Vector2 hmScale)
    {
        // sizeDelta is the rect's size, not its transform scale.
        _wpRect.sizeDelta = wpScale;
        _sdRect.sizeDelta = sdScale;
        _hmRect.sizeDelta = hmScale;

        // Every pet image is hidden here, so pets must be shown again after each call.
        for (int i = 0; i < _petImage.Length; i++)
        {
            _petImage[i].gameObject.SetActive(false);
        }
    }
}
