/*
 * Holds only public Inspector references to managers, text positions, colours, timers and
 * equipment arrays, so the same set of references can be wired once on one object instead of
 * separately on each script.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentComponent : MonoBehaviour
{
    public Generator _generator;
    public GameManager _gameManager;
    public SoundManager _soundManager;
    public PlayerState _playerState;
    public PopUpManager _popUpManager;
    public StageManager _stageManager;
    public ShopManager _shopManager;
    public OptionManager _optionManager;
    public AdManager _adManager;
    public Transform[] _textPos;
    public Color[] _textColor;
    public BossTimer _bossTimer;
    public Transform _targetPos;
    public EquipWeapon[] _equips;
    public WeaponBook[] _weaponBook;
    public EquipStar _equipStar; 
}
