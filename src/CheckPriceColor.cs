/*
 * Raises the static CheckPriceColorEvent with the two Inspector colours, so every subscriber
 * receives the affordable and unaffordable colour together. CheckBtnColor is the parameterless
 * entry for UI callbacks.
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
        CheckPriceColorEvent(_buyColor, _notBuyColor);
    }
}
