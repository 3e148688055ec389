/*
 * Raises the static CheckPriceColorEvent with an affordable and an unaffordable colour, so every
 * subscriber receives the two together. CheckBtnColor is the parameterless entry for UI callbacks
 * and passes the two Inspector colours.
 */
using UnityEngine;

public class CheckPriceColor : MonoBehaviour
{
    public static event ColorEventHandler CheckPriceColorEvent;
    public delegate void ColorEventHandler(Color buyColor, Color notBuyColor);

    public Color _buyColor;
    public Color _notBuyColor;

    public void CheckBtnColor()
    {
        CheckColor(_buyColor, _notBuyColor);
    }

    public void CheckColor(Color buyColor, Color notBuyColor)
    {
        if (CheckPriceColorEvent != null)
            CheckPriceColorEvent(buyColor, notBuyColor);
    }
}
