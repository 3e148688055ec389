/*
 * Sets the second PlayerWpState artifact bonus to level times the float step, and recalculates
 * totals except during load.
 */
using UnityEngine;
using UnityEngine.UI;

//모든 ---%
public class Artifact_01 : Artifact_00
{
    public PlayerWpState _playerWpState;

    protected override void Upgrade(bool load)
    {
        _playerWpState._artifactBonus[1] = _curLevel * _calculNumFloat;

        if (!load)
            _playerWpState.TotalValue();
    }
}
