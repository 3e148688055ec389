/*
 * Sizes a list's RectTransform from a row count. The bottom edge moves down by count times a
 * per-row height that rises with the count band, and the top stays at zero. Example: 12 rows fall
 * in the over-10 band, giving 12 × -130 = -1560. 26 rows give 26 × -160 = -4160, and 0 rows give
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectOffset : MonoBehaviour
{
    public RectTransform _rectOffset;
    private float _height;

    public void MailCount(int count)
    {
        if (count > 25)
        {
            // Band limits are exclusive, so 25 rows still use -150 per row (-3750) while 26 switch
            // to -160.
            _height = count * -160.0f;
            _rectOffset.offsetMin = new Vector2(0, _height);
            _rectOffset.offsetMax = new Vector2(0, 0);
        }
        else if (count > 20)
        {
            _height = count * -150.0f;
            _rectOffset.offsetMin = new Vector2(0, _height);
            _rectOffset.offsetMax = new Vector2(0, 0);
        }
        else if (count > 15)
        {
            _height = count * -140.0f;
            _rectOffset.offsetMin = new Vector2(0, _height);
            _rectOffset.offsetMax = new Vector2(0, 0);
        }
        else if (count > 10)
        {
            _height = count * -130.0f;
            _rectOffset.offsetMin = new Vector2(0, _height);
            _rectOffset.offsetMax = new Vector2(0, 0);
        }
        else if (count > 5)
        {
            _height = count * -120.0f;
            _rectOffset.offsetMin = new Vector2(0, _height);
            _rectOffset.offsetMax = new Vector2(0, 0);
        }
        else
        {
            _height = count * -110.0f;
            _rectOffset.offsetMin = new Vector2(0, _height);
            _rectOffset.offsetMax = new Vector2(0, 0);
        }
    }
}
