/*
 * Tests MessageForwarder end to end: identifiers and texts of submitted messages, module-number
 * inheritance, the per-thread context stack, severity filtering, ThrowIf checks, Display in batch
 * and interactive mode, help, the log, termination and a failed initialisation. Identifiers are
 * checked in the form Severity(main,sub,code). Most tests run inside Gui.Forwarder, which
 * initialises under the module name CoreTests and terminates on dispose; interactive tests pass
 * batchMode false and answer dialogs through Gui.WhileModal. The failed-connect test uses
 * Gui.InNewDomain, so its broken initialisation starts from fresh static state and leaves the
 * shared forwarder alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Exceptions;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Messages;
using Xunit;

public class MessageForwarderTests
{
    [Fact]
    public void SubmittedMessagesCarryTheLibraryTexts()
    {
        using (Gui.Forwarder())
        {
            RawMessage message = new FileNotFoundMessage("/f");
            SubmittedMessageAdapter submitted = message.Submit();
            // The path parameter is filled into the library text, and GetMessageText on the raw
            // message yields the same text as the submitted adapter.
            Assert.Equal("Warning(100,100,1305) The file \"/f\" could not be found.", submitted.MessageIdentifier + " " + submitted.MessageText);
            Assert.Equal(submitted.MessageText, MessageForwarder.GetMessageText(message));
            Assert.Equal("Core", submitted.SubmittedMessage.Data.ModuleName);
            Assert.Equal("Info(100,100,1020)", new InfoMessage().Submit().MessageIdentifier);
            Assert.Equal("Question(100,100,1030)", new QuestionMessage().Submit().MessageIdentifier);
        }
    }

    [Fact]
    public void GetMessageTextReadsAGivenFolderAndReportsUnknownCodes()
    {
        string folder = TestPaths.NewFolder();
        // The file holds a comment line starting with # and one entry main;sub;code;text, where %1
        // and %2 take the parameters in order: "one" from the constructor and 2.5 from
        // AddParameter.
        File.WriteAllText(Path.Combine(folder, "own.msg"), "# own texts\n7;8;9;Own text with %1 and %2\n");
        RawMessage own = new ErrorMessage("one") { MainModuleNumber = 7, SubModuleNumber = 8, MessageCode = 9 };
        own.AddParameter(new ParameterListItem(2.5));
        // Reading a given folder works here before any forwarder is initialised.
        Assert.Equal("Own text with one and 2.5", MessageForwarder.GetMessageText(own, folder));
        using (Gui.Forwarder())
        {
            // Unknown code 4711 does not throw; the returned text names KeyNotFoundException.
            Assert.Contains("KeyNotFoundException", MessageForwarder.GetMessageText(new InfoMessage("x") { MessageCode = 4711 }));
        }
    }

    [Fact]
    public void ChildrenInheritModuleNumbersFromTheirParent()
    {
        using (Gui.Forwarder())
        {
            ErrorMessage parent = new ErrorMessage("parent");
            // Module numbers of -1 and an empty module name are taken over from the parent, so the
            // child reads Warning(100,100,1040) with module name CoreTests, the name Gui.Forwarder
            // passes to Initialize.
            RawMessage child = new WarningMessage("child") { MainModuleNumber = -1, SubModuleNumber = -1, ModuleName = string.Empty };
            RawMessage grandChild = new InfoMessage("grand child") { MainModuleNumber = 7 };
            child.AddChild(grandChild);
            parent.AddChild(child);

            SubmittedMessageAdapter submitted = MessageForwarder.SubmitMessage(parent);

            SubmittedMessageAdapter submittedChild = submitted.Children.Single();
            Assert.Equal("Warning(100,100,1040)", submittedChild.MessageIdentifier);
            Assert.Equal("CoreTests", submittedChild.SubmittedMessage.Data.ModuleName);
            // The grandchild keeps its explicit main number 7 but still inherits sub number 100.
            Assert.Equal("Info(7,100,1020)", submittedChild.Children.Single().MessageIdentifier);
            Assert.Same(submitted.SubmittedMessage, submittedChild.Parent.SubmittedMessage);
            Assert.Null(submitted.Parent);
            // GetMessages walks the whole tree: parent, child and grandchild give 3.
            Assert.Equal(3, submitted.GetMessages().Count());

            RawMessage orphan = new InfoMessage("orphan") { MainModuleNumber = -1 };
            // Without a parent nothing is inherited, so -1 stays in the identifier.
            Assert.Equal("Info(-1,100,1020)", orphan.Submit().MessageIdentifier);

            // SetParent before Submit attaches the message to that parent; SetParent(null) undoes
            // an earlier SetParent.
            SubmittedMessageAdapter adopted = new InfoMessage("adopted").ToAdapter().SetParent(submittedChild).Submit();
            Assert.Same(submittedChild.SubmittedMessage, adopted.Parent.SubmittedMessage);
            Assert.Null(MessageForwarder.CreateMessage(new InfoMessage("x")).SetParent(submittedChild).SetParent(null).Submit().Parent);
        }
    }

    [Fact]
    public void ContextMessagesFormAStackPerThread()
    {
        using (Gui.Forwarder())
        {
            SubmittedMessageAdapter root = MessageForwarder.CreateRootContextMessage();
            // A root context message's text is a bracketed number, and each new root context gets
            // a larger number.
            Assert.Matches(@"^\[\d+\]$", root.MessageText);
            Assert.Same(root.SubmittedMessage, MessageForwarder.GetContextMessage().SubmittedMessage);
            int counter = int.Parse(root.MessageText.Trim('[', ']'));
            Assert.True(int.Parse(MessageForwarder.CreateRootContextMessage().MessageText.Trim('[', ']')) > counter);

            // SetAsContext pushes the message; later submissions get the current context as
            // parent, so level 2 hangs under level 1 and the warning under level 2.
            SubmittedMessageAdapter level1 = new InfoMessage("level 1").Submit().SetAsContext();
            Assert.Same(level1.SubmittedMessage, MessageForwarder.GetContextMessage().SubmittedMessage);
            SubmittedMessageAdapter level2 = new ErrorMessage("level 2").Submit().SetAsContext();
            Assert.Same(level1.SubmittedMessage, level2.Parent.SubmittedMessage);
            Assert.Same(level2.SubmittedMessage, new WarningMessage("in level 2").Submit().Parent.SubmittedMessage);

            // Setting level 1 again makes it current; with level 2 set on top, RemoveContext
            // returns to level 1.
            level1.SetAsContext();
            Assert.Same(level1.SubmittedMessage, MessageForwarder.GetContextMessage().SubmittedMessage);
            level2.SetAsContext();
            MessageForwarder.RemoveContext();
            Assert.Same(level1.SubmittedMessage, MessageForwarder.GetContextMessage().SubmittedMessage);
            level2.SetAsContext();
            // Removing level 1 while level 2 is on top leaves a context that is neither null nor
            // level 1.
            level1.RemoveContext();
            Assert.NotSame(level1.SubmittedMessage, MessageForwarder.GetContextMessage().SubmittedMessage);
            Assert.NotNull(MessageForwarder.GetContextMessage());

            SubmittedMessageAdapter otherThreadContext = null;
            // A new thread sees no context at all, which shows the stack is kept per thread.
            System.Threading.Thread thread = new System.Threading.Thread(() => otherThreadContext = MessageForwarder.GetContextMessage());
            thread.Start();
            thread.Join();
            Assert.Null(otherThreadContext);

            // Removing a message that was never set as context leaves no context, and removing on
            // an empty stack does not throw.
            new InfoMessage("absent").Submit().RemoveContext();
            Assert.Null(MessageForwarder.GetContextMessage());
            MessageForwarder.RemoveContext();
        }
    }

    [Fact]
    public void ThreadsThatStartTogetherKeepTheirOwnContexts()
    {
        using (Gui.Forwarder())
        {
            SubmittedMessageAdapter context = new InfoMessage("context").Submit();
            int lost = 0;
            for (int round = 0; round < 20; round++)
            {
                // Twenty rounds of 16 threads: the first barrier makes all SetAsContext calls
                // start together, the second makes every thread push before any reads back; lost
                // counts each thread that threw or found no context.
                using (Barrier barrier = new Barrier(16))
                {
                    List<Thread> threads = Enumerable.Range(0, 16).Select(i => new Thread(() =>
                    {
                        barrier.SignalAndWait();
                        Exception failed = Record.Exception(() => context.SetAsContext());
                        barrier.SignalAndWait();
                        SubmittedMessageAdapter own = null;
                        failed = failed ?? Record.Exception(() => { own = MessageForwarder.GetContextMessage(); MessageForwarder.RemoveContext(); });
                        if (failed != null || own == null)
                        {
                            Interlocked.Increment(ref lost);
                        }
                    })).ToList();
                    threads.ForEach(thread => thread.Start());
                    threads.ForEach(thread => thread.Join());
                }
            }
            Assert.Equal(0, lost);
        }
    }

    [Fact]
    public void SeveritiesRankUpToSystemErrorAndQuestionMeetsAll()
    {
        using (Gui.Forwarder())
        {
            SubmittedMessageAdapter root = MessageForwarder.CreateRootContextMessage();
            RawMessage[] all = { new TraceMessage("t"), new InfoMessage("i"), new WarningMessage("w"), new ErrorMessage("e"),
                new SevereErrorMessage("s"), new SystemErrorMessage("y"), new QuestionMessage("q") };
            foreach (RawMessage message in all)
            {
                message.Submit();
            }
            MessageForwarder.RemoveContext();
            // For Trace and Info the result also starts with the root context message itself,
            // which Skip drops; other levels do not include it.
            Func<Severity, string> texts = severity => string.Join("", root.GetMessages(severity).Skip(severity <= Severity.Info ? 1 : 0).Select(m => m.MessageText));
            // The ranking is Trace, Info, Warning, Error, SevereError, SystemError, and the
            // question appears at every level: SystemError leaves "yq", Question leaves only "q".
            Assert.Equal("tiwesyq", texts(Severity.Trace));
            Assert.Equal("iwesyq", texts(Severity.Info));
            Assert.Equal("wesyq", texts(Severity.Warning));
            Assert.Equal("esyq", texts(Severity.Error));
            Assert.Equal("yq", texts(Severity.SystemError));
            Assert.Equal("q", texts(Severity.Question));
            // AnyWarning and AnyError look at the whole tree, while IsWarning and IsError judge
            // only the message itself; child 2 is the warning and child 6, the question, counts as
            // an error.
            Assert.True(root.AnyWarning && root.AnyError);
            Assert.False(root.IsError || root.IsWarning);
            Assert.True(root.Children.ElementAt(2).IsWarning && root.Children.ElementAt(6).IsError);

            // A helper with filter SevereError enumerates only s, y and q, without the root.
            IMessageHelper helper = new torneTec.SystemDesk.Core.Internal.MessageHelper(root.SubmittedMessage) { SeverityFilter = Severity.SevereError };
            Assert.Equal("syq", string.Join("", helper.Cast<SubmittedMessageAdapter>().Select(m => m.MessageText)));
        }
    }

    [Fact]
    public void ThrowIfErrorAndWarningLookAtTheWholeTree()
    {
        using (Gui.Forwarder())
        {
            InfoMessage info = new InfoMessage("fine");
            Assert.Null(Record.Exception(() => { SubmittedMessageAdapter ok = info.Submit(); ok.ThrowIfError(); ok.ThrowIfWarning(); }));

            InfoMessage withWarning = new InfoMessage("parent");
            withWarning.AddChild(new WarningMessage("warn"));
            SubmittedMessageAdapter warned = withWarning.Submit();
            warned.ThrowIfError();
            // A warning child triggers ThrowIfWarning but not ThrowIfError, and the default
            // exception text is "Command aborted with warning(s)".
            Assert.Equal("Command aborted with warning(s)", Assert.Throws<WarningMessageFoundException>(() => warned.ThrowIfWarning()).Message);

            InfoMessage withError = new InfoMessage("parent");
            withError.AddChild(new ErrorMessage("err"));
            SubmittedMessageAdapter failed = withError.Submit();
            // A given text becomes the exception message, and an error child also satisfies
            // ThrowIfWarning.
            Assert.Equal("stop", Assert.Throws<ErrorMessageFoundException>(() => failed.ThrowIfError("stop")).Message);
            Assert.Throws<WarningMessageFoundException>(() => failed.ThrowIfWarning("errors count as warnings"));
        }
    }

    [Fact]
    public void DisplayInBatchModeReturnsTheDefaultButton()
    {
        using (Gui.Forwarder())
        {
            foreach (DialogResultCode code in Enum.GetValues(typeof(DialogResultCode)))
            {
                // In batch mode no dialog is shown; Display returns whatever default button was
                // set, for every code.
                Assert.Equal(code, new QuestionMessage(DialogFormat.YesNo, "?").Submit().SetDefaultButton(code).Display().DialogResult);
            }
            // Displaying several submitted messages returns their displayed adapters in submission
            // order.
            IEnumerable<DisplayedMessageAdapter> shown = MessageForwarder.SubmitMessages(new RawMessage[] { new InfoMessage("a"), new ErrorMessage("b") }).Display();
            Assert.Equal(new[] { "a", "b" }, shown.Select(d => MessageForwarder.ToAdapter(d.DisplayedMessage).MessageText));
        }
    }

    [Fact]
    public void DisplayShowsADialogAndReturnsThePressedButton()
    {
        using (Gui.Forwarder(batchMode: false))
        {
            WarningMessage parent = new WarningMessage(DialogFormat.RetryIgnoreAbort, "disk full");
            parent.AddChild(new InfoMessage("details"));
            SubmittedMessageAdapter submitted = parent.Submit().SetDefaultButton(DialogResultCode.Ignore);
            string identifier = null, text = null, focused = null;
            List<string> children = null;
            DialogResultCode result = DialogResultCode.None;
            // The dialog shows the identifier, the text and one "identifier text" line per child;
            // AcceptButton marks the default button, yet the result is the button actually
            // clicked, Abort.
            List<string> captions = Gui.WhileModal(() => result = submitted.TopMost().ShowDetails().Display().DialogResult, form =>
            {
                identifier = Gui.Find<Label>(form, "IdentifierLabel").Text;
                text = Gui.Find<TextBox>(form, "TextBox").Text;
                children = Gui.Find<ListBox>(form, "DetailsListBox").Items.Cast<string>().ToList();
                focused = ((Button)form.AcceptButton).Name;
                Gui.Click(form, "AbortButton");
            });
            Assert.Equal(DialogResultCode.Abort, result);
            Assert.Equal(new[] { "Found messages" }, captions);
            Assert.Equal("Warning(100,100,1040)", identifier);
            Assert.Equal("disk full", text);
            Assert.Equal(new[] { "Info(100,100,1020) details" }, children);
            Assert.Equal("IgnoreButton", focused);
        }
    }

    [Fact]
    public void TheHelpButtonOfADialogShowsTheMessageHelp()
    {
        string helpFile = Path.Combine(Gui.HelpFolder, "missing-help.chm");
        // The help file does not exist and is registered for 100, 100 and 1040, matching
        // Warning(100,100,1040).
        HelpManager.AddHelpFile(helpFile, 100, 100, 1040, 1040);
        using (Gui.Forwarder(batchMode: false))
        {
            SubmittedMessageAdapter submitted = new WarningMessage("help me").Submit();
            List<string> captions = Gui.WhileModal(() => submitted.Display(), form =>
            {
                if (form.Text == "Found messages")
                {
                    // The Help click blocks until its error box is closed by the else branch on a
                    // later tick; only then is OK clicked.
                    Gui.Click(form, "HelpButton");
                    Gui.Click(form, "OKButton");
                }
                else
                {
                    form.Close();
                }
            });
            Assert.Equal(new[] { "Found messages", "Cannot Open Help File" }, captions);
        }
    }

    [Fact]
    public void TerminateEndsTheModulesLogWithTheLibraryTerminator()
    {
        string logFile;
        using (Gui.Forwarder())
        {
            // The log file is named after the module given to Initialize.
            logFile = MessageForwarder.LogFilePath;
            Assert.EndsWith("CoreTests.log", logFile);
        }
        // Dispose terminates the forwarder, after which the log ends with the terminator line;
        // backslashes are turned into slashes for the path.
        Assert.EndsWith("Command was not recognized." + Environment.NewLine, File.ReadAllText(logFile.Replace('\\', '/')));
    }

    [Fact]
    public void AfterTerminateNothingIsForwarded()
    {
        // After termination Submit returns null, no browser control is created, and GetMessageText
        // falls back to the full type name.
        Gui.Forwarder().Dispose();
        Assert.Null(new InfoMessage("dropped").Submit());
        Assert.Null(MessageForwarder.CreateMessageBrowserControl());
        Assert.Equal(typeof(InfoMessage).FullName, MessageForwarder.GetMessageText(new InfoMessage("x")));
    }

    [Fact]
    public void AFailedConnectIsSilentInBatchModeAndFinal()
    {
        object initialized = Gui.InNewDomain(() =>
        {
            CommandLineManager.BatchMode = true;
            // In batch mode the name containing a null character fails without a dialog, and the
            // second Initialize does not connect either, so no browser control is created; the
            // result travels back through SetData.
            MessageForwarder.Initialize(100, 100, "bad\0name", "1.0");
            MessageForwarder.Initialize(100, 100, "CoreTests", "1.0");
            AppDomain.CurrentDomain.SetData("result", MessageForwarder.CreateMessageBrowserControl() != null);
        });
        Assert.False((bool)initialized);
    }
}
