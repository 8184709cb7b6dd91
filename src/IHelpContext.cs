namespace torneTec.SystemDesk.Core
{
    /// <summary>
    ///         Represents an object containing information about the desired context of a help file.
    /// </summary>
    public interface IHelpContext
    {
        /// <summary>
        ///         Gets the name of the help file.
        /// </summary>
        string HelpFile { get; }

        /// <summary>
        ///         Gets the main module number.
        /// </summary>
        int MainModuleNumber { get; }

        /// <summary>
        ///         Gets the sub module number.
        /// </summary>
        int SubModuleNumber { get; }

        /// <summary>
        ///         Gets the context identifier.
        /// </summary>
        int ContextId { get; }

        /// <summary>
        ///         Shows the help.
        /// </summary>
        void Show();
    }
}
