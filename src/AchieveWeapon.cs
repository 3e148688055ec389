/*
 * Reports a Google Play Games achievement when a new tier of this book's equipment is reached:
 * _achieveLevel[i] is the tier that unlocks _achieveId[i].
 */
using UnityEngine;

public class AchieveWeapon : MonoBehaviour
{
    public int[] _achieveLevel;
    public string[] _achieveId;

    public void CheckAchieve(int level)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        for (int i = 0; i < _achieveLevel.Length; i++)
        {
            if (_achieveLevel[i].Equals(level))
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(_achieveId[i], 100, null);
            }
        }
    }
}
