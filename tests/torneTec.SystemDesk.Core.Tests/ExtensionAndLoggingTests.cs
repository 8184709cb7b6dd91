/*
 * Exercises ExtensionLoader, which builds MEF catalogs from glob patterns resolved under
 * <root>/Bin. It returns lazy exports or eager values, or fills a host's imports. It also
 * exercises PerformanceLoggingMonitor, which writes Start and Stop entries into XML log files in
 * the temp folder. The greeters are the exports, found through copies of this test assembly that
 * the static constructor places under Bin. GreeterHost and NeedyHost are import targets, the
 * latter for an import nothing exports. Logging tests run monitors on a new thread, then read the
 * matching log files written since one second before.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Exceptions;
using torneTec.SystemDesk.Core.Logging;
using Xunit;

public interface IGreeter
{
    string Greet();
}

/// <summary>
/// Metadata view: MEF fills Language from each greeter's "Language" export metadata.
/// </summary>
public interface IGreeterMetadata
{
    string Language { get; }
}

[Export(typeof(IGreeter))]
[ExportMetadata("Language", "en")]
public class EnglishGreeter : IGreeter
{
    public string Greet()
    {
        return "hello";
    }
}

[Export(typeof(IGreeter))]
[ExportMetadata("Language", "de")]
public class GermanGreeter : IGreeter
{
    public string Greet()
    {
        return "hallo";
    }
}

/// <summary>
/// Nothing here exports this interface, so importing it cannot be satisfied.
/// </summary>
public interface IMissingService
{
}

public class GreeterHost
{
    [ImportMany]
    public IEnumerable<Lazy<IGreeter, IGreeterMetadata>> Greeters { get; set; }
}

public class NeedyHost
{
    /// <summary>
    /// A required single import with no matching export, used to provoke the composition error.
    /// </summary>
    [Import]
    public IMissingService Service { get; set; }
}

public class ExtensionLoaderTests
{
    /// <summary>Plug-in folders under &lt;root&gt;\Bin (one nested) holding a copy of the assembly with the exports.</summary>
    static ExtensionLoaderTests()
    {
        string bin = Path.Combine(EnvironmentManager.ApplicationRoot, "Bin");
        string plugins = Path.Combine(bin, "Plugins");
        Directory.CreateDirectory(plugins);
        // Copies overwrite (third argument true), so repeated runs do not fail on existing files.
        File.Copy(typeof(EnglishGreeter).Assembly.Location, Path.Combine(plugins, "Greeters.dll"), true);
        Directory.CreateDirectory(Path.Combine(plugins, "Nested"));
        File.Copy(typeof(EnglishGreeter).Assembly.Location, Path.Combine(plugins, "Nested", "NestedGreeters.dll"), true);
        File.Copy(typeof(EnglishGreeter).Assembly.Location, Path.Combine(bin, "TopGreeters.dll"), true);
    }

    private static string Languages<T>(IEnumerable<Lazy<T, IGreeterMetadata>> extensions)
    {
        return string.Join(",", extensions.Select(e => e.Metadata.Language).OrderBy(l => l));
    }

    [Fact]
    public void ExportsAndMetadataAreFoundByTheGlobRules()
    {
        // A folder pattern scans only its own files: "Plugins" yields de,en once rather than
        // twice, so Nested counts only when named.
        Assert.Equal("de,en", Languages(ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("Plugins/*.dll")));
        Assert.Equal("de,en", Languages(ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("Plugins")));
        Assert.Equal("de,en", Languages(ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("Plugins/Nested")));
        Assert.Equal("de,en", Languages(ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("TopGreeters.dll")));
        // Bare names and globs resolve against Bin, where TopGreeters.dll sits. A glob with no
        // match gives an empty result rather than an error.
        Assert.Equal("de,en", Languages(ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("Top*")));
        Assert.Empty(ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("Plugins/Other*"));
        // Two patterns add up: two exports each, four in total.
        Assert.Equal(4, ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>(new List<string> { "Plugins", "Top*" }).Count());
        Assert.Equal(new[] { "hallo", "hello" }, ExtensionLoader.LoadExtensions<IGreeter>("Plugins/").Select(e => e.Value.Greet()).OrderBy(g => g));
        // A null pattern list with an explicit assembly loads from that assembly alone; with
        // neither, nothing is found.
        Assert.Equal(2, ExtensionLoader.LoadExtensions<IGreeter>((List<string>)null, typeof(EnglishGreeter).Assembly).Count());
        Assert.Empty(ExtensionLoader.LoadExtensions<IGreeter>((List<string>)null));
    }

    [Fact]
    public void PartsAreSatisfiedOnceAndValuesAreFreshInstances()
    {
        GreeterHost host = new GreeterHost();
        // This overload fills the host's ImportMany property instead of returning the exports.
        ExtensionLoader.LoadExtensions(host, "Plugins");
        Assert.Equal("de,en", Languages(host.Greeters));
        GreeterHost fromAssembly = new GreeterHost();
        ExtensionLoader.LoadExtensions(fromAssembly, (List<string>)null, typeof(EnglishGreeter).Assembly);
        Assert.Equal("de,en", Languages(fromAssembly.Greeters));

        Lazy<IGreeter, IGreeterMetadata> lazy = ExtensionLoader.LoadExtensions<IGreeter, IGreeterMetadata>("Plugins").First();
        // Each pair holds a created greeter as Key and its metadata as Value.
        List<KeyValuePair<IGreeter, IGreeterMetadata>> values = ExtensionLoader.LoadExtensionValues<IGreeter, IGreeterMetadata>("Plugins").ToList();
        Assert.Equal(new[] { "de", "en" }, values.Select(v => v.Value.Language).OrderBy(l => l));
        Assert.All(values, v => Assert.Equal(v.Value.Language == "de" ? "hallo" : "hello", v.Key.Greet()));
        // A null entry in the pattern list is skipped, leaving the two Plugins exports.
        Assert.Equal(2, ExtensionLoader.LoadExtensionValues<IGreeter, IGreeterMetadata>(new List<string> { null, "Plugins" }).Count());
        // Every load creates its own instances, so no value is the object a separate lazy load
        // produced.
        Assert.DoesNotContain(values, v => ReferenceEquals(v.Key, lazy.Value));
    }

    [Fact]
    public void FailuresAreWrapped()
    {
        // A missing folder surfaces as CatalogCreationException wrapping
        // DirectoryNotFoundException.
        CatalogCreationException missing = Assert.Throws<CatalogCreationException>(() => ExtensionLoader.LoadExtensions<IGreeter>("Missing/*.dll"));
        Assert.Equal("Could not create catalog.", missing.Message);
        Assert.IsType<DirectoryNotFoundException>(missing.InnerException);
        // An unsatisfiable import surfaces as CompositionImportException wrapping MEF's
        // CompositionException.
        CompositionImportException failed = Assert.Throws<CompositionImportException>(() => ExtensionLoader.LoadExtensions(new NeedyHost(), "Plugins"));
        Assert.Equal("Composition container encountered an error while trying to resolve types.", failed.Message);
        Assert.IsAssignableFrom<CompositionException>(failed.InnerException);
    }
}

public class PerformanceLoggingTests
{
    /// <summary>
    /// The file is opened with FileShare.ReadWrite because the logger may still hold it open for
    /// writing.
    /// </summary>
    private static string ReadShared(string path)
    {
        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        using (StreamReader reader = new StreamReader(stream))
        {
            return reader.ReadToEnd();
        }
    }

    [Fact]
    public void NestedMonitorsWriteStartAndStopEntriesToTheXmlLog()
    {
        string log = null;
        Guid outerId = Guid.Empty, innerId = Guid.Empty;
        Thread thread = new Thread(() =>
        {
            // One second is subtracted so a file written at the very start of this run still
            // passes the time filter.
            DateTime before = DateTime.Now.AddSeconds(-1);
            using (ILoggingMonitor outer = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("outer case"))
            {
                outerId = outer.ActivityID;
                Assert.Equal("PerformanceTest", outer.Category);
                // The inner monitor opens while outer is active, so it nests under outer.
                using (ILoggingMonitor inner = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("inner case", true))
                {
                    innerId = inner.ActivityID;
                }
            }
            // The newest PerformanceTest log written since before is the one this thread produced.
            log = new DirectoryInfo(Path.GetTempPath()).GetFiles("SDLog_PerformanceTest_*_135.log")
                .Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last().FullName;
        });
        thread.Start();
        thread.Join();
        string text = ReadShared(log);
        Func<Guid, string> id = guid => guid.ToString("B");
        // The expected order is: outer Start with an empty related ID and a TickCount entry, inner
        // Start related to outer, inner Stop related to outer, then outer Stop. The (?s) flag lets
        // .* cross lines.
        Assert.Matches("(?s)" + Regex.Escape("<SubType Name=\"Start\">") + ".*" + Regex.Escape(id(outerId)) + ".*<Message>outer case</Message>.*"
            + "<RelatedActivityId>" + Regex.Escape(id(Guid.Empty)) + ".*Environment.TickCount.*"
            + Regex.Escape(id(innerId)) + ".*<Message>inner case</Message>.*<RelatedActivityId>" + Regex.Escape(id(outerId)) + ".*"
            + Regex.Escape("<SubType Name=\"Stop\">") + ".*<Message>inner case</Message>.*<RelatedActivityId>" + Regex.Escape(id(outerId)) + ".*"
            + Regex.Escape("<SubType Name=\"Stop\">") + ".*<Message>outer case</Message>", text);
        // Memory figures are logged as well.
        Assert.Contains("Key=\"GC.GetTotalMemory\"", text);
        Assert.Contains("Key=\"Process.PeakWorkingSet64\"", text);
    }

    [Fact]
    public void ThreadsLoggingTheSameCategoryWriteEachEntryOnce()
    {
        DateTime before = DateTime.Now.AddSeconds(-1);
        Guid id = Guid.Empty;
        // Two threads log the same category in turn; id keeps the second run's activity.
        for (int run = 0; run < 2; run++)
        {
            Thread thread = new Thread(() =>
            {
                using (ILoggingMonitor monitor = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("run"))
                {
                    id = monitor.ActivityID;
                }
            });
            thread.Start();
            thread.Join();
        }
        // All recent matching logs are concatenated, so an entry written to more than one file
        // would be counted twice.
        string text = string.Concat(new DirectoryInfo(Path.GetTempPath()).GetFiles("*SDLog_PerformanceTest_*_135.log")
            .Where(f => f.LastWriteTime >= before).Select(f => ReadShared(f.FullName)));
        // Exactly two occurrences are expected: the Start and Stop entries of the last run.
        Assert.Equal(2, Regex.Matches(text, Regex.Escape("<ActivityId>" + id.ToString("B"))).Count);
    }

    [Fact]
    public void MonitorsWithoutLoggingStaySilentAndStopsOutOfOrderThrow()
    {
        Exception outOfOrder = null;
        // Seeded with a new GUID, so the assertion proves ActivityID was read and is empty.
        Guid silentId = Guid.NewGuid();
        Thread thread = new Thread(() =>
        {
            // Passing false turns logging off, and such a monitor reports an empty activity ID.
            using (ILoggingMonitor silent = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("silent", false))
            {
                silentId = silent.ActivityID;
            }
            ILoggingMonitor outer = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("outer");
            LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("inner");
            // Disposing outer while inner is still on the stack throws ArgumentException instead
            // of unwinding both.
            outOfOrder = Record.Exception(() => outer.Dispose());
        });
        thread.Start();
        thread.Join();
        Assert.Equal(Guid.Empty, silentId);
        Assert.IsType<ArgumentException>(outOfOrder);
        Assert.StartsWith("monitor does not match the last monitor on the stack", outOfOrder.Message);
    }
}
