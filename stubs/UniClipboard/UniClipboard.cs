/*
 * Stand-in for the UniClipboard plugin: one clipboard for the whole process.
 */
public static class UniClipboard
{
    static string _text = "";

    public static void SetText(string text) { _text = text; }

    public static string GetText() { return _text; }

    public static void Reset() { _text = ""; }
}
