/*
 * Runs the core library once as its host and returns 0 on both normal paths. It subscribes to
 * batch-mode changes, then initializes the command line, the environment and message forwarding,
 * which reads the application name and version from the environment. With NoGui set it prints the
 * parsed options and submits each command-line message, writing its identifier and text. Otherwise
 * it submits those messages into a window that holds the message browser control and runs that
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Special;

[assembly: SDApplication]

namespace DeskSample
{
    /// <summary>
    /// A short host program of the core library: it plays the host application's part once.
    /// Without -nogui it shows the message browser in a main window; with -nogui it writes the
    /// command line's outcome to the console.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            // Subscribed ahead of CommandLineManager.Initialize, so the handler is in place for
            // any change raised from then on; it prints the sender object.
            CommandLineManager.BatchModeChangedEventHandler += (sender, e) => Console.WriteLine("Batch mode: " + sender);
            CommandLineManager.Initialize();
            EnvironmentManager.Initialize(typeof(Program));
            MessageForwarder.Initialize(CoreLibrary.MainModuleNumber, CoreLibrary.SubModuleNumber,
                EnvironmentManager.ApplicationName, EnvironmentManager.ApplicationVersion);
            // The Initialize calls sit outside the try, so Terminate runs only once they all
            // succeed, and then on every path, including an exception in either branch.
            try
            {
                if (CommandLineManager.NoGui)
                {
                    Console.WriteLine("Project: " + CommandLineManager.Project);
                    Console.WriteLine("Project root: " + EnvironmentManager.ProjectRoot);
                    Console.WriteLine("Log file: " + MessageForwarder.LogFilePath);
                    Console.WriteLine("Options: reset={0} register={1} unregister={2} embedding={3} exception filter batch mode={4}",
                        CommandLineManager.Reset, CommandLineManager.Register, CommandLineManager.Unregister,
                        CommandLineManager.Embedding, UnhandledExceptionFilter.BatchMode);
                    foreach (RawMessage message in CommandLineManager.Messages)
                    {
                        SubmittedMessageAdapter submitted = message.Submit();
                        Console.WriteLine(submitted.MessageIdentifier + " " + MessageForwarder.GetMessageText(message));
                    }
                    return 0;
                }
                // Disposing the form also disposes its child controls, the browser control among
                // them, once Application.Run returns after the window closes.
                using (Form mainWindow = new Form())
                {
                    mainWindow.Text = EnvironmentManager.ApplicationName + " " + EnvironmentManager.AboutBoxVersion;
                    mainWindow.ClientSize = new Size(640, 400);
                    mainWindow.Controls.Add(MessageForwarder.CreateMessageBrowserControl());
                    foreach (RawMessage message in CommandLineManager.Messages)
                    {
                        message.Submit();
                    }
                    Application.Run(mainWindow);
                }
                return 0;
            }
            finally
            {
                MessageForwarder.Terminate();
            }
        }
    }
}
