using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace torneTec.SystemDesk.Core.Exceptions
{
    /// <summary>
    /// Represents an error that occurs when an <see cref="ErrorMessage"/> is found in
    /// the log messages.
    /// </summary>
    /// <remarks>Use this class if you have found <see cref="ErrorMessage"/>s in the
    /// log messages you want to note down and consider as fatal. This
    /// will enforce a (proposed) stop of the current operation.</remarks>
    [Serializable]
    public class ErrorMessageFoundException : BaseException
    {
        /// <summary>Initializes a new instance of this class.</summary>
        public ErrorMessageFoundException() : base() { }

        /// <summary>Initializes a new instance of this class with a specified
        /// error message.</summary>
        /// <param name="message">A <see cref="string"/> containing the message
        /// that describes the error.</param>
        public ErrorMessageFoundException(string message) : base(message) { }

        /// <summary>Initializes a new instance of this class with a specified
        /// error message and a reference to the inner exception that is the
        /// cause of this exception.</summary>
        /// <param name="message">A <see cref="string"/> containing the message
        /// that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the
        /// current exception, or a null reference (Nothing in Visual Basic) if
        /// no inner exception is specified.</param>
        public ErrorMessageFoundException(string message,
            Exception innerException) : base(message, innerException) { }

        /// <inheritdoc/>
        protected ErrorMessageFoundException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
