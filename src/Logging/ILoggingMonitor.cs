using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.SystemDesk.Core.Logging
{
    /// <summary>
    ///     A logging monitor to detect time consumption of use cases or single methods.
    /// </summary>
    public interface ILoggingMonitor : IDisposable
    {
        /// <summary>
        ///     Gets the logging monitor category.
        /// </summary>
        /// <value>The logging category.</value>
        string Category { get; }

        /// <summary>
        ///     Gets the logging monitor activity ID.
        /// </summary>
        /// <value>The logging activity ID.</value>
        Guid ActivityID { get; }

        /// <summary>
        ///     Gets the logging monitor use case name.
        /// </summary>
        /// <value>The logging use case.</value>
        string UseCaseName { get; }

        /// <summary>
        ///     Gets the logging monitor additional key/value properties.
        /// </summary>
        /// <value>The logging additional key/value properties.</value>
        IEnumerable<KeyValuePair<string, object>> ExtendedProperties { get; }

        /// <summary>
        ///     Gets the listener for writing the logging monitor
        /// </summary>
        /// <value>The trace listener.</value>
        IEnumerable<TraceListener> Listener { get; }
    }
}
