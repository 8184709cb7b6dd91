namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Selects the button set of a message dialog.
    /// </summary>
    public enum DialogFormat
    {
        /// <summary>
        ///     Close button only
        /// </summary>
        Close,

        /// <summary>
        ///     OK button only
        /// </summary>
        OK,

        /// <summary>
        ///     OK and cancel button
        /// </summary>
        OkCancel,

        /// <summary>
        ///     Retry / cancel buttons
        /// </summary>
        RetryCancel,

        /// <summary>
        ///     Retry / Ignore / Abort buttons
        /// </summary>
        RetryIgnoreAbort,

        /// <summary>
        ///     Yes / no buttons
        /// </summary>
        YesNo,

        /// <summary>
        ///     Yes / no / cancel buttons
        /// </summary>
        YesNoCancel,

        /// <summary>
        ///     Log file button
        /// </summary>
        LogFile,

        /// <summary>
        ///     Log view button
        /// </summary>
        LogView,
    }
}
