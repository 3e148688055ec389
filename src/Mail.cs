/*
 * One row of the mailbox. Init fills it from the server's postbox entry; using it hands the uid to
 * RenreViaManager, which grants the item and removes the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Mail : MonoBehaviour
{
    public Text _countText;
    public Text _timeText;
    public Text _messageText;

    private RenreViaManager _renreViaManager;
    private string _uid;

    public void Init(RenreViaManager renreViaManager, string uid, double count, float expireSec, string message)
    {
        _renreViaManager = renreViaManager;
        _uid = uid;
        _countText.text = "X " + count;
        _messageText.text = message;

        TimeSpan t = TimeSpan.FromSeconds(expireSec);
        if (t.Days > 0)
        {
            _timeText.text = t.Days + "d";
        }
        else if (t.Hours > 0)
        {
            _timeText.text = t.Hours + "h";
        }
        else
        {
            _timeText.text = t.Minutes + "m";
        }
    }

    public void ClickUse()
    {
        _renreViaManager.PostboxItemUse(_uid, gameObject);
    }
}
