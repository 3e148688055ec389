/*
 * Stand-in for the UniAndroidPermission plugin, acting as the device: nothing is granted until
 * RequestPermission, whose answer arrives on a later frame; a grant is kept in Permissions.txt of
 * the data folder, as a device keeps it across runs. Tests set UserDenies to have requests refused.
 */
using System;
using System.IO;
using UnityEngine;

public enum AndroidPermission { READ_EXTERNAL_STORAGE }

public static class UniAndroidPermission
{
    /// <summary>Setting: the user refuses every request (onDeny, no grant).</summary>
    public static bool UserDenies;

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "Permissions.txt"); } }

    public static bool IsPermitted(AndroidPermission permission)
    {
        return File.Exists(FilePath) && Array.IndexOf(File.ReadAllLines(FilePath), permission.ToString()) >= 0;
    }

    public static void RequestPermission(AndroidPermission permission, Action onAllow, Action onDeny, Action onDenyAndNeverAskAgain)
    {
        bool deny = UserDenies;
        Engine.Post(() =>
        {
            if (deny)
            {
                if (onDeny != null) onDeny();
                return;
            }
            if (!IsPermitted(permission))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.AppendAllLines(FilePath, new[] { permission.ToString() });
            }
            if (onAllow != null) onAllow();
        });
    }
}
