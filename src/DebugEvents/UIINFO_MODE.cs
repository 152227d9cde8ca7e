namespace DebugEvents
{
    /// <summary>
    /// What happened to a dialog, as the debug panel's dialog log shows it.
    /// </summary>
    public enum UIINFO_MODE
    {
        pushDlg,
        popDlg
    }
}
