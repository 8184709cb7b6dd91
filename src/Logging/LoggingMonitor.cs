using System.ComponentModel.Composition;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.IO;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageResourceHandler;

namespace torneTec.SystemDesk.Core.Logging
{
    public abstract class LoggingMonitor : ILoggingMonitor, IDisposable
    {
        /// <summary>
        /// Returns a monitor even when no logging helper is current; that monitor has no helper, so
        /// disposing it writes nothing and no start entry is logged.
        /// </summary>
        public static ILoggingMonitor GetInstance<T>(string useCaseID) where T : LoggingMonitor, new()
        {
            ILoggingHelper loggingHelperT = LoggingHelper<T>.GetCurrentLoggingHelper();
            var monitor = new T();
            if (null != loggingHelperT)
            {
                monitor.LoggingHelper = loggingHelperT;
                monitor.UseCaseName = useCaseID;
                monitor.ActivityID = Guid.NewGuid();
                monitor.MonitorStart();
                loggingHelperT.WriteMonitorStart(monitor);
            }
            return monitor;
        }

        /// <summary>
        /// Same as the single-argument overload, but with useLogging false the monitor is left
        /// without a helper and stays silent on start and dispose.
        /// </summary>
        public static ILoggingMonitor GetInstance<T>(string useCaseID, bool useLogging) where T : LoggingMonitor, new()
        {
            ILoggingHelper loggingHelperT = LoggingHelper<T>.GetCurrentLoggingHelper();
            var monitor = new T();
            if (null != loggingHelperT)
            {
                if (useLogging == true)
                {
                    monitor.LoggingHelper = loggingHelperT;
                    monitor.UseCaseName = useCaseID;
                    monitor.ActivityID = Guid.NewGuid();
                    monitor.MonitorStart();
                    loggingHelperT.WriteMonitorStart(monitor);
                }
            }
            return monitor;
        }

        private readonly string category;
        private readonly string initDateTime;

        /// <summary>
        /// Initializes a new instance of the LoggingMonitor <see cref="T:LoggingMonitor"/> class.
        /// </summary>
        protected LoggingMonitor(string category)
        {
            // The timestamp is taken once at construction, so every listener created from this
            // instance names the same log file; the format carries no characters invalid in file
            // names.
            this.initDateTime = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            this.category = category;
        }

        internal ILoggingHelper LoggingHelper { get; private set; }

        #region ILoggingMonitor Members

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get { return category; }
        }

        /// <summary>
        /// Set only when a helper is present; otherwise it stays Guid.Empty.
        /// </summary>
        public Guid ActivityID { get; private set; }

        public string UseCaseName { get; private set; }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Ensures that the Exit event is written to the log when the instance is beeing disposed.
        /// </summary>
        public void Dispose()
        {
            // The helper is set only by GetInstance when logging is active, so this check ties the
            // stop entry to a matching start entry.
            if( null != this.LoggingHelper )
            {
                // MonitorStop runs before the stop entry is written so that overrides can refresh
                // values read by ExtendedProperties.
                this.MonitorStop();

                LoggingHelper.WriteMonitorStop( this );
            }
        }

        #endregion

        #region Methods to override

        protected virtual void MonitorStart()
        {
        }

        /// <summary>
        /// Concrete LoggingMonitor classes can override this method to update internal parameters
        /// e.g. memory meassurement.
        /// </summary>
        protected virtual void MonitorStop()
        {
        }

        /// <summary>
        /// Overwrites this method to return an collection of additional key-value pair with custom logging informations.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, object>> ExtendedProperties
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Returns the default trace listener with the file name "SDLog_&lt;category&gt;_&lt;date+time&gt;_&lt;build number&gt;.log".
        /// </summary>
        public virtual IEnumerable<TraceListener> Listener
        {
            // The iterator body runs on each enumeration, so each enumeration creates a new
            // listener on the same file.
            get
            {
                // Example: category "PerformanceTest" at 2010-03-04 09:05:07 with revision 123
                // gives "SDLog_PerformanceTest_2010-03-04_09-05-07_123.log" in the temp folder.
                int buildNumber = EnvironmentManager.ApplicationVersions.Revision;
                string logFileName = @"SDLog_" + Category + "_" + initDateTime + "_" + buildNumber + ".log";
                var myListener = new Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.XmlTraceListener(Path.Combine(Path.GetTempPath(), logFileName));
                // AutoFlush is set only when the writer is a StreamWriter, so entries reach the
                // file without waiting for the listener to be closed.
                StreamWriter writer = myListener.Writer as StreamWriter;
                if (writer != null)
                {
                    writer.AutoFlush = true;
                }
                yield return myListener;
            }
        }
        #endregion
    }
}
