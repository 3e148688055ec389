/*
 * Orders item GameObjects by the _tearLevel of their MouseEventEquip component, highest first.
 */
using System.Collections.Generic;
using UnityEngine;

internal class Sort : IComparer<GameObject>
{
    int IComparer<GameObject>.Compare(GameObject _objA, GameObject _objB)
    {
        int _nobjA = _objA.GetComponent<MouseEventEquip>()._tearLevel;
        int _nobjB = _objB.GetComponent<MouseEventEquip>()._tearLevel;
        // Negating reverses the order: levels 3 and 5 give -1, negated to 1, so the level-5 object
        // sorts first.
        return -(_nobjA.CompareTo(_nobjB));
    }
}
