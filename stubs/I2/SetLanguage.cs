/*
 * Stand-in for I2 Localization's SetLanguage component and LocalizationManager: ApplyLanguage makes
 * the component's language the current one.
 */
using UnityEngine;

namespace I2.Loc
{
    public class SetLanguage : MonoBehaviour
    {
        public string language;

        public void ApplyLanguage() { LocalizationManager.CurrentLanguage = language; }
    }

    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; }

        public static void Reset() { CurrentLanguage = null; }
    }
}
