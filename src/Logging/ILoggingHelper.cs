namespace torneTec.SystemDesk.Core.Logging
{
    /// <summary>
    /// Writes the start and stop of a logging monitor; each WriteMonitorStop is expected to follow
    /// a WriteMonitorStart for the same monitor.
    /// </summary>
    internal interface ILoggingHelper
    {
        /// <summary>
        ///     Writes the monitor start.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        void WriteMonitorStart(ILoggingMonitor monitor);

        /// <summary>
        ///     Writes the monitor stop.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        void WriteMonitorStop(ILoggingMonitor monitor);

        /// <summary>
        ///     Gets a value indicating whether this instance is memory logging enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is memory logging enabled; otherwise, <c>false</c>.</value>
        bool IsMemoryLoggingEnabled { get; }
    }
}
