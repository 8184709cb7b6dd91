using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives modal windows and the message forwarder the way a user and a host would.</summary>
internal static class Gui
{
    /// <summary>
    /// Runs the action; every modal form that opens meanwhile is handed to handle once. Returns the
    /// captions of those forms in order.
    /// </summary>
    internal static List<string> WhileModal(Action action, Action<Form> handle)
    {
        List<Form> seen = new List<Form>();
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal && form.Visible && !seen.Contains(form))
                    {
                        seen.Add(form);
                        // Posted, so that a modal window opened by handle is seen by later ticks.
                        form.BeginInvoke(new Action(() => handle(form)));
                    }
                }
            };
            timer.Start();
            action();
        }
        return seen.Select(form => form.Text).ToList();
    }

    /// <summary>
    /// Points the help folder of the installation (HKLM LocationMap value named by the installation
    /// GUID) at a folder of the tests, as an installer would; EnvironmentManager keeps the first.
    /// The folder starts without the two fallback documents.
    /// </summary>
    internal static string HelpFolder
    {
        get
        {
            string folder = Path.Combine(Path.GetTempPath(), "coretests", "help");
            Directory.CreateDirectory(folder);
            File.Delete(Path.Combine(folder, "SystemDesk4xReference.chm"));
            File.Delete(Path.Combine(folder, "torneTecHelpDesk.chm"));
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\torneTec\HelpDesk\LocationMap",
                EnvironmentManager.InstallationSetInstanceGUID, folder);
            Assert.Equal(folder, EnvironmentManager.HelpFilePath);
            return folder;
        }
    }

    /// <summary>
    /// Runs the callback in a fresh application domain, where the library's static state starts
    /// anew, and returns what the callback stored with SetData under "result".
    /// </summary>
    internal static object InNewDomain(CrossAppDomainDelegate callback, string name = "tests")
    {
        AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.DoCallBack(callback);
            return domain.GetData("result");
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    internal static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).First();
    }

    internal static void Click(Form form, string buttonName)
    {
        Find<Button>(form, buttonName).PerformClick();
    }

    /// <summary>Initializes the forwarder in batch mode; disposing terminates it.</summary>
    internal static IDisposable Forwarder(bool batchMode = true)
    {
        CommandLineManager.BatchMode = batchMode;
        MessageForwarder.Initialize(CoreLibrary.MainModuleNumber, CoreLibrary.SubModuleNumber, "CoreTests", "1.0");
        return new Terminator();
    }

    private class Terminator : IDisposable
    {
        public void Dispose()
        {
            MessageForwarder.Terminate();
            CommandLineManager.BatchMode = true;
        }
    }
}
