/*
 * Writes start and stop log entries for nested monitors through the Enterprise Library logger,
 * switched on or off by application settings. Callers get a helper from GetCurrentLoggingHelper,
 * which returns null unless the "UseLogging" setting is "true", and otherwise returns the thread's
 * instance. Each helper keeps a stack of open monitors, so WriteMonitorStart and WriteMonitorStop
 * must be called in nested order. Each entry carries the activity ID of the enclosing monitor as
 * its related activity, or Guid.Empty at the outermost level.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace torneTec.SystemDesk.Core.Logging {
  /// <summary>
  /// This class takes care of logging to the enterprise library as well as to the ILoggingMonitor object.
  /// </summary>
  public class LoggingHelper<T> : ILoggingHelper where T : class, ILoggingMonitor {
    /// <summary>
    /// Maps a category to its log source; filled by GetLogSource.
    /// </summary>
    private readonly Dictionary<string, LogSource> logSources = new Dictionary<string, LogSource>();

    /// <summary>
    /// Open monitors, with the innermost one on top.
    /// </summary>
    private readonly Stack<ILoggingMonitor> monitors = new Stack<ILoggingMonitor>();
    /// <summary>
    /// Static fields of a generic class exist once per T, so each closed type reads the settings
    /// itself; null means not read yet.
    /// </summary>
    private static bool? useLogging = null;
    private static bool? useMemoryLogging = null;

    private readonly bool isMemoryLoggingEnabled;

    private static bool UseLogging() {
      if (LoggingHelper<T>.useLogging == null) {
        // A missing setting, or any value other than "true" in any letter case, gives false; the
        // result is read once and kept.
        LoggingHelper<T>.useLogging = "true".Equals(ConfigurationManager.AppSettings["UseLogging"], StringComparison.InvariantCultureIgnoreCase);
      }
      return (bool)LoggingHelper<T>.useLogging;
    }

    private static bool UseMemoryLogging() {
      if (LoggingHelper<T>.useMemoryLogging == null) {
        LoggingHelper<T>.useMemoryLogging = "true".Equals(ConfigurationManager.AppSettings["UseMemoryLogging"], StringComparison.InvariantCultureIgnoreCase);
      }
      return (bool)LoggingHelper<T>.useMemoryLogging;
    }

    bool ILoggingHelper.IsMemoryLoggingEnabled {
      get { return isMemoryLoggingEnabled; }
    }

    /// <summary>
    /// Private, so instances come only from GetCurrentLoggingHelper.
    /// </summary>
    private LoggingHelper(bool memoryLogging) {
      this.isMemoryLoggingEnabled = memoryLogging;
    }

    internal static LoggingHelper<T> GetCurrentLoggingHelper() {
      if (!LoggingHelper<T>.UseLogging()) {
        return null;
      }
      // The memory logging flag is passed in when the helper is created and stays fixed for that
      // helper.
      return ThreadingHelper<LoggingHelper<T>>.GetThreadSpecificObject(() =>
        new LoggingHelper<T>(LoggingHelper<T>.UseMemoryLogging()));
    }

    /// <summary>
    /// Sources are cached per helper, so per thread. The monitor's listeners are attached only when
    /// the category's source is first created, and later monitors of the same category add none.
    /// </summary>
    private LogSource GetLogSource(string category, ILoggingMonitor monitor) {
      LogSource current;
      if (!this.logSources.TryGetValue(category, out current)) {
        // A source already registered globally, by this or another thread, is reused as it is.
        lock (Logger.Writer.TraceSources) {
          if (!Logger.Writer.TraceSources.TryGetValue(category, out current)) {
            current = new LogSource("SystemDeskLogSource");
            Logger.Writer.TraceSources.Add(category, current);
            current.AutoFlush = true;
            foreach (TraceListener listener in monitor.Listener) {
              current.Listeners.Add(listener);
            }
          }
        }
        this.logSources.Add(category, current);
      }
      return current;
    }

    private void WriteLogEntry(ILoggingMonitor monitor, TraceEventType severity, Guid relatedActivityID) {
      LogSource logSource = this.GetLogSource(monitor.Category, monitor);
      if (logSource != null) {
        LogEntry entry = new LogEntry();
        entry.Categories.Add(monitor.Category);

        entry.ActivityId = monitor.ActivityID;
        entry.Message = monitor.UseCaseName;
        entry.Severity = severity;
        entry.RelatedActivityId = relatedActivityID;

        foreach (KeyValuePair<string, object> extProp in monitor.ExtendedProperties) {
          entry.ExtendedProperties.Add(extProp);
        }
        Logger.Write(entry);
      }
    }

    void ILoggingHelper.WriteMonitorStart(ILoggingMonitor monitor) {
      Guid relatedActivityID = Guid.Empty;
      // Starting B while A is open logs B's start with A's ActivityID; starting A on an empty
      // stack uses Guid.Empty.
      if (monitors.Count > 0) {
        ILoggingMonitor top = monitors.Peek();
        relatedActivityID = top.ActivityID;
      }

      monitors.Push(monitor);
      this.WriteLogEntry(monitor, TraceEventType.Start, relatedActivityID);
    }

    void ILoggingHelper.WriteMonitorStop(ILoggingMonitor monitor) {
      // The pop comes before the check, so a mismatched monitor is still removed and no stop entry
      // is written; on an empty stack Pop throws InvalidOperationException.
      ILoggingMonitor top = monitors.Pop();
      if (top != monitor) {
        throw new ArgumentException("monitor does not match the last monitor on the stack", "monitor");
      }
      Guid relatedActivityID = Guid.Empty;
      // Stopping B while A is still below it logs A's ActivityID again as the related activity.
      if (monitors.Count > 0) {
        ILoggingMonitor newTop = monitors.Peek();
        relatedActivityID = newTop.ActivityID;
      }

      this.WriteLogEntry(monitor, TraceEventType.Stop, relatedActivityID);
    }
  }
}
