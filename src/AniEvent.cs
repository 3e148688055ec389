/*
 * Relays Unity animation events to game systems: each public method is meant to be called from an
 * animation clip event and forwards to a manager, pet or player component wired in the Inspector.
 * Several handlers end by handing their own GameObject to GameManager.Destroyer or SetActiveFalse,
 * so the clip ends its object's life. The equip swap is split in two steps: EquipEventStart must
 * cache weapon, level and sprite before the clip fires EquipEventMiddle, which applies them and
 * closes the animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class AniEvent : MonoBehaviour
{
    public IntroManager _introManager;
    public Animator _animator;
    public Generator _generator;
    public GameManager _gameManager;
    public StageManager _stageManager;
    public SoundManager _soundManager;
    public PlayerState _playerState;
    public PopUpManager _popUpManager;
    public Pet _pet;
    /// <summary>
    /// _hammerType indexes this array, so it must hold an entry at that index.
    /// </summary>
    public EquipWeapon[] _equips;
    public EquipChange _equipChange;
    public int _hammerType;
    public Text _dmgText;
    public Text _combineBonusText;
    public GameObject _nextBtn;

    [HideInInspector]
    public EquipWeapon _equipWeapon;
    [HideInInspector]
    public int _equipLevel;
    [HideInInspector]
    public Sprite _equipSp;

    public void HammerAniEvent()
    {
        // The final false marks a manual strike; AutoHammerAniEvent passes true for the automatic
        // one.
        _equips[_hammerType].CreateDefultEquip(_hammerType, gameObject.transform.position, false);
    }

    public void AutoHammerAniEvent()
    {
        _equips[_hammerType].CreateDefultEquip(_hammerType, gameObject.transform.position, true);
    }

    public void EquipEventStart(EquipWeapon ew, int level, Sprite sp)
    {
        _equipWeapon = ew;
        _equipLevel = level;
        _equipSp = sp;
    }

    public void EquipEventMiddle()
    {
        // Uses the values cached by EquipEventStart, so that call must come earlier in the same
        // cycle.
        _equipWeapon.ChangeEquip(_equipLevel, _equipSp);
        _animator.SetTrigger("Close");
    }

    public void ItemSound()
    {
        _soundManager._coin.PlaySound();
        _gameManager.Destroyer(gameObject);
    }

    public void GetItem()
    {
        _gameManager.GetItem(_hammerType);
        _gameManager.Destroyer(gameObject);
    }

    public void ChangeStageBackground(int kindNum)
    {
        //0 : MonsterDeadEvent
        //1 : BossDeadEvent

        switch (kindNum)
        {
            case 0:
                _generator.RegenCalcul();
                break;
            case 1:
                // Kind 1 hides caution text 4 and its popup only if that text is showing, then
                // restarts the kill count at zero; any kindNum other than 0 or 1 skips both
                // branches and only changes the background.
                if (_popUpManager._cautionText[4].activeInHierarchy)
                {
                    _popUpManager._cautionText[4].SetActive(false);
                    _popUpManager._cautionPopUpAni.gameObject.SetActive(false);
                }
                _generator._curMonKillCount = 0;
                break;
        }
        _stageManager.ChangeStageBackground();
    }
    
    public void CheckGen()
    {
        _generator.Regen();
        _gameManager.Destroyer(gameObject);
    }

    public void DestroyAniEvent()
    {
        _gameManager.Destroyer(gameObject);
    }

    public void HammerSoundEvent()
    {
        _soundManager._hammer.PlaySound();
    }

    public void SetActiveFalse()
    {
        _gameManager.SetActiveFalse(gameObject);
    }

    public void PetAttack()
    {
        _pet.PetAttack();
    }

    public void LightningBestAttackEnd()
    {
        _playerState.LightningCriEnd();
        _gameManager.Destroyer(gameObject);
    }

    public void LightningAttackEvent()
    {
        _playerState.LightningAttackAnimationEvent();
    }

    public void AttackEndEvent()
    {
        _playerState.AttackEndEvent();
    }

    public void Attack()
    {
        _playerState.Attack();
    }
    public void AttackEffect()
    {
        _playerState.AttackEffect();
    }

        public void AniStart(string aniName)
    {
        _animator.SetBool(aniName, true);
    }

    public void AniSuccess()
    {
        _introManager._startBtn.SetActive(true);
    }

    public void ShowClickNextBtn()
    {
        _nextBtn.SetActive(true);
    }

    public void CheckArtifactBtn()
    {
        // Checks layer 0 so Close is triggered only when the animator is not already in that
        // state.
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Close"))
        {
            _animator.SetTrigger("Close");
        }
    }
}
