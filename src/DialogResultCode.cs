namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// The button a user chose in a message dialog.
    /// </summary>
    public enum DialogResultCode
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        Close,
    }
}
