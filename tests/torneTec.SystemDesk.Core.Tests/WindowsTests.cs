/*
 * Tests the unhandled-exception filter, help file lookup and the text-box trace listener, all of
 * which keep static state. The exception tests save and restore Console.Out and
 * UnhandledExceptionFilter.BatchMode around each call. The interactive one captures the submitted
 * error message under a root message context and closes the modal window through Gui.WhileModal.
 * The help tests register files with HelpManager and check which file each context resolves to and
 * which boxes Show raises.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Special;
using Xunit;

public class UnhandledExceptionTests
{
    /// <summary>
    /// Builds a three-level chain with real throws, so two inner exceptions get reported.
    /// </summary>
    private static Exception Nested()
    {
        try
        {
            try
            {
                throw new InvalidOperationException("innermost");
            }
            catch (Exception inner)
            {
                throw new ApplicationException("middle", inner);
            }
        }
        catch (Exception middle)
        {
            return new Exception("outer", middle);
        }
    }

    [Fact]
    public void ManageExceptionSubmitsWritesAndShowsTheError()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        using (Gui.Forwarder(batchMode: false))
        {
            bool batchMode = UnhandledExceptionFilter.BatchMode;
            // The root context collects submitted messages, and RemoveContext in the finally block
            // removes it again. Single then checks that exactly one message was submitted.
            SubmittedMessageAdapter root = MessageForwarder.CreateRootContextMessage();
            string shown = null;
            List<string> captions;
            Console.SetOut(output);
            try
            {
                UnhandledExceptionFilter.BatchMode = false;
                // WhileModal passes each modal window to the handler, which reads the text and
                // clicks closeButton to end the dialog. The returned captions show that only the
                // Output window appeared.
                captions = Gui.WhileModal(() => UnhandledExceptionFilter.ManageException(Nested()), window =>
                {
                    shown = ((ExceptionOutputWindowSmall)window).OutputTextBox.Text;
                    Gui.Click(window, "closeButton");
                });
            }
            finally
            {
                Console.SetOut(console);
                UnhandledExceptionFilter.BatchMode = batchMode;
                MessageForwarder.RemoveContext();
            }
            SubmittedMessageAdapter error = root.Children.Single();
            Assert.Equal("SystemError(100,100,1200)", error.MessageIdentifier);
            string text = error.MessageText;
            Assert.StartsWith("An unhandled exception has been caught:" + Environment.NewLine + new string('-', 79), text);
            // A 63-dash rule precedes the outer message, and each inner exception is numbered by
            // its depth.
            Assert.Contains("\r\n" + new string('-', 63) + "\r\nouter\r\n", text);
            Assert.Contains("1. Inner exception: System.ApplicationException: middle", text);
            Assert.Contains("2. Inner exception: System.InvalidOperationException: innermost", text);
            Assert.Contains("Details stored in '" + MessageForwarder.LogFilePath + "'.", text);
            // The console gets the same text without the leading header sentence.
            Assert.Contains(text.Substring("An unhandled exception has been caught:".Length), output.ToString());
            Assert.Equal(new[] { "Output" }, captions);
            Assert.StartsWith("Internal Error Occured.", shown);
            Assert.True(UnhandledExceptionFilter.Activated);
        }
    }

    [Fact]
    public void InBatchModeOnlyTheGenericLineIsWrittenForNoException()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        bool batchMode = UnhandledExceptionFilter.BatchMode;
        Console.SetOut(output);
        try
        {
            UnhandledExceptionFilter.BatchMode = true;
            // With no exception in batch mode, only the generic line between 79-dash rules is
            // written.
            UnhandledExceptionFilter.ManageException(null);
        }
        finally
        {
            Console.SetOut(console);
            UnhandledExceptionFilter.BatchMode = batchMode;
        }
        Assert.Contains(new string('-', 79) + "An internal error has occured." + Environment.NewLine + new string('-', 79), output.ToString());
    }
}

public class HelpTests
{
    [Fact]
    public void HelpFilesAreFoundInRegistrationOrderWithinTheirRanges()
    {
        // Lookups return the first match in registration order. So narrow.chm wins for context ids
        // 4096 to 5000, module.chm (registered without a range) takes any other id, and range.chm
        // covers main 300 to 301, sub 6 to 7 and context 0 to 10.
        HelpManager.AddHelpFile("narrow.chm", 300, 5, 4096, 5000);
        HelpManager.AddHelpFile("module.chm", 300, 5);
        HelpManager.AddHelpFile("range.chm", 300, 301, 6, 7, 0, 10);
        Assert.Equal("narrow.chm", HelpManager.FindHelpFile(300, 5, 4096));
        Assert.Equal("narrow.chm", HelpManager.FindHelpFile(300, 5, 5000));
        Assert.Equal("module.chm", HelpManager.FindHelpFile(300, 5, 5001));
        Assert.Equal("module.chm", HelpManager.FindHelpFile(300, 5, 0));
        Assert.Equal("range.chm", HelpManager.FindHelpFile(301, 7, 10));
        // No match gives an empty string, not null.
        Assert.Equal(string.Empty, HelpManager.FindHelpFile(301, 7, 11));
        Assert.Equal(string.Empty, HelpManager.FindHelpFile(302, 6, 1));
        Assert.Equal("range.chm", HelpManager.CreateHelpContext(300, 6).HelpFile);
        IHelpContext core = CoreLibrary.CreateHelpContext(10);
        Assert.Equal(new[] { 100, 100, 10 }, new[] { core.MainModuleNumber, core.SubModuleNumber, core.ContextId });
    }

    [Fact]
    public void ShowUsesTheFoundFileAndFallsBackToTheReferenceDocument()
    {
        string folder = Gui.HelpFolder;
        string module = Path.Combine(folder, "module-301.chm");
        string helpDesk = Path.Combine(folder, "torneTecHelpDesk.chm");
        File.WriteAllText(module, "help");
        HelpManager.AddHelpFile("module-301.chm", 301, 1);
        HelpManager.AddHelpFile("missing-302.chm", 302, 1);
        // Runs a show action and returns the caption of each modal box raised, closing every one.
        Func<Action, List<string>> boxes = show => Gui.WhileModal(show, box => box.Close());

        Assert.Empty(boxes(HelpManager.CreateHelpContext(301, 1, 4096).Show));
        Assert.Empty(boxes(HelpManager.CreateHelpContext(module, 999, 1).Show));
        // While torneTecHelpDesk.chm is missing, a registered file that is missing, or an
        // unregistered module, raises the error box.
        Assert.Equal(new[] { "Cannot Open Help File" }, boxes(HelpManager.CreateHelpContext(302, 1, 1).Show));
        Assert.Equal(new[] { "Cannot Open Help File" }, boxes(HelpManager.CreateHelpContext(999, 999).Show));
        File.WriteAllText(helpDesk, "help");
        // Once torneTecHelpDesk.chm exists, the missing module falls back to it without a box.
        Assert.Empty(boxes(HelpManager.CreateHelpContext(302, 1, 1).Show));
        Assert.Empty(boxes(HelpManager.ShowContentsPage));
        // Mono's own Help.ShowHelp for a keyword answers with a box of its own.
        Assert.DoesNotContain("Cannot Open Help File", boxes(() => HelpManager.ShowHelpKeyword("messages")));
        File.Delete(helpDesk);
        Assert.Equal(new[] { "Cannot Open Help File" }, boxes(HelpManager.ShowIndexPage));
    }
}

public class TextBoxTraceListenerTests
{
    [Fact]
    public void DebugOutputIsBufferedThenShownInTheConnectedBox()
    {
        TextBoxTraceListener listener = TextBoxTraceListener.GetInstance();
        Assert.Same(listener, TextBoxTraceListener.GetInstance());
        Debug.Write("discarded ");
        // After this Close, the discarded text never reaches the box. Output written while no box
        // is connected is buffered.
        listener.Close();
        Debug.Write("buffered ");
        Debug.WriteLine("line");
        using (TextBox box = new TextBox { Multiline = true })
        {
            box.Text = "old";
            // Connecting replaces the box's old text with the buffer. Later output is appended
            // directly, and Close clears the box.
            listener.ConnectToTextBox(box);
            Assert.Equal("buffered line" + Environment.NewLine, box.Text);
            Debug.Write("appended");
            Assert.Equal("buffered line" + Environment.NewLine + "appended", box.Text);
            listener.Close();
            Assert.Equal(string.Empty, box.Text);
        }
    }
}
