/*
 * Tests three static services: ThreadingHelper's one-object-per-thread cache, MainThreadInvoker's
 * marshalling of delegates to the thread that ran Init, and UserTransactionManager's stack of
 * nested transactions with its started and finished events. The invoker test runs in a new
 * application domain, whose name decides whether calls are marshalled, and it drives its own STA
 * message loop. Each transaction test that subscribes handlers removes them in a finally block, so
 * no handler records another test's transactions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using Xunit;

public class ThreadingTests
{
    /// <summary>
    /// Empty type, used only as ThreadingHelper's type argument.
    /// </summary>
    private class PerThread
    {
    }

    [Fact]
    public void ThreadingHelperKeepsOneObjectPerThread()
    {
        // Counts factory calls. The final count of 1 shows that the repeated call reused the
        // cached object and that the other thread never ran this factory.
        int created = 0;
        Func<PerThread> create = () => { created++; return new PerThread(); };
        PerThread first = ThreadingHelper<PerThread>.GetThreadSpecificObject(create);
        Assert.Same(first, ThreadingHelper<PerThread>.GetThreadSpecificObject(create));
        Assert.Same(first, ThreadingHelper<PerThread>.GetThreadSpecificObject());
        PerThread other = null;
        // The second thread passes no factory, yet it gets a non-null object distinct from first,
        // so the helper creates one per thread by itself.
        Thread thread = new Thread(() => other = ThreadingHelper<PerThread>.GetThreadSpecificObject());
        thread.Start();
        thread.Join();
        Assert.NotNull(other);
        Assert.NotSame(first, other);
        Assert.Equal(1, created);
    }

    /// <summary>
    /// Each expected string lists the thread of the three invoker calls. In a domain named tests
    /// they run on the caller; in one named SystemDesk tests they run on the loop thread.
    /// </summary>
    [Theory]
    [InlineData("tests", "caller,caller,caller")]
    [InlineData("SystemDesk tests", "ui,ui,ui")]
    public void MainThreadInvokerMarshalsToTheUiThreadOnlyInSystemDesk(string domainName, string expected)
    {
        Assert.Equal(expected, Gui.InNewDomain(InvokeWhileTheUiThreadRuns, domainName));
    }

    /// <summary>Calls the invoker from this thread while another thread, which ran Init, runs its message loop.</summary>
    private static void InvokeWhileTheUiThreadRuns()
    {
        // ready keeps the caller from invoking before Init has run on the loop thread and ui has
        // been captured.
        ManualResetEvent ready = new ManualResetEvent(false);
        int uiThread = 0;
        SynchronizationContext ui = null;
        Thread uiLoop = new Thread(() =>
        {
            uiThread = Thread.CurrentThread.ManagedThreadId;
            MainThreadInvoker.Init();
            ui = SynchronizationContext.Current;
            ready.Set();
            Application.Run();
        });
        uiLoop.SetApartmentState(ApartmentState.STA);
        uiLoop.Start();
        ready.WaitOne();
        int caller = Thread.CurrentThread.ManagedThreadId;
        // Labels the current thread as ui, caller or other, so the result shows where each action
        // ran.
        Func<string> where = () => Thread.CurrentThread.ManagedThreadId == uiThread ? "ui"
            : Thread.CurrentThread.ManagedThreadId == caller ? "caller" : "other";
        List<string> threads = new List<string>();
        // The three calls cover Invoke without arguments, Invoke with an argument passed on to the
        // delegate, and BeginInvoke.
        MainThreadInvoker.Invoke(new Action(() => threads.Add(where())));
        MainThreadInvoker.Invoke(new Action<List<string>>(list => list.Add(where())), threads);
        ManualResetEvent done = new ManualResetEvent(false);
        MainThreadInvoker.BeginInvoke(new Action(() => { threads.Add(where()); done.Set(); }));
        // BeginInvoke may return before its action runs, so the test waits for it. The 10-second
        // limit keeps a lost call from hanging the run.
        done.WaitOne(10000);
        // Application.ExitThread ends the loop of the thread that calls it, so it is posted to the
        // loop thread.
        ui.Post(state => Application.ExitThread(), null);
        uiLoop.Join(10000);
        AppDomain.CurrentDomain.SetData("result", string.Join(",", threads));
    }
}

public class UserTransactionTests
{
    [Fact]
    public void NestedTransactionsFireTheirEventsInOrder()
    {
        List<string> events = new List<string>();
        // The count recorded here shows that a transaction is already counted when its started
        // event fires (started 0 1), and is already removed when its finished event fires
        // (finished 1 1).
        UserTransactionManager.UserTransactionHandler started = t => events.Add("started " + t.Level + " " + UserTransactionManager.Transactions.Count);
        UserTransactionManager.UserTransactionHandler userStarted = t => events.Add("user started " + t.Level);
        UserTransactionManager.UserTransactionHandler readWriteStarted = t => events.Add("rw started " + t.Level);
        UserTransactionManager.UserTransactionHandler finished = t => events.Add("finished " + t.Level + " " + UserTransactionManager.Transactions.Count);
        UserTransactionManager.UserTransactionHandler userFinished = t => events.Add("user finished " + t.Level);
        UserTransactionManager.UserTransactionHandler readWriteFinished = t => events.Add("rw finished " + t.Level);
        UserTransactionManager.TransactionStarted += started;
        UserTransactionManager.UserTransactionStarted += userStarted;
        UserTransactionManager.ReadAndWriteUserTransactionStarted += readWriteStarted;
        UserTransactionManager.TransactionFinished += finished;
        UserTransactionManager.UserTransactionFinished += userFinished;
        UserTransactionManager.ReadAndWriteUserTransactionFinished += readWriteFinished;
        try
        {
            // The default-typed outer transaction raises the read-and-write events. User-level
            // events come only for the outermost transaction, so the read-only inner one at level
            // 1 adds just started and finished.
            using (UserTransaction outer = UserTransactionManager.CreateTransaction())
            {
                // Without a name, the transaction name contains the calling test method's name.
                Assert.Contains("NestedTransactionsFireTheirEventsInOrder", outer.Name);
                using (UserTransaction inner = UserTransactionManager.CreateTransaction("inner", UserTransactionType.ReadOnly))
                {
                    Assert.Equal(1, inner.Level);
                    Assert.Equal(2, UserTransactionManager.Transactions.Count);
                }
            }
        }
        finally
        {
            UserTransactionManager.TransactionStarted -= started;
            UserTransactionManager.UserTransactionStarted -= userStarted;
            UserTransactionManager.ReadAndWriteUserTransactionStarted -= readWriteStarted;
            UserTransactionManager.TransactionFinished -= finished;
            UserTransactionManager.UserTransactionFinished -= userFinished;
            UserTransactionManager.ReadAndWriteUserTransactionFinished -= readWriteFinished;
        }
        Assert.Equal(new[]
        {
            "started 0 1", "user started 0", "rw started 0", "started 1 2",
            "finished 1 1", "finished 0 0", "user finished 0", "rw finished 0"
        }, events);
    }

    [Fact]
    public void ReadOnlyOuterTransactionSkipsTheReadAndWriteEvents()
    {
        List<string> events = new List<string>();
        UserTransactionManager.UserTransactionHandler readWrite = t => events.Add("rw");
        UserTransactionManager.UserTransactionHandler user = t => events.Add("user");
        UserTransactionManager.ReadAndWriteUserTransactionStarted += readWrite;
        UserTransactionManager.UserTransactionStarted += user;
        try
        {
            // A read-only outermost transaction raises the user event but not the read-and-write
            // one.
            UserTransactionManager.CreateTransaction("read", UserTransactionType.ReadOnly).Dispose();
        }
        finally
        {
            UserTransactionManager.ReadAndWriteUserTransactionStarted -= readWrite;
            UserTransactionManager.UserTransactionStarted -= user;
        }
        Assert.Equal(new[] { "user" }, events);
    }

    [Fact]
    public void AStartHandlerThatThrowsLeavesNoTransactionBehind()
    {
        UserTransactionManager.UserTransactionHandler refuse = t => { throw new InvalidOperationException("refused"); };
        using (UserTransactionManager.CreateTransaction("outer"))
        {
            UserTransactionManager.TransactionStarted += refuse;
            try
            {
                // The handler's exception surfaces from CreateTransaction. The single remaining
                // entry shows that the refused inner transaction was not left on the stack.
                Assert.Throws<InvalidOperationException>(() => UserTransactionManager.CreateTransaction("inner"));
            }
            finally
            {
                UserTransactionManager.TransactionStarted -= refuse;
            }
            Assert.Single(UserTransactionManager.Transactions);
        }
        Assert.Empty(UserTransactionManager.Transactions);
    }

    [Fact]
    public void DisposingOutOfOrderThrowsAndKeepsTheTransaction()
    {
        UserTransaction outer = UserTransactionManager.CreateTransaction("outer");
        UserTransaction inner = UserTransactionManager.CreateTransaction("inner");
        // Disposing outer while inner is open throws an exception naming both levels and names,
        // and both transactions stay on the stack.
        Exception exception = Assert.ThrowsAny<Exception>(() => outer.Dispose());
        Assert.Equal("TransactionMismatchException", exception.GetType().Name);
        Assert.Equal("Trying to pop transaction 0 : outer while in transaction 1 : inner", exception.Message);
        Assert.Equal(2, UserTransactionManager.Transactions.Count);
        inner.Dispose();
        outer.Dispose();
        // Disposing a finished transaction a second time does not throw.
        outer.Dispose();
        Assert.Empty(UserTransactionManager.Transactions);
    }
}
