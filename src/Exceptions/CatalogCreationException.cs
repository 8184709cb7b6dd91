using System;
using System.Runtime.Serialization;

namespace torneTec.SystemDesk.Core.Exceptions {
  /// <summary>
  /// Exception that can occur if a catalog can not be created
  /// </summary>
  [System.Serializable]
  public class CatalogCreationException : BaseException {
    /// <summary>
    /// Standard constructor. Initializes the message with an empty value.
    /// </summary>
    public CatalogCreationException() {
    }

    /// <summary>
    /// Constructor with message
    /// </summary>
    /// <param name="message">Message for the exception</param>
    public CatalogCreationException(string message)
      : base(message) {
    }

    /// <summary>
    /// Constructor with message and inner exception
    /// </summary>
    /// <param name="message">Message for the exception</param>
    /// <param name="innerException">The inner exception</param>
    public CatalogCreationException(string message, Exception innerException)
      : base(message, innerException) {
    }

    /// <summary>
    /// Constructor with serialization info and streaming context
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Streaming context</param>
    protected CatalogCreationException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }
  }
}
