using System.Collections;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    ///     Interface to enumerate messages and display a message dialog with OK and Details button
    /// </summary>
    public interface IMessageHelper : IEnumerable
    {
        /// <summary>
        ///     Getter for the message
        /// </summary>
        torneTec.Common.MessageHandler.IMessage Message { get; }

        /// <summary>
        ///     Getter for the message helper of the parent message
        /// </summary>
        IMessageHelper Parent { get; }

        /// <summary>
        ///     Returns the message header
        /// </summary>
        string MessageIdentifier { get; }

        /// <summary>
        ///     Returns the general detail message text
        /// </summary>
        string MessageText { get; }

        /// <summary>
        ///     Number of child messages
        /// </summary>
        int NumberOfChildren { get; }

        /// <summary>
        ///     True, if any warning message
        /// </summary>
        bool AnyWarning { get; }

        /// <summary>
        ///     True, if any error message
        /// </summary>
        bool AnyError { get; }

        /// <summary>
        ///     Throws a MessageWarningException if the message is not null
        /// </summary>
        void ThrowIfWarning();

        /// <summary>
        ///     Throws a MessageWarningException with given text if the message is not null
        /// </summary>
        void ThrowIfWarning(string text);

        /// <summary>
        ///     Throws a MessageErrorException if the message is not null
        /// </summary>
        void ThrowIfError();

        /// <summary>
        ///     Throws a MessageErrorException with given text if the message is not null
        /// </summary>
        void ThrowIfError(string text);

        /// <summary>
        ///     Defines the severity which should be enumerated. Default is Error.
        /// </summary>
        Severity SeverityFilter { get; set; }

        /// <summary>
        ///     Returns an enumerator over the messages.
        /// </summary>
        new IEnumerator GetEnumerator();

        /// <summary>
        ///     Returns the section and indexes of the sections.
        /// </summary>
        /// <param name="message">The message.</param>
        string GetMessageIdentifier(torneTec.Common.MessageHandler.IMessage message);
    }
}
