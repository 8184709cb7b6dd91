/*
 * Checks how EnvironmentManager derives the application name, GUID and version strings from the
 * installation XML under the application root, along with root-based paths, the Python path, the
 * project root and registry lookups. Reads that must see an altered file, variable or working
 * directory run through Gui.InNewDomain. Each helper stores its answer as a string under "result"
 * in the current domain's data, and the test compares that string. Reads that may raise message
 * boxes go through Gui.WhileModal, whose returned texts are joined after " | ". Every test that
 * changes the file, an environment variable or the current directory restores it in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Exceptions;
using torneTec.SystemDesk.Core.MessageHelper;
using Xunit;

public class EnvironmentTests
{
    /// <summary>
    /// The installation data file that the version test reads and the broken-data theory
    /// overwrites.
    /// </summary>
    private static readonly string InstallationFile = Path.Combine(EnvironmentManager.ApplicationRoot, "InstallationSet", "Info", "InstallationSetInstance.xml");

    [Fact]
    public void InstallationDataGivesNameGuidAndVersions()
    {
        Assert.Equal("DeskSample", EnvironmentManager.ApplicationName);
        Assert.Equal("{6F1C2A50-3B7D-4E8A-9C41-2D5E7F803A19}", EnvironmentManager.InstallationSetInstanceGUID);
        Assert.Equal("Version 5.2", EnvironmentManager.ApplicationVersion);
        Assert.Equal("5.2", EnvironmentManager.ApplicationVersionNumber);
        Assert.Equal("5.2.3.135", EnvironmentManager.ApplicationBuildVersion);
        Assert.Equal(new Version(5, 2, 3, 135), EnvironmentManager.ApplicationVersions);
        Assert.Equal("5.2p3", EnvironmentManager.SplashScreenVersion);
        Assert.Equal("5.2p3, HF1234", EnvironmentManager.AboutBoxVersion);
        // The manager may return backslashes, so its path is normalized before comparison.
        Assert.Equal(InstallationFile, EnvironmentManager.InstallationSetInstanceFilePath.Replace('\\', '/'));
    }

    private static void ReadWithBoxes()
    {
        // The values are read inside the action so that any boxes raised while reading are
        // collected and closed. They are parked under "values" for joining afterwards, and a null
        // GUID is written as "null" to tell it apart from an empty one.
        List<string> boxes = Gui.WhileModal(() => AppDomain.CurrentDomain.SetData("values", new[]
        {
            EnvironmentManager.ApplicationName, EnvironmentManager.SplashScreenVersion, EnvironmentManager.AboutBoxVersion,
            EnvironmentManager.ApplicationBuildVersion,
            EnvironmentManager.InstallationSetInstanceGUID ?? "null",
        }), box => box.Close());
        // The result is the five values joined by semicolons, then " | ", then the collected box
        // texts.
        AppDomain.CurrentDomain.SetData("result", string.Join(";", (string[])AppDomain.CurrentDomain.GetData("values")) + " | " + string.Join(";", boxes));
    }

    [Theory]
    [InlineData("<InstallationSetInstance GUID=\"{1}\"><Product MajorVersion=\"6\" MinorVersion=\"1\" BuildVersion=\"9\" /></InstallationSetInstance>",
        "SystemDesk;6.1;6.1;6.1.0.9;{1} | Could not read element attribute")]
    [InlineData("<InstallationSetInstance GUID=\"\"><Product DisplayName=\"Other\" MajorVersion=\"6\" MinorVersion=\"1\" BuildVersion=\"9\"><ProductExtensions>"
        + "<ProductExtension MajorVersion=\"6\" MinorVersion=\"1\" BuildVersion=\"10\" PatchLevel=\"x\" HotfixLevel=\"0\" IssueId=\"0\" />"
        + "</ProductExtensions></Product></InstallationSetInstance>",
        "Other;0.0;0.0;0.0.0.0; | Could not read element attribute")]
    [InlineData("<InstallationSetInstance GUID=\"{2}\"><Product DisplayName=\"Two\" MajorVersion=\"7\" MinorVersion=\"0\" BuildVersion=\"1\"><ProductExtensions>"
        + "<ProductExtension MajorVersion=\"7\" MinorVersion=\"0\" BuildVersion=\"4\" PatchLevel=\"1\" HotfixLevel=\"2\" IssueId=\"1250\" />"
        + "<ProductExtension MajorVersion=\"7\" MinorVersion=\"0\" BuildVersion=\"3\" PatchLevel=\"1\" HotfixLevel=\"1\" IssueId=\"1234\" />"
        + "<ProductExtension MajorVersion=\"7\" MinorVersion=\"0\" BuildVersion=\"5\" PatchLevel=\"1\" HotfixLevel=\"1\" IssueId=\"9999\" />"
        + "</ProductExtensions></Product></InstallationSetInstance>",
        "Two;7.0p1;7.0p1, HF1234, HF1250;7.0.1.4;{2} | ")]
    [InlineData(null, "SystemDesk;0.0;0.0;0.0.0.0;null | Could not read element attribute;Could not read element attribute")]
    public void BrokenOrMissingInstallationDataGivesTheFallbacks(string content, string expected)
    {
        // The original content is saved first and written back in finally, which also recreates
        // the file after the null case deletes it.
        string saved = File.ReadAllText(InstallationFile);
        try
        {
            if (content == null)
            {
                File.Delete(InstallationFile);
            }
            else
            {
                File.WriteAllText(InstallationFile, content);
            }
            // The read happens in a new domain, against the altered file.
            Assert.Equal(expected, Gui.InNewDomain(ReadWithBoxes));
        }
        finally
        {
            File.WriteAllText(InstallationFile, saved);
        }
    }

    [Fact]
    public void PathsDeriveFromTheApplicationRoot()
    {
        string root = EnvironmentManager.ApplicationRoot;
        // The root is the parent of the test base directory, compared without a trailing slash.
        Assert.Equal(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")).TrimEnd('/'), root);
        Assert.Equal(Path.Combine(root, "XmlSchema"), EnvironmentManager.XmlSchemaRoot);
        string temp = EnvironmentManager.ApplicationLocalTempPath;
        // The temp path is <temp>/torneTec/<application name>/<version number>, here DeskSample
        // and 5.2, and the folder is expected to exist once read.
        Assert.Equal(Path.Combine(Path.GetTempPath(), "torneTec", "DeskSample", "5.2"), temp);
        Assert.True(Directory.Exists(temp));
    }

    private static void ReadPython()
    {
        AppDomain.CurrentDomain.SetData("result", EnvironmentManager.TornetecPython25);
    }

    [Fact]
    public void PythonPathComesFromTheEnvironmentElseTheRoot()
    {
        // While TORNETEC_PYTHON25 is set, its value is returned as is. Once it is cleared, the
        // application root is the fallback. Each read runs in its own domain.
        string saved = Environment.GetEnvironmentVariable("TORNETEC_PYTHON25");
        try
        {
            Environment.SetEnvironmentVariable("TORNETEC_PYTHON25", "/opt/python25");
            Assert.Equal("/opt/python25", Gui.InNewDomain(ReadPython));
            Environment.SetEnvironmentVariable("TORNETEC_PYTHON25", null);
            Assert.Equal(EnvironmentManager.ApplicationRoot, Gui.InNewDomain(ReadPython));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORNETEC_PYTHON25", saved);
        }
    }

    private static void InitializeOnTheDesktop()
    {
        // The desktop folder is created in case it is missing, because setting the working
        // directory to a missing folder throws.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        Environment.CurrentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        // Starting from the desktop, Initialize is expected to choose <Personal>/DeskSample as
        // project root and switch the working directory there.
        EnvironmentManager.Initialize(typeof(EnvironmentTests));
        AppDomain.CurrentDomain.SetData("result", string.Join(";", EnvironmentManager.ProjectRoot.Replace('\\', '/'),
            Environment.CurrentDirectory, EnvironmentManager.ApplicationType.Name));
    }

    [Fact]
    public void InitializeSetsTheVariablesAndChoosesTheWorkingDirectory()
    {
        string current = Environment.CurrentDirectory;
        string folder = TestPaths.NewFolder();
        try
        {
            Environment.CurrentDirectory = folder;
            // From any other folder, Initialize keeps the current directory as project root and
            // publishes the root and config paths as DESKSAMPLE_ROOT and DESKSAMPLE_CONFIG.
            EnvironmentManager.Initialize(typeof(EnvironmentTests));
            Assert.Equal(EnvironmentManager.ApplicationRoot, Environment.GetEnvironmentVariable("DESKSAMPLE_ROOT"));
            Assert.Equal(EnvironmentManager.ApplicationConfig, Environment.GetEnvironmentVariable("DESKSAMPLE_CONFIG"));
            Assert.Equal(folder, EnvironmentManager.ProjectRoot);
            Assert.Same(typeof(EnvironmentTests), EnvironmentManager.ApplicationType);

            string personal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DeskSample");
            // The expected string is the personal DeskSample folder twice, as project root and as
            // working directory, followed by the application type's name.
            Assert.Equal(personal + ";" + personal + ";EnvironmentTests", Gui.InNewDomain(InitializeOnTheDesktop));
        }
        finally
        {
            Environment.CurrentDirectory = current;
        }
    }

    [Fact]
    public void SettingTheProjectRootChecksItAndReportsIt()
    {
        string current = Environment.CurrentDirectory;
        // Messages posted during the test gather under the root context created next;
        // RemoveContext in finally drops that context.
        using (Gui.Forwarder())
        {
            try
            {
                SubmittedMessageAdapter root = MessageForwarder.CreateRootContextMessage();
                string folder = TestPaths.NewFolder();
                string missing = Path.Combine(folder, "missing");
                // A missing folder throws ProjectRootNotFoundException and posts Error 1130.
                Assert.Throws<ProjectRootNotFoundException>(() => EnvironmentManager.ProjectRoot = missing);
                // An existing folder also becomes the working directory.
                EnvironmentManager.ProjectRoot = folder;
                Assert.Equal(folder, Environment.CurrentDirectory);
                Environment.CurrentDirectory = current;
                // Assigning null puts the stored root back as working directory instead of
                // clearing it.
                EnvironmentManager.ProjectRoot = null;
                Assert.Equal(folder, Environment.CurrentDirectory);
                EnvironmentManager.ProjectRoot = folder;
                // Exactly two messages are expected in total, so the three assignments after the
                // failing one yield a single Info 1135.
                Assert.Equal(new[]
                {
                    "Error(100,100,1130) The project root directory \"" + missing + "\" could not be found.",
                    "Info(100,100,1135) The project root directory is \"" + folder + "\".",
                }, root.Children.Select(m => m.MessageIdentifier + " " + m.MessageText));

                Environment.CurrentDirectory = current;
                Directory.Delete(folder);
                // Once the stored folder is gone, reading ProjectRoot falls back to the current
                // working directory and posts another Error 1130.
                Assert.Equal(current, EnvironmentManager.ProjectRoot);
                Assert.Equal("Error(100,100,1130)", root.Children.Last().MessageIdentifier);
            }
            finally
            {
                MessageForwarder.RemoveContext();
                Environment.CurrentDirectory = current;
            }
        }
    }

    private static void ReadHelpPathWithoutRegistryValue()
    {
        const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\torneTec\HelpDesk\LocationMap";
        string guid = EnvironmentManager.InstallationSetInstanceGUID;
        // The registry value for the installation GUID is saved and then deleted, so HelpFilePath
        // meets a missing entry. It is written back only if it existed.
        object saved = Microsoft.Win32.Registry.GetValue(key, guid, null);
        using (Microsoft.Win32.RegistryKey locationMap = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\torneTec\HelpDesk\LocationMap"))
        {
            locationMap.DeleteValue(guid, false);
        }
        string path = "unset";
        // "unset" shows whether the action ran; a null path with a "Text File Is Not Found" box is
        // expected.
        List<string> boxes = Gui.WhileModal(() => path = EnvironmentManager.HelpFilePath, box => box.Close());
        if (saved != null)
        {
            Microsoft.Win32.Registry.SetValue(key, guid, saved);
        }
        AppDomain.CurrentDomain.SetData("result", (path ?? "null") + " | " + string.Join(";", boxes));
    }

    private static void ReadLicensePath()
    {
        string path = "unset";
        // Read with the registry left as it is, and expected to give the same null path and box.
        List<string> boxes = Gui.WhileModal(() => path = EnvironmentManager.LicenseFilePath, box => box.Close());
        AppDomain.CurrentDomain.SetData("result", (path ?? "null") + " | " + string.Join(";", boxes));
    }

    [Fact]
    public void RegistryLookupsReportMissingValues()
    {
        Assert.Equal("null | Text File Is Not Found", Gui.InNewDomain(ReadHelpPathWithoutRegistryValue));
        Assert.Equal("null | Text File Is Not Found", Gui.InNewDomain(ReadLicensePath));
    }
}
