/*
 * Records Environment.TickCount when a monitor starts and again when it stops, and reports it,
 * with optional memory figures, as extended logging properties. LoggingMonitor.GetInstance calls
 * MonitorStart before WriteMonitorStart, and Dispose calls MonitorStop before WriteMonitorStop, so
 * each write sees the tick value just taken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.SystemDesk.Core.Logging
{
    public class PerformanceLoggingMonitor: LoggingMonitor
    {
        private int tickCount;

        public PerformanceLoggingMonitor() : base( "PerformanceTest" ) { }

        public override IEnumerable<KeyValuePair<string,object>> ExtendedProperties
        {
            get
            {
                // The seven memory entries are added only when the helper enables memory logging;
                // the tick entry is returned in every case, last.
                if( LoggingHelper.IsMemoryLoggingEnabled )
                {
                    var p = Process.GetCurrentProcess();

                    // Passing true makes the runtime try a garbage collection before reading, so
                    // enumerating these properties can be slow.
                    yield return new KeyValuePair<string,object>( "GC.GetTotalMemory", GC.GetTotalMemory( true ) );
                    yield return new KeyValuePair<string,object>( "Process.NonpagedSystemMemorySize64", p.NonpagedSystemMemorySize64 );
                    yield return new KeyValuePair<string,object>( "Process.PagedMemorySize64", p.PagedMemorySize64 );
                    yield return new KeyValuePair<string,object>( "Process.PagedSystemMemorySize64", p.PagedSystemMemorySize64 );
                    yield return new KeyValuePair<string,object>( "Process.PeakPagedMemorySize64", p.PeakPagedMemorySize64 );
                    yield return new KeyValuePair<string, object>("Process.PeakVirtualMemorySize64", p.PeakVirtualMemorySize64);
                    yield return new KeyValuePair<string, object>("Process.PeakWorkingSet64", p.PeakWorkingSet64);
                }
                // This is a raw timestamp, not an elapsed time: the start value until MonitorStop
                // overwrites it with the stop value.
                yield return new KeyValuePair<string, object>( "Environment.TickCount", tickCount );
            }
        }

        protected override void MonitorStart()
        {
            base.MonitorStart();

            tickCount = Environment.TickCount;
        }

        protected override void MonitorStop()
        {
            base.MonitorStop();

            tickCount = Environment.TickCount;
        }
    }
}
