/*
 * Works out the application's folders, name, version strings and registry-based file locations,
 * and caches each one in a static field. Most getters compute their value on the first read that
 * finds the field empty, and return the cached value after that. Installation data comes from
 * InstallationSetInstance.xml under the application root, which is two folders above the
 * executable. The nested SDVersion reads the product and extension versions from that file and
 * keeps them sorted, so the highest entry drives every version string. Initialize stores the
 * application type, exports the ROOT and CONFIG environment variables, and then picks the working
 * directory and project root. Many getters report failures in a MessageBox instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using torneTec.SystemDesk.Core.Exceptions;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core.Properties;
using Microsoft.Win32;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Class <see cref="EnvironmentManager"/> provides some static methods that provides common methods
    /// for manipulation of SystemDesk Environment.
    /// </summary>
    public static class EnvironmentManager
    {
        /// <summary>
        /// Only Initialize assigns this, so ApplicationType is null until Initialize has run.
        /// </summary>
        private static Type applicationType;
        /// <summary>
        /// An empty string in these fields means "not yet computed". If a getter computes an empty
        /// result, the next read computes it again.
        /// </summary>
        private static string applicationName = string.Empty;
        /// <summary>
        /// Stays null until ApplicationSDVersion is first read. After that it is never null,
        /// because the factory falls back to an all-zero version.
        /// </summary>
        private static SDVersion applicationSDVersion = null;
        private static string applicationRoot = string.Empty;
        private static string applicationData = string.Empty;
        private static string applicationUserData = string.Empty;
        private static string applicationLocalTempPath = string.Empty;
        /// <summary>
        /// Unlike the fields above, this one is plain storage: nothing computes it, and only the
        /// ApplicationLayoutInfo setter changes it.
        /// </summary>
        private static string applicationLayoutInfo = string.Empty;

        /// <summary>
        /// Property <b>ApplicationName</b>
        /// </summary>
        public static string ApplicationName
        {
            get
            {
                // The display-name getter returns "SystemDesk" when it cannot read the file. That
                // fallback is non-empty, so it is cached here too, and later reads do not reopen
                // the XML or show the error box again.
                if (String.IsNullOrEmpty(applicationName))
                {
                    try
                    {
                        // Is read from resource
                        applicationName = InstallationSetInstanceDisplayName;
                    }
                    catch (Exception)
                    {
                        // Used only if reading the display name throws past that getter's own
                        // handling.
                        applicationName = "SystemDesk";
                    }
                }
                return applicationName;
            }
        }

        /// <summary>
        /// Property <b>ApplicationVersion</b>
        /// </summary>
        public static string ApplicationVersion
        {
            get
            {
                SDVersion version = ApplicationSDVersion;
                // Only major and minor are shown. For example, Major 4 and Minor 2 give "Version
                // 4.2".
                return String.Format("Version {0}.{1}", version.MajorVersion, version.MinorVersion);
            }
        }

        /// <summary>
        /// Property <b>ApplicationVersionNumber</b>
        /// </summary>
        public static string ApplicationVersionNumber
        {
            get
            {
                SDVersion version = ApplicationSDVersion;
                // Same numbers as ApplicationVersion without the prefix. Major 4 and Minor 2 give
                // "4.2", which also names the last folder of ApplicationLocalTempPath.
                return String.Format("{0}.{1}", version.MajorVersion, version.MinorVersion);
            }
        }

        /// <summary>
        /// Property <b>ApplicationBuildVersion</b>
        /// </summary>
        public static string ApplicationBuildVersion
        {
            get
            {
                SDVersion version = ApplicationSDVersion;
                return String.Format("{0}.{1}.{2}.{3}",
                                  version.MajorVersion,
                                  version.MinorVersion,
                                  version.PatchLevel,
                                  version.BuildVersion);
            }
        }

        /// <summary>
        /// Property <b>SplashScreenVersion</b>
        /// </summary>
        public static string SplashScreenVersion
        {
            get
            {
                SDVersion version = ApplicationSDVersion;
                // The 6 is only the builder's starting capacity, not a limit on the length.
                StringBuilder Version =
                    new StringBuilder(version.MajorVersion.ToString(), 6);
                Version.Append('.');
                Version.Append(version.MinorVersion.ToString());
                // A zero patch level adds nothing. Version 4.2 patch 1 gives "4.2p1", and patch 0
                // gives "4.2".
                if (version.PatchLevel > 0)
                {
                    Version.Append('p');
                    Version.Append(version.PatchLevel.ToString());
                }
                return Version.ToString();
            }
        }

        /// <summary>
        /// Property <b>AboutBoxVersion</b>
        /// </summary>
        public static string AboutBoxVersion
        {
            get
            {
                SDVersion version = ApplicationSDVersion;
                StringBuilder Version =
                    new StringBuilder(version.MajorVersion.ToString(), 6);
                Version.Append('.');
                Version.Append(version.MinorVersion.ToString());
                if (version.PatchLevel > 0)
                {
                    Version.Append('p');
                    Version.Append(version.PatchLevel.ToString());
                }
                // This is empty when no entry has a hotfix level, so the about box then matches
                // the splash screen text. With hotfixes the text looks like "4.2p1, HF1234,
                // HF5678".
                string hotfix = version.HotfixVersionString;
                if(!string.IsNullOrEmpty(hotfix))
                {
                    Version.Append(", ");
                    Version.Append(hotfix);
                }
                return Version.ToString();
            }
        }

        /// <summary>
        /// Property <b>ApplicationSDVersion</b>
        /// </summary>
        private static SDVersion ApplicationSDVersion
        {
            get
            {
                // The first failure to read the XML is cached as the all-zero Empty version, and
                // it is not retried later.
                if (applicationSDVersion == null)
                {
                    applicationSDVersion = SDVersion.CreateFromInstallationSetInstance();
                }
                return applicationSDVersion;
            }
        }
        /// <summary>
        /// Property <b>ApplicationCopyright</b>
        /// </summary>
        public static string ApplicationCopyright
        {
            get { return Resources.CopyrightLabel; }
        }

        /// <summary>
        /// Property <b>ApplicationType</b>
        /// </summary>
        public static Type ApplicationType
        {
            // Returns whatever was passed to Initialize, or null before that.
            get { return applicationType; }
        }

        /// <summary>
        /// Property <b>ApplicationRoot</b>
        /// </summary>
        public static string ApplicationRoot
        {
            get
            {
                if (String.IsNullOrEmpty(applicationRoot))
                {
                    // DirectoryInfo is built on the executable's file path only to walk up through
                    // Parent. For example, C:\Prog\SD\bin\SystemDesk.exe gives the root
                    // C:\Prog\SD.
                    DirectoryInfo applicationRootDirectory =
                        new DirectoryInfo(Application.ExecutablePath);
                    //Application executable path is < rootdir >\bin\SystemDesk.exe.
                    //Application root = rootdir
                    applicationRoot = applicationRootDirectory.Parent.Parent.FullName;
                }
                return applicationRoot;
            }
        }
        private static string applicationConfig = string.Empty;

        /// <summary>
        /// Property <b>ApplicationConfig</b>
        /// </summary>
        public static string ApplicationConfig
        {
            get
            {
                // The folder's existence is not checked. With root C:\Prog\SD this returns
                // C:\Prog\SD\Config, and SetupSystemDeskEnvironmentVariables exports that value.
                if (String.IsNullOrEmpty(applicationConfig))
                {
                    // Is placed directly underneath the app root
                    applicationConfig = Path.Combine(ApplicationRoot, 
                        "Config");
                }
                return applicationConfig;
            }
        }
        /// <summary>
        /// Property <b>ApplicationData</b>
        /// </summary>
        public static string ApplicationData
        {
            get
            {
                if (String.IsNullOrEmpty(applicationData))
                {
                    // Application Data Path of the Application Domain
                    // is of form
                    //.../<user id>/Application Data/torneTec/<application
                    // name>/<apps version>
                    // Since it's not required to include app version, 
                    // take its parent dir.
                    DirectoryInfo diUserData = 
                        new DirectoryInfo(ApplicationUserData);
                    // A user data folder with no parent leaves the field empty. The getter then
                    // returns an empty string and recomputes on every read.
                    if (diUserData.Parent != null)
                    {
                        applicationData = diUserData.Parent.FullName;
                    }

                }
                return applicationData;
            }
        }

        /// <summary>
        /// Property <b>ApplicationUserData</b>
        /// </summary>
        public static string ApplicationUserData
        {
            get
            {
                if (String.IsNullOrEmpty(applicationUserData))
                {
                    // PerUserRoamingAndLocal gives the path of the per-user local config file, and
                    // only that file's folder is kept. The file itself does not need to exist for
                    // the path to be known.
                    System.Configuration.Configuration cfg = 
                        ConfigurationManager.OpenExeConfiguration(
                        ConfigurationUserLevel.PerUserRoamingAndLocal);
                    applicationUserData = Path.GetDirectoryName(cfg.FilePath);
                }
                return applicationUserData;
            }
        }
        /// <summary>
        /// Property <b>ApplicationLocalTempPath</b>
        /// </summary>
        public static string ApplicationLocalTempPath
        {
            get
            {
                if(string.IsNullOrEmpty(applicationLocalTempPath))
                {
                    // of the form
                    //...\<user id>\Local\Settings\Temp\torneTec\
                    //<app name>\<apps version>
                    string tempRoot = Path.GetTempPath();
                    // Reading ApplicationName and ApplicationVersionNumber here may be the first
                    // thing that triggers the XML reads and their error boxes.
                    DirectoryInfo dirInfo = new DirectoryInfo(tempRoot);
                    string subDir = "torneTec" + Path.DirectorySeparatorChar
                        + ApplicationName + Path.DirectorySeparatorChar 
                        + ApplicationVersionNumber;
                    // CreateSubdirectory creates every missing level of the temp subfolder, so the
                    // returned folder exists once this getter succeeds. An example result is
                    // <temp>\torneTec\SystemDesk\4.2.
                    applicationLocalTempPath = 
                        dirInfo.CreateSubdirectory(subDir).ToString();
                }
                return applicationLocalTempPath;
            }
        }
        private static string installationSetInstanceFilePath = string.Empty;
        private static string installationSetInstanceGUID = string.Empty;
        private static string installationSetInstanceDisplayName = string.Empty;
        private static string helpFilePath = string.Empty;
        private static string licenseFilePath = string.Empty;


        /// <summary>
        /// Set by SetupCurrentWorkingDirectory during Initialize and by the ProjectRoot setter; the
        /// ProjectRoot getter may also replace it.
        /// </summary>
        private static string projectRoot = string.Empty;
        private static string tornetecPython25 = string.Empty;
        private static string xmlSchemaRoot = string.Empty;
        /// <summary>
        /// Defaults to true, and only the property setter changes it.
        /// </summary>
        private static bool showPropertiesContextMenuItem = true;

        /// <summary>
        /// Property <b>ApplicationLayoutInfo</b>
        /// </summary>
        public static string ApplicationLayoutInfo
        {
            get { return applicationLayoutInfo; }
            set { applicationLayoutInfo = value; }
        }

        /// <summary>
        /// Property <b>InstallationSetInstanceFilePath</b>
        /// </summary>
        public static string InstallationSetInstanceFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(installationSetInstanceFilePath))
                {
                    // The path is fixed relative to ApplicationRoot; it is not taken from
                    // configuration.
                    installationSetInstanceFilePath = Path.Combine(ApplicationRoot, "InstallationSet\\Info\\InstallationSetInstance.xml");

                    // When the file is missing, this read returns null, and callers pass that null
                    // on to their XML loaders.
                    if (!File.Exists(installationSetInstanceFilePath))
                    {
                        string message =
                            string.Format(Resources.TextFileIsMissing,
                            installationSetInstanceFilePath);
                        return null;
                    }
                }
                return installationSetInstanceFilePath;
            }
        }

        /// <summary>
        /// Property <b>InstallationSetInstanceGUID</b>
        /// </summary>
        public static string InstallationSetInstanceGUID
        {
            get
            {
                if (string.IsNullOrEmpty(installationSetInstanceGUID))
                {
                    // read directly from xml file
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // Loading the XML fails, for example on a null or missing path; that
                        // failure reaches the catch below and returns null.
                        xmlDoc.Load(InstallationSetInstanceFilePath);

                        XmlElement root = xmlDoc.DocumentElement;
                        // GetAttribute returns an empty string when GUID is absent. The field then
                        // stays empty, so each later read reloads the file and shows the box
                        // again.
                        installationSetInstanceGUID = root.GetAttribute("GUID");

                        if (string.IsNullOrEmpty(installationSetInstanceGUID))
                        {
                            string message =
                                   string.Format(Resources.TextReadAttributeError,
                                   "GUID",
                                   InstallationSetInstanceFilePath);
                            // After showing the box the getter still returns the empty string, not
                            // null.
                            MessageBox.Show(message,
                                Resources.TextReadXMLAttributeErrorCaption);
                        }
                    }
                    catch (Exception)
                    {
                        string message =
                            string.Format(Resources.TextReadAttributeError,
                            "GUID",
                            InstallationSetInstanceFilePath);
                        MessageBox.Show(message,
                            Resources.TextReadXMLAttributeErrorCaption);
                        // Null goes to HelpFilePath and LicenseFilePath, which use it to build
                        // their registry names.
                        return null;
                    }
                }
                return installationSetInstanceGUID;
            }
        }

        /// <summary>
        /// Property <b>InstallationSetInstanceDisplayName</b>
        /// </summary>
        public static string InstallationSetInstanceDisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(installationSetInstanceDisplayName))
                {
                    // read directly from xml file
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(InstallationSetInstanceFilePath);

                        XmlNode productNode = 
                            xmlDoc.SelectSingleNode("/InstallationSetInstance/Product");
                        // A file without a Product element leaves the field empty and shows the
                        // box below.
                        if (productNode != null && productNode.Attributes != null)
                        {
                            XmlAttribute productDisplayName = 
                                productNode.Attributes["DisplayName"];
                            // If Product has no DisplayName attribute, the indexer yields null and
                            // this line throws. Control then ends in the catch and its
                            // "SystemDesk" fallback.
                            installationSetInstanceDisplayName = 
                                productDisplayName.InnerText;
                        }

                        if (string.IsNullOrEmpty(installationSetInstanceDisplayName))
                        {
                            string message =
                                   string.Format(Resources.TextReadAttributeError,
                                   "/InstallationSetInstance/Product/DisplayName",
                                   InstallationSetInstanceFilePath);
                            MessageBox.Show(message,
                                Resources.TextReadXMLAttributeErrorCaption);
                            // The fallback is returned but not stored, so this getter retries the
                            // file on every read. ApplicationName caches it instead.
                            return "SystemDesk";
                        }
                    }
                    catch (Exception)
                    {
                        string message =
                            string.Format(Resources.TextReadAttributeError,
                            "/InstallationSetInstance/Product/DisplayName",
                            InstallationSetInstanceFilePath);
                        MessageBox.Show(message,
                            Resources.TextReadXMLAttributeErrorCaption);
                        return "SystemDesk";
                    }
                }
                return installationSetInstanceDisplayName;
            }
        }

        /// <summary>
        /// Property <b>ApplicationVersions</b>
        /// </summary>
        public static Version ApplicationVersions
        {
            get
            {
                SDVersion version = ApplicationSDVersion;
                // System.Version receives the patch level as its build part and BuildVersion as
                // its revision, matching the order used by ApplicationBuildVersion.
                return new Version(version.MajorVersion, 
                    version.MinorVersion,
                    version.PatchLevel, 
                    version.BuildVersion);
            }
        }

        /// <summary>
        /// Property <b>HelpFilePath</b>
        /// </summary>
        public static string HelpFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(helpFilePath))
                {
                    string subKey = InstallationSetInstanceGUID;
                    string defaultValue = null;
                    // Whenever we call the Registry class use the string values so that
                    // the call is independent of the kind of OS
                    helpFilePath = 
                        (string)(Registry.GetValue(
                        "HKEY_LOCAL_MACHINE\\SOFTWARE\\torneTec\\HelpDesk\\LocationMap", 
                        subKey, defaultValue));
                    // A null result keeps the field null, so every later read queries the registry
                    // again and shows the box again.
                    if (helpFilePath == null)
                    {
                        string message = 
                            string.Format(Resources.RegKeyError,
                            "HKEY_LOCAL_MACHINE\\SOFTWARE\\torneTec\\HelpDesk\\LocationMap\\" + 
                            subKey);
                        MessageBox.Show(message, Resources.TextFileIsMissingCaption);
                    }
                }
                return helpFilePath;
            }
        }

        /// <summary>
        /// Property <b>LicenseFilePath</b>
        /// </summary>
        public static string LicenseFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(licenseFilePath))
                {
                    string regPath = 
                        "HKEY_LOCAL_MACHINE\\SOFTWARE\\torneTec\\LicenseMap\\" + 
                        InstallationSetInstanceGUID;
                    // The key named by the GUID is opened only to check that it exists. The value
                    // read below is also named by the GUID, so the layout is LicenseMap\<GUID>
                    // holding a value <GUID>.
                    RegistryKey licenseKey =
                        Registry.LocalMachine.OpenSubKey(
                        "SOFTWARE" + "\\" +
                        "torneTec" + "\\" +
                        "LicenseMap" + "\\" + 
                        InstallationSetInstanceGUID);

                    if (licenseKey == null)
                    {
                        string message =
                            string.Format(Resources.RegKeyError, 
                            regPath);
                        MessageBox.Show(message, Resources.TextFileIsMissingCaption);
                        return null;
                    }

                    string subKey = InstallationSetInstanceGUID;
                    string defaultValue = null;
                    // Whenever we call the Registry class use the string values so that
                    // the call is independent of the kind of OS
                    string licenseRecordDir = 
                        (string)(Registry.GetValue(regPath, subKey, defaultValue));

                    if (licenseRecordDir == null)
                    {
                        string message =
                            string.Format(Resources.RegKeyError,
                            regPath + "\\" + subKey);
                        MessageBox.Show(message, Resources.TextFileIsMissingCaption);
                    }
                    else
                    {
                        // The value holds a folder. For example, D:\Lic becomes
                        // D:\Lic\License.dsp.
                        licenseFilePath = Path.Combine(licenseRecordDir, "License.dsp");

                        if (!File.Exists(licenseFilePath))
                        {
                            string message = 
                                string.Format(Resources.TextFileIsMissing,
                                licenseFilePath);
                            MessageBox.Show(message, 
                                Resources.TextFileIsMissingCaption);
                            return null;
                        }
                    }
                }
                return licenseFilePath;
            }
        }

        /// <summary>
        /// Property <b>ProjectRoot</b>
        /// </summary>
        public static string ProjectRoot
        {
            get
            {
                // When DoCheck rejects the stored root, a ProjectRootNotFoundMessage is submitted
                // on every such read, before any fallback.
                if (!DoCheck.DirectoryExists(projectRoot))
                {
                    new ProjectRootNotFoundMessage(projectRoot).Submit();

                    // The comparison ignores case. If the current directory already equals the
                    // stored root, the root is returned as it is even though the check failed.
                    // This getter never changes Environment.CurrentDirectory.
                    if (string.Compare(projectRoot, Environment.CurrentDirectory, true) != 0)
                    {
                        // Set project root to Environment.CurrentDirectory
                        projectRoot = Environment.CurrentDirectory;
                    }
                }
                return projectRoot;
            }
            set
            {
                // A null value skips validation and keeps the current root, but the last line
                // still resets the working directory to that root.
                if (value != null)
                {
                    if (!DoCheck.DirectoryExists(value))
                    {
                        new ProjectRootNotFoundMessage(value).Submit();
                        // An invalid value leaves both the stored root and the working directory
                        // unchanged, because the throw comes before any assignment.
                        throw new ProjectRootNotFoundException(
                            "The project root directory \"" + value + 
                            "\" could not be found.");
                    }
                
                    // An info message is submitted only when the root actually changes. Values
                    // that differ only in letter case count as no change.
                    if (string.Compare(projectRoot, value, true) != 0)
                    {
                        projectRoot = value;
                        new ProjectRootInfoMessage(projectRoot).Submit();
                    }
                }

                // current dir == project root (in general!)            
                Environment.CurrentDirectory = projectRoot;
            }
        }

        // python path for 2.5 (e.g. for import opal)
        /// <summary>
        /// Property <b>TornetecPython25</b>
        /// </summary>
        public static string TornetecPython25
        {
            get
            {
                if (string.IsNullOrEmpty(tornetecPython25))
                {
                    string envTornetecPython =
                        Environment.GetEnvironmentVariable("TORNETEC_PYTHON25");

                    // The variable is read only once. Later changes to TORNETEC_PYTHON25 in this
                    // process are not seen, because the cached value is returned.
                    tornetecPython25 = envTornetecPython;

                    if (string.IsNullOrEmpty(tornetecPython25))
                    {
                        // An unset or empty variable falls back to the application root, so the
                        // value is never empty after the first read.
                        tornetecPython25 = ApplicationRoot;
                    }
                }
                return tornetecPython25;
            }
        }

        /// <summary>
        /// Property <b>XmlSchemaRoot</b>
        /// </summary>
        public static string XmlSchemaRoot
        {
            get
            {
                if (String.IsNullOrEmpty(xmlSchemaRoot))
                {
                    // The schema subfolder's name comes from resources, and its existence is not
                    // checked.
                    xmlSchemaRoot = Path.Combine(ApplicationRoot, 
                        Resources.XmlSchemaDir);
                }
                return xmlSchemaRoot;
            }
        }

        /// <summary>
        /// Property <b>ShowPropertiesContextMenuItem</b>
        /// </summary>
        public static bool ShowPropertiesContextMenuItem
        {
            get { return showPropertiesContextMenuItem; }
            set { showPropertiesContextMenuItem = value; }
        }

        /// <summary>
        /// Initializes the environment manager
        /// </summary>
        public static void Initialize(Type appType)
        {
            // This order matters: exporting the variables reads ApplicationName, ApplicationRoot
            // and ApplicationConfig, and the working-directory step may then set projectRoot,
            // which the ProjectRoot getter uses later.
            applicationType = appType;
            SetupSystemDeskEnvironmentVariables();
            SetupCurrentWorkingDirectory();
        }

        /// <summary>
        /// Set Environment Vars so they are available to Python.
        /// </summary>
        public static void SetupSystemDeskEnvironmentVariables()
        {
            // This is the equivalent to the torneTec environment variable
            string rootVariable = ApplicationName.ToUpper() + "_ROOT";
            // The variable name is the upper-cased application name. For example, "SystemDesk"
            // gives SYSTEMDESK_ROOT. Environment.SetEnvironmentVariable sets it for this process
            // only, and child processes started later inherit it.
            Environment.SetEnvironmentVariable(rootVariable, ApplicationRoot);

            // Need this also so there is no need to change python?
            string configVariable = ApplicationName.ToUpper() + "_CONFIG";
            Environment.SetEnvironmentVariable(configVariable, ApplicationConfig);
        }

        /// <summary>
        /// Calculates the working directory.
        /// </summary>
        private static void SetupCurrentWorkingDirectory()
        {
            //CAUTION: calculation sequence can not be changed, please test afterwards
            //- Environment.CurrentDirectory is set by .NET Framework,
            //  depending on working directory
            //- maybe we must adjust default debug setting for working directory in VS
            string currentDir = Environment.CurrentDirectory.ToLower();
            // The current directory is lower-cased before the StartsWith, Contains and EndsWith
            // tests, so those tests ignore case. For example, with root C:\Prog\SD and a current
            // directory of C:\PROG\SD\BIN, the first test matches and the directory is redirected.
            if (currentDir.StartsWith(ApplicationRoot.ToLower() + "\\bin")			// started w/ app root\bin
                || currentDir.Contains("\\bin\\debug")								// in debug from vs.net
                || currentDir.EndsWith("\\system32")                                // system32, f.i.: using context menu "Design Simulator Experiment..."
                || string.Compare(currentDir, Environment.GetFolderPath(Environment.SpecialFolder.Desktop), true) == 0) // current dir == desktop)
            {
                // Personal is the user's documents folder. The new working directory is a
                // subfolder named after the application and is created on demand.
                string userData = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string newWorkingDirName = userData + "\\" + ApplicationName; // new e.g. SystemDesk
                //create directory?
                if (!Directory.Exists(newWorkingDirName))
                {
                    Directory.CreateDirectory(newWorkingDirName);
                }
                Environment.CurrentDirectory = newWorkingDirName;
                // The field is set directly rather than through the ProjectRoot setter, so no
                // validation runs and no message is submitted here.
                projectRoot = newWorkingDirName;
            }
            else
            {
                // Use the current working directory only if EXE is started there
                projectRoot = Environment.CurrentDirectory;
            }
        }

        /// <summary>
        /// Holds every version entry from the installation file in ascending order. It passes
        /// itself as the comparer to List.BinarySearch so that insertions keep that order.
        /// </summary>
        class SDVersion : IComparer<SDVersion.SDExtensionVersion>
        {
            /// <summary>
            /// Fixed on the first read of any number property to the largest entry. Every instance
            /// is fully built before it leaves the factory, so later insertions never change it.
            /// </summary>
            EnvironmentManager.SDVersion.SDExtensionVersion actualVersion;
            public int MajorVersion
            {
                get {
                    // Last() would throw on an empty list. However, every instance the factory
                    // returns holds at least one entry: either the product entry or Empty's zero
                    // entry.
                    if(actualVersion== null)
                        actualVersion = extensionVersions.Last();
                    return actualVersion.MajorVersion;
                }
            }
            public int MinorVersion
            {
                get
                {
                    if (actualVersion == null)
                        actualVersion = extensionVersions.Last();
                    return actualVersion.MinorVersion;
                }
            }
            public int BuildVersion
            {
                get
                {
                    if (actualVersion == null)
                        actualVersion = extensionVersions.Last();
                    return actualVersion.BuildVersion;
                }
            }
            public int PatchLevel
            {
                get
                {
                    if (actualVersion == null)
                    {
                        actualVersion = extensionVersions.Last();
                    }
                    return actualVersion.PatchLevel;
                }
            }
            /// <summary>
            /// A single shared fallback whose one entry is all zeros. Any failed read therefore
            /// reports version 0.0 with no hotfixes.
            /// </summary>
            static SDVersion empty;
            static SDVersion Empty 
            { 
                get 
                { 
                    if(empty == null) 
                    { 
                        empty = new SDVersion();
                        empty.extensionVersions.Add(new SDExtensionVersion());
                    } 
                    return empty; 
                } 
            }
            private void AddVersion(SDExtensionVersion version)
            {
                // BinarySearch returns the bitwise complement of the insertion point when no equal
                // item exists. Inserting at ~index keeps the list sorted. For example, adding
                // 4.2p1 to [4.2] returns ~1, so the new entry goes to index 1.
                int index = extensionVersions.BinarySearch(version, this);
                // An entry equal to an existing one is dropped. Build number and issue id play no
                // part in equality, so an extension 4.2 with patch 0 and hotfix 0 is dropped in
                // favour of the product entry.
                if (index < 0)
                {
                    extensionVersions.Insert( ~index, version);
                }
            }
            IEnumerable<string> Hotfixes
            {
                get
                {
                    // Yields issue ids in ascending version order, and only for entries whose
                    // hotfix level is not zero.
                    return extensionVersions.Where( item => item.HotfixLevel != 0 ).Select( item => item.IssueId.ToString() );
                }
            }
            public string HotfixVersionString
            {
                get 
                {
                    // Join puts ", HF" only between items, so the first item needs the prefix
                    // added below. Ids 1234 and 5678 give "1234, HF5678" and then "HF1234,
                    // HF5678".
                    string result = string.Join(", HF", Hotfixes);
                    if (!string.IsNullOrEmpty(result))
                    { 
                        return "HF" + result;
                    }
                    // With no hotfixes, Join returns an empty string and that is returned
                    // unchanged.
                    return result;
                }
            }
            /// <summary>
            /// One version record. Its private setters mean only the two factory methods below can
            /// fill it.
            /// </summary>
            public class SDExtensionVersion : IComparable<SDExtensionVersion>
            {
                public int MajorVersion {get; private set;}
                public int MinorVersion { get; private set; }
                public int BuildVersion { get; private set; }
                public int PatchLevel { get; private set; }
                public int HotfixLevel { get; private set; }
                public int IssueId { get; private set; }
                /// <summary>
                /// All six attributes are required. A missing attribute throws when .Value is read,
                /// and non-numeric text makes int.Parse throw. Both are caught by
                /// CreateFromInstallationSetInstance, which then returns Empty.
                /// </summary>
                public static SDExtensionVersion Create(XElement extension)
                {
                    int majorVersion = int.Parse(extension.Attribute("MajorVersion").Value);
                    int minorVersion = int.Parse(extension.Attribute("MinorVersion").Value);
                    int buildVersion = int.Parse(extension.Attribute("BuildVersion").Value);
                    int patchLevel = int.Parse(extension.Attribute("PatchLevel").Value);
                    int hotfixLevel =  int.Parse(extension.Attribute("HotfixLevel").Value);
                    int issueId =  int.Parse(extension.Attribute("IssueId").Value);
                    return new SDExtensionVersion { 
                        MajorVersion = majorVersion, 
                        MinorVersion = minorVersion, 
                        BuildVersion = buildVersion, 
                        PatchLevel = patchLevel,
                        HotfixLevel = hotfixLevel,
                        IssueId = issueId};
                }
                /// <summary>
                /// Patch, hotfix and issue id are fixed at zero. The product entry therefore sorts
                /// below any extension with the same major and minor and a higher patch or hotfix.
                /// </summary>
                public static SDExtensionVersion CreateFromProduct(XElement product)
                {
                    int majorVersion = int.Parse(product.Attribute("MajorVersion").Value);
                    int minorVersion = int.Parse(product.Attribute("MinorVersion").Value);
                    int buildVersion = int.Parse(product.Attribute("BuildVersion").Value);
                    return new SDExtensionVersion
                    {
                        MajorVersion = majorVersion,
                        MinorVersion = minorVersion,
                        BuildVersion = buildVersion,
                        PatchLevel = 0,
                        HotfixLevel = 0,
                        IssueId = 0
                    };
                }

                #region IComparable<SDExtensionVersion> Members

                /// <summary>
                /// Compares major, then minor, then patch, then hotfix, and stops at the first
                /// difference. Build number and issue id are ignored. For example, 4.2p1 with
                /// hotfix 0 sorts before 4.2p1 with hotfix 2.
                /// </summary>
                public int CompareTo(SDExtensionVersion item)
                {
                    int compareResult;
                    compareResult = MajorVersion.CompareTo(item.MajorVersion);
                    if (compareResult != 0)
                        return compareResult;
                    compareResult = MinorVersion.CompareTo(item.MinorVersion);
                    if (compareResult != 0)
                        return compareResult;
                    compareResult = PatchLevel.CompareTo(item.PatchLevel);
                    if (compareResult != 0)
                        return compareResult;
                    compareResult = HotfixLevel.CompareTo(item.HotfixLevel);
                    return compareResult;
                }

                #endregion
            }
            /// <summary>
            /// Kept in ascending order by AddVersion, so Last() is the highest version.
            /// </summary>
            readonly List<SDExtensionVersion> extensionVersions = new List<SDExtensionVersion>();

            public static SDVersion CreateFromInstallationSetInstance()
            {
                SDVersion result = new SDVersion();
                try
                {

                    // A null path from InstallationSetInstanceFilePath makes this throw, which
                    // leads to the Empty result.
                    XDocument doc = XDocument.Load(InstallationSetInstanceFilePath);

                    // A missing Product element gives null here, and CreateFromProduct then throws
                    // when it reads the attributes.
                    XElement product = doc.XPathSelectElement("/InstallationSetInstance/Product");
                    SDExtensionVersion productVersion = SDExtensionVersion.CreateFromProduct(product);
                    result.AddVersion(productVersion);
                    // Extensions are optional. If there are none, only the product entry remains.
                    var extensions = doc.XPathSelectElements("/InstallationSetInstance/Product/ProductExtensions/ProductExtension");
                    foreach (XElement extension in extensions)
                    {
                        SDExtensionVersion extensionVersion = SDExtensionVersion.Create(extension);
                        result.AddVersion(extensionVersion);
                    }
                }
                catch (Exception)
                {
                    // Any failure, even after some entries were added, throws away the partial
                    // result in favour of the shared Empty instance.
                    result = Empty;
                }
                return result;
            }

            /// <summary>
            /// Private, so instances come only from the factory and from Empty.
            /// </summary>
            private SDVersion()
            {
                
            }

            #region IComparer<SDExtensionVersion> Members

            /// <summary>
            /// Implemented explicitly so that the instance itself can be passed to BinarySearch. It
            /// simply uses SDExtensionVersion.CompareTo.
            /// </summary>
            int IComparer<SDExtensionVersion>.Compare(SDExtensionVersion x, SDExtensionVersion y)
            {
                return x.CompareTo(y);
            }

            #endregion
        }
    }
}
