/*
 * Sets bonus slot 1 to ten per level. For any _saveNum other than 3 with a level above zero, it
 * also raises PlayerWpState's _artifact flag.
 */
using UnityEngine;
using UnityEngine.UI;

//해머 아이템 강화 효과
public class Artifact_04 : Artifact_03
{
    public PlayerWpState _playerWpState;

    protected override void Upgrade(bool load)
    {
        if (_saveNum != 3 && _curLevel > 0)
        {
            _playerWpState._artifact = true;
        }
        _playerWpState._artifactBonus[1] = _curLevel * 10;
        if (!load)
            _playerWpState.TotalValue();
    }
}
