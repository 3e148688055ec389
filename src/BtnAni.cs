/*
 * When AniEndEvent runs, the integer _num picks one action from the switch and calls the matching
 * manager. One script serves every animated button, and each button differs only in its _num and
 * in which references it has assigned. A case touches only the references it names, so a button
 * needs only those filled in and any other field may stay empty. Many cases also fire the "Close"
 * trigger on _animator to play the panel's closing animation. Cases that reach online services
 * check network reachability first and show a failure popup instead, and some also need the social
 * user to be signed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnAni : MonoBehaviour
{
    public PlayerState _playerState;
    public GoblineShop _goblineShop;
    public Story _story;
    public RenreViaManager _renreViaManager;
    public ClickPannel _clickPannel;
    public ShopManager _shopManager;
    public TapjoyManager _tapjoyManager;
    public ShopBuff _shopBuff;
    public OptionManager _optionManager;
    public StorkMove _storkMove;
    public AdManager _adManager;
    public GameManager _gameManager;
    public PopUpManager _popUpManager;
    public StageManager _stageManager;
    public WarriorUpgrade_OffAddCoin _addCoin;
    public Animator _animator;
    public Button _button;
    /// <summary>
    /// Chooses the case in AniEndEvent. A value without a case, such as 75 or -1, falls through the
    /// switch and does nothing, and values 0 and 1 run the same main button action.
    /// </summary>
    public int _num;
     
    /// <summary>
    /// Takes no arguments and returns nothing, so it can be bound from an animation event or a UI
    /// callback without extra wiring.
    /// </summary>
    public void AniEndEvent()
    {
        switch (_num)
        {
            case 0:
                _gameManager.ClickMainBtn(0);
                break;
            case 1:
                _gameManager.ClickMainBtn(0);
                break;
            case 2:
                _gameManager.ClickMoreBtn();
                break;
            case 3:
                _gameManager.ClickMainBtn(5);
                break;
            case 4:
                _renreViaManager.PostboxItem(true);
                break;
            case 5:
                _renreViaManager.ForumThread(true);
                break;
            case 6:
                _gameManager.ClickMainBtn(6);
                break;
            case 7:
                _gameManager.ClickBackBtn();
                break;
            case 8:
                // Value 8 only plays the closing animation, for buttons that just dismiss a panel.
                _animator.SetTrigger("Close");
                break;
            case 9:
                _stageManager.ClickStart();
                // The stage call runs first and the panel close is triggered after it, in the same
                // call.
                _animator.SetTrigger("Close");
                break;
            case 10:
                _stageManager.ClickDungenBtn();
                break;
            case 11:
                _stageManager.ClickChapterBtn(1);
                break;
            case 12:
                _stageManager.ClickChapterBtn(2);
                break;
            case 13:
                _stageManager.ClickChapterBtn(3);
                break;
            case 14:
                _stageManager.ClickChapterBtn(4);
                break;
            case 15:
                _stageManager.ClickChapterBtn(5);
                break;
            case 16:
                _stageManager.ClickStartDungen();
                _animator.SetTrigger("Close");
                break;
            case 17:
                _stageManager.PassCheck();
                _animator.SetTrigger("Close");
                break;
            case 18:
                _adManager.TreasureClickYes(true);
                _animator.SetTrigger("Close");
                // Turns _button back on once the treasure prompt is accepted, so it responds to
                // the next press.
                _button.enabled = true;
                break;
            case 19:
                _storkMove.ClickBtn();
                break;
            case 20:
                _optionManager.ClickReviewBtn(true);
                break;
            case 21:
                _optionManager.ClickReviewBtn(false);
                break;
            case 22:
                _optionManager.RequestReview();
                _animator.SetTrigger("Close");
                break;
            case 23:
                _popUpManager.GetRewardAlramPopUp();
                break;
            case 24:
                _optionManager.SetOnAlram();
                _animator.SetTrigger("Close");
                break;
            case 25:
                // Application.Quit is ignored in the Unity Editor, so this case has no visible
                // effect there.
                Application.Quit();
                break;
            case 26:
                _shopBuff.CheckPrice();
                break;
            case 27:
                _addCoin.ClickGet(false);
                _animator.SetTrigger("Close");
                break;
            case 28:
                _adManager.OffLineClickYes();
                _animator.SetTrigger("Close");
                break;
            case 29:
                _tapjoyManager.OfferWall();
                break;
            case 30:
                _shopManager.ClickBuyBtn(0);
                break;
            case 31:
                _shopManager.ClickBuyBtn(1);
                break;
            case 32:
                _shopManager.ClickBuyBtn(2);
                break;
            case 33:
                _shopManager.ClickBuyBtn(3);
                break;
            case 34:
                _shopManager.ClickBuyBtn(4);
                break;
            case 35:
                _shopManager.ClickBuyBtn(5);
                break;
            case 36:
                _shopManager.ClickBuyBtn(6);
                break;
            case 37:
                // The buff is bought only when diamonds cover the price and the ad buff icon is
                // active in the hierarchy. Example: with 50 diamonds, a price of 30 and the icon
                // shown, the mail popup opens and the buy button is enabled. With 20 diamonds or
                // the icon hidden, it falls back to CheckPrice, which is also what value 26 does.
                if (_gameManager._diamond >= _shopBuff._price && _shopBuff._adBuffIcon.activeInHierarchy)
                {
                    _popUpManager.BuffMailClick(true);
                    _shopBuff._buy.enabled = true;
                }
                else
                {
                    _shopBuff.CheckPrice();
                }
                break;
            case 38:
                 // Option panels 0 and 1 show the back button and panel 2 hides it, so its
                 // visibility always matches the panel just opened.
                 _clickPannel.OptionClickPanelBtn(0);
                _clickPannel._backBtn.SetActive(true);
                break;
            case 39:
                _clickPannel.OptionClickPanelBtn(1);
                _clickPannel._backBtn.SetActive(true);
                break;
            case 40:
                _clickPannel.OptionClickPanelBtn(2);
                _clickPannel._backBtn.SetActive(false);
                break;
            case 41:
                // internetReachability only reports whether a network route exists, not that a
                // server answers. No route shows fail popup 1, and a route with no signed-in
                // social user shows popup 5. Only when both checks pass does the achievements
                // screen open. Value 42 applies the same checks to the leaderboard.
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else if (Social.localUser.authenticated)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    _popUpManager.FailPopUp(5);
                }
                break;
            case 42:
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else if (Social.localUser.authenticated)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    _popUpManager.FailPopUp(5);
                }
                break;
            case 43:
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else
                {
                    // On Android the market scheme is handled by the device's store app, which
                    // opens a publisher search.
                    Application.OpenURL("market://search?q=pub:RENREVIA+COMPANY+Inc.");
                }
                break;
            case 44:
                _renreViaManager.OpenHelp();
                break;
            case 45:
                // Values 45 and 47 run the same cloud save.
                _renreViaManager.StorageSave();
                break;
            case 46:
                _popUpManager.LoadPopUp(0);
                break;
            case 47:
                _renreViaManager.StorageSave();
                break;
            case 48:
                _renreViaManager.StorageLoad();
                break;
            case 49:
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else
                {
                    // Each social page passes its own index to CheckFirstVisit (0, 1 and 2 here)
                    // before the page opens.
                    _optionManager.CheckFirstVisit(0);
                    _renreViaManager.FacebookFanPage();
                }
                break;
            case 50:
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else
                {
                    _optionManager.CheckFirstVisit(1);
                    _renreViaManager.TwitterFanPage();
                }
                break;
            case 51:
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else
                {
                    _optionManager.CheckFirstVisit(2);
                    _renreViaManager.OpenForum();
                }
                break;
            case 52:
                _story.OptionStory();
                break; 
            case 53:
                _animator.SetTrigger("Close");
                _renreViaManager.ForumThread(false);
                break;
            case 54:
                // The close trigger fires before the network check, so the panel closes whether or
                // not the store page opens.
                _animator.SetTrigger("Close");
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    _popUpManager.FailPopUp(1);
                }
                else
                {
                    Application.OpenURL("market://details?id=com.renrevia.mergestar");
                    // The app quits straight after asking the store to open, leaving the store
                    // page in front.
                    Application.Quit();
                }
                break;
            case 55:
                _renreViaManager.CouponCheck(); 
                break;
            case 56:
                _shopManager.ClickBuyBtn(7);
                break;
            case 57:
                _renreViaManager.ViewRanking();
                break;
            case 58:
                _shopManager.ClickBuyBtn(8);
                break;
            case 59:
                _shopManager.ClickBuyBtn(9);
                break;
            case 60:
                _goblineShop.ClickBuyItemDia();
                break;
            case 61:
                _goblineShop.ClickBuyItemCoin();
                break;
            case 62:
                _stageManager.ClickChapterBtn(6);
                break;
            case 63:
                _shopManager.ClickBuyBtn(10);
                break;
            case 64:
                if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
                {
                    // Only the two failure paths close the panel. When the user is signed in, the
                    // save starts and the panel stays open.
                    _animator.SetTrigger("Close");
                    _popUpManager.FailPopUp(1);
                }
                else if (Social.localUser.authenticated)
                {
                    _renreViaManager.StorageSave();
                }
                else
                {
                    _animator.SetTrigger("Close");
                    _popUpManager.FailPopUp(5);
                }
                break;
            case 65:
                _shopManager.ClickBuyBtn(11);
                break;
            case 66:
                _stageManager.ClickChapterBtn(7);
                break;
            case 67:
                _shopManager.ClickBuyBtn(12);
                break;
            case 68:
                _shopManager.ClickBuyBtn(13);
                break;
            case 69:
                // The main tab is switched first and the character panel is opened after it.
                _gameManager.ClickMainBtn(9);
                _playerState.OpenCharacterPannel(); 
                break;
            case 70:
                // true and false pick the two arrow directions for the same selector.
                _playerState.SelectArrowBtn(true);
                break;
            case 71:
                _playerState.SelectArrowBtn(false);
                break;
            case 72:
                _playerState.SelectWarriorBtn();
                break;
            case 73:
                _gameManager.BuyDefaultWarriorBtn(false);
                break;
            case 74:
                _gameManager.BuyMonkeyBtn();
                break;
        } 
    }
}
