using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using Xunit;

public class ThreadingTests
{
    private class PerThread
    {
    }

    [Fact]
    public void ThreadingHelperKeepsOneObjectPerThread()
    {
        int created = 0;
        Func<PerThread> create = () => { created++; return new PerThread(); };
        PerThread first = ThreadingHelper<PerThread>.GetThreadSpecificObject(create);
        Assert.Same(first, ThreadingHelper<PerThread>.GetThreadSpecificObject(create));
        Assert.Same(first, ThreadingHelper<PerThread>.GetThreadSpecificObject());
        PerThread other = null;
        Thread thread = new Thread(() => other = ThreadingHelper<PerThread>.GetThreadSpecificObject());
        thread.Start();
        thread.Join();
        Assert.NotNull(other);
        Assert.NotSame(first, other);
        Assert.Equal(1, created);
    }

    [Fact]
    public void MainThreadInvokerRunsDelegatesOnTheCallerOutsideSystemDesk()
    {
        MainThreadInvoker.Init();
        int caller = Thread.CurrentThread.ManagedThreadId;
        List<int> threads = new List<int>();
        MainThreadInvoker.Invoke(new Action(() => threads.Add(Thread.CurrentThread.ManagedThreadId)));
        MainThreadInvoker.BeginInvoke(new Action(() => threads.Add(Thread.CurrentThread.ManagedThreadId)));
        MainThreadInvoker.Invoke(new Action<int>(value => threads.Add(value)), 42);
        Assert.Equal(new[] { caller, caller, 42 }, threads);
    }

    [Fact]
    public void MainThreadInvokerMarshalsToTheUiThreadInSystemDesk()
    {
        Assert.Equal("marshalled", Gui.InNewDomain(MarshalInSystemDeskDomain, "SystemDesk tests"));
    }

    private static void MarshalInSystemDeskDomain()
    {
        ManualResetEvent ready = new ManualResetEvent(false);
        int uiThread = 0;
        Thread ui = new Thread(() =>
        {
            uiThread = Thread.CurrentThread.ManagedThreadId;
            MainThreadInvoker.Init();
            ready.Set();
            Application.Run();
        });
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ready.WaitOne();
        int invoked = 0, begun = 0, withArgument = 0;
        MainThreadInvoker.Invoke(new Action(() => invoked = Thread.CurrentThread.ManagedThreadId));
        MainThreadInvoker.Invoke(new Action<int>(value => withArgument = value + Thread.CurrentThread.ManagedThreadId), 1000);
        ManualResetEvent done = new ManualResetEvent(false);
        MainThreadInvoker.BeginInvoke(new Action(() => { begun = Thread.CurrentThread.ManagedThreadId; done.Set(); }));
        done.WaitOne(10000);
        MainThreadInvoker.Invoke(new Action(Application.ExitThread));
        ui.Join(10000);
        bool marshalled = invoked == uiThread && begun == uiThread && withArgument == uiThread + 1000
            && uiThread != Thread.CurrentThread.ManagedThreadId;
        AppDomain.CurrentDomain.SetData("result", marshalled ? "marshalled" : "ran on " + invoked + "/" + begun + ", ui " + uiThread);
    }
}

public class UserTransactionTests
{
    [Fact]
    public void NestedTransactionsFireTheirEventsInOrder()
    {
        List<string> events = new List<string>();
        UserTransactionManager.UserTransactionHandler started = t => events.Add("started " + t.Level);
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
            using (UserTransaction outer = UserTransactionManager.CreateTransaction())
            {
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
            "started 0", "user started 0", "rw started 0", "started 1",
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
    public void DisposingOutOfOrderThrowsAndKeepsTheTransaction()
    {
        UserTransaction outer = UserTransactionManager.CreateTransaction("outer");
        UserTransaction inner = UserTransactionManager.CreateTransaction("inner");
        Exception exception = Assert.ThrowsAny<Exception>(() => outer.Dispose());
        Assert.Equal("TransactionMismatchException", exception.GetType().Name);
        Assert.Equal("Trying to pop transaction 1 : inner while in transaction 0 : outer", exception.Message);
        Assert.Equal(2, UserTransactionManager.Transactions.Count);
        inner.Dispose();
        outer.Dispose();
        outer.Dispose();
        Assert.Empty(UserTransactionManager.Transactions);
    }
}
