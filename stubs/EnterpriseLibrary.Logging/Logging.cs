// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging, which NuGet does not serve here: a
// log writer that routes each entry to the trace sources of its categories, and an XML trace
// listener on top of the framework's XmlWriterTraceListener.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private static readonly LogWriter writer = new LogWriter();

        public static LogWriter Writer
        {
            get { return writer; }
        }

        public static void Write(LogEntry entry)
        {
            writer.Write(entry);
        }
    }

    public class LogWriter
    {
        private readonly Dictionary<string, LogSource> traceSources = new Dictionary<string, LogSource>();

        public IDictionary<string, LogSource> TraceSources
        {
            get { return traceSources; }
        }

        /// <summary>Hands the entry to the source of each of its categories.</summary>
        public void Write(LogEntry entry)
        {
            // This stub sends the entry only to sources named like one of its categories and
            // applies no log filters; Enterprise Library's writer also runs its configured filters
            // and hands entries of unmatched categories to its unprocessed-category special
            // source.
            foreach (string category in entry.Categories)
            {
                LogSource source;
                if (traceSources.TryGetValue(category, out source))
                {
                    source.TraceData(entry.Severity, 0, entry);
                }
            }
        }
    }

    public class LogSource
    {
        private readonly List<TraceListener> listeners = new List<TraceListener>();

        public LogSource(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool AutoFlush { get; set; }

        public IList<TraceListener> Listeners
        {
            get { return listeners; }
        }

        public void TraceData(TraceEventType eventType, int id, LogEntry entry)
        {
            // This stub checks no source level and locks every listener, where Enterprise
            // Library's LogSource skips events below its Level and locks only listeners that are
            // not thread safe.
            TraceEventCache eventCache = new TraceEventCache();
            foreach (TraceListener listener in listeners)
            {
                lock (listener)
                {
                    listener.TraceData(eventCache, Name, eventType, id, entry);
                    if (AutoFlush)
                    {
                        listener.Flush();
                    }
                }
            }
        }
    }

    public class LogEntry
    {
        public LogEntry()
        {
            Categories = new List<string>();
            ExtendedProperties = new Dictionary<string, object>();
        }

        public ICollection<string> Categories { get; private set; }
        public Guid ActivityId { get; set; }
        public Guid? RelatedActivityId { get; set; }
        public string Message { get; set; }
        public TraceEventType Severity { get; set; }
        public IDictionary<string, object> ExtendedProperties { get; private set; }

        /// <summary>The entry as an XML element, the payload of the XML trace listener.</summary>
        internal XPathNavigator ToXml()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("LogEntry");
            document.AppendChild(root);
            Add(root, "Message", Message);
            Add(root, "Categories", string.Join(",", Categories));
            Add(root, "ActivityId", ActivityId.ToString("B"));
            Add(root, "RelatedActivityId", RelatedActivityId.HasValue ? RelatedActivityId.Value.ToString("B") : string.Empty);
            XmlElement properties = document.CreateElement("ExtendedProperties");
            root.AppendChild(properties);
            foreach (KeyValuePair<string, object> property in ExtendedProperties)
            {
                XmlElement element = Add(properties, "Property", Convert.ToString(property.Value));
                element.SetAttribute("Key", property.Key);
            }
            return document.CreateNavigator();
        }

        private static XmlElement Add(XmlElement parent, string name, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = value ?? string.Empty;
            parent.AppendChild(element);
            return element;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    /// <summary>Writes log entries as E2E trace events, the entry itself as XML data.</summary>
    public class XmlTraceListener : XmlWriterTraceListener
    {
        public XmlTraceListener(string filename)
            : base(filename)
        {
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            LogEntry entry = data as LogEntry;
            if (entry == null)
            {
                base.TraceData(eventCache, source, eventType, id, data);
                return;
            }
            Guid previousActivity = Trace.CorrelationManager.ActivityId;
            Trace.CorrelationManager.ActivityId = entry.ActivityId;
            try
            {
                base.TraceData(eventCache, source, eventType, id, entry.ToXml());
            }
            finally
            {
                Trace.CorrelationManager.ActivityId = previousActivity;
            }
        }
    }
}
