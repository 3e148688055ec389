/*
 * Holds one store product's details as strings and serializes them to JSON with Unity's
 * JsonUtility, using the field names as keys.
 */
using System;
using UnityEngine;

[Serializable]
public class SKUInfo
{
    public string productId;
    public string type;
    public string price;
    public string price_amount_micros;
    public string price_currency_code;
    public string title;
    public string description;

    public string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }
}
