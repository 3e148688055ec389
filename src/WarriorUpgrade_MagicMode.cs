/*
 * Reuses the crazy-mode upgrade unchanged as a separate component with its own settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MagicMode : WarriorUpgrade_CrazyMode {
}
