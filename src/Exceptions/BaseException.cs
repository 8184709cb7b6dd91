using System;
using System.Runtime.Serialization;

namespace torneTec.SystemDesk.Core.Exceptions {
  /// <summary>
  /// A basic implementation of an exception, which can be used as basic class for general exceptions
  /// </summary>
  [Serializable]
  public class BaseException : ApplicationException {
    /// <summary>
    /// Standard constructor. Initializes the message with an empty value.
    /// </summary>
    public BaseException() {
    }

    /// <summary>
    /// Constructor with message
    /// </summary>
    /// <param name="message">Message for the exception</param>
    public BaseException(string message)
      : base(message) {
    }

    /// <summary>
    /// Constructor with serialization info and streaming context
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Streaming context</param>
    protected BaseException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }

    /// <summary>
    /// Constructor with message and inner exception
    /// </summary>
    /// <param name="message">Message for the exception</param>
    /// <param name="innerException">The inner exception</param>
    public BaseException(string message, Exception innerException)
      : base(message, innerException) {
    }
  }
}
