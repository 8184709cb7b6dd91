using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace torneTec.SystemDesk.Core.Exceptions
{
    /// <summary>
    /// Represents an error that occurs when a project root directory is not found.
    /// </summary>
    /// <remarks>This exception is thrown by the setter of the
    /// <see cref="EnvironmentManager.ProjectRoot"/> property.</remarks>
    [Serializable]
    public class ProjectRootNotFoundException : BaseException
    {
        /// <summary>Initializes a new instance of this class.</summary>
        public ProjectRootNotFoundException() : base() { }

        /// <summary>Initializes a new instance of this class with a specified
        /// error message.</summary>
        /// <param name="message">A <see cref="string"/> containing the message
        /// that describes the error.</param>
        public ProjectRootNotFoundException(string message) : base(message) { }

        /// <summary>Initializes a new instance of this class with a specified
        /// error message and a reference to the inner exception that is the
        /// cause of this exception.</summary>
        /// <param name="message">A <see cref="string"/> containing the message
        /// that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the
        /// current exception, or a null reference (Nothing in Visual Basic) if
        /// no inner exception is specified.</param>
        public ProjectRootNotFoundException(string message,
            Exception innerException) : base(message, innerException) { }

        /// <inheritdoc/>
        protected ProjectRootNotFoundException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
