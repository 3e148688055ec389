using System.Collections.Generic;  // Dictionary
using UnityEngine;

#if UNITY_ANDROID


#endif

#if UNITY_IOS && !UNITY_EDITOR
using AOT;
#endif

#if UNITY_WSA && !UNITY_EDITOR
using Windows.UI.Xaml;
#endif


namespace EvdeLia
{
    public delegate void EvdeLiaDelegate(Dictionary<string, object> value);
    public delegate void EvdeLiaScreenshotDelegate(byte[] value);

    #region RankingType
    struct RankingType
    {
        public const string TOTAL = "total";
        public const string SEASON = "season";
        public const string SEASON_COUNTRY = "season_country";
    }
    #endregion

    #region ResultType
    public enum ResultType
    {
        SUCCESS = 100,
        ERROR = 101,
        UPDATE = 102,
        FAILED = 103,
        INTERNET = 104,
        HASH = 105
    }
    #endregion
}
