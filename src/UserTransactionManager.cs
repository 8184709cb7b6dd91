using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    ///     SystemDesk transaction manager. Call <see cref="CreateTransaction" /> to create a transaction (needed for find,
    ///     split, change connected variable, etc.)
    /// </summary>
    public class UserTransactionManager
    {
        /// <summary>
        /// Each thread keeps its own transaction stack; the field starts null on every thread, so
        /// it is read only through Transactions.
        /// </summary>
        [ThreadStatic] private static List<UserTransaction> transactions;

        /// <summary>
        ///     Gets all transaction information
        /// </summary>
        public static List<UserTransaction> Transactions
        {
            get
            {
                // Copy to a local so the ThreadStatic field is read once and the lazy list is
                // created once per thread.
                List<UserTransaction> transactions = UserTransactionManager.transactions;

                if (transactions == null)
                {
                    transactions = new List<UserTransaction>();
                    UserTransactionManager.transactions = transactions;
                }

                return transactions;
            }
        }

        /// <summary>
        ///     Event for transaction start, will be fired after each call to <see cref="CreateTransaction(string)" />
        /// </summary>
        public static event UserTransactionManager.UserTransactionHandler TransactionStarted = userTransaction => { };

        /// <summary>
        ///     Event for transaction end, will be fired after <see cref="UserTransaction.Dispose" />
        /// </summary>
        public static event UserTransactionManager.UserTransactionHandler TransactionFinished = userTransaction => { };

        /// <summary>
        ///     Event, fired after transaction has been started and it is the first user transaction
        /// </summary>
        public static event UserTransactionManager.UserTransactionHandler UserTransactionStarted = userTransaction => { };

        /// <summary>
        ///     Event, fired after transaction has been finished and it is the first user transaction
        /// </summary>
        public static event UserTransactionManager.UserTransactionHandler UserTransactionFinished = userTransaction => { };

        /// <summary>
        ///     Event, fired after transaction has been started and it is the first user transaction and its type is
        ///     UserTransactionType.ReadAndWrite
        /// </summary>
        public static event UserTransactionManager.UserTransactionHandler ReadAndWriteUserTransactionStarted = userTransaction => { };

        /// <summary>
        ///     Event, fired after transaction has been finished and it is the first user transaction and its type is
        ///     UserTransactionType.ReadAndWrite
        /// </summary>
        public static event UserTransactionManager.UserTransactionHandler ReadAndWriteUserTransactionFinished = userTransaction => { };

        /// <summary>
        /// TransactionStarted fires for every level; the User and ReadAndWrite events fire only for
        /// the outermost transaction at level 0.
        /// </summary>
        private static void FireTransactionHasStartedEvents(UserTransaction userTransaction)
        {
            // The events start with an empty handler, so the null check only matters if a
            // subscriber removes that initial handler.
            if (UserTransactionManager.TransactionStarted != null)
            {
                UserTransactionManager.TransactionStarted(userTransaction);
            }

            // first user transaction
            if (userTransaction.Level == 0)
            {
                if (UserTransactionManager.UserTransactionStarted != null)
                {
                    UserTransactionManager.UserTransactionStarted(userTransaction);
                }

                // ReadAndWrite handlers run after the general user start handler, so they can rely
                // on it having run.
                if (userTransaction.Type == UserTransactionType.ReadAndWrite)
                {
                    if (UserTransactionManager.ReadAndWriteUserTransactionStarted != null)
                    {
                        UserTransactionManager.ReadAndWriteUserTransactionStarted(userTransaction);
                    }
                }
            }
        }

        public delegate void UserTransactionHandler(UserTransaction userTransaction);

        /// <summary>
        /// Mirrors the start order: TransactionFinished first for every level, then the level 0
        /// events, and the ReadAndWrite one last.
        /// </summary>
        internal static void FireTransactionHasFinishedEvents(UserTransaction userTransaction)
        {
            if (UserTransactionManager.TransactionFinished != null)
            {
                UserTransactionManager.TransactionFinished(userTransaction);
            }

            // last user transaction
            if (userTransaction.Level == 0)
            {
                if (UserTransactionManager.UserTransactionFinished != null)
                {
                    UserTransactionManager.UserTransactionFinished(userTransaction);
                }

                if (userTransaction.Type == UserTransactionType.ReadAndWrite)
                {
                    if (UserTransactionManager.ReadAndWriteUserTransactionFinished != null)
                    {
                        UserTransactionManager.ReadAndWriteUserTransactionFinished(userTransaction);
                    }
                }
            }
        }

        /// <summary>
        ///     Creates a new transaction and sets readonly to false
        /// </summary>
        /// <param name="type">UserTransactionType</param>
        /// <returns>the new transaction</returns>
        public static UserTransaction CreateTransaction(UserTransactionType type = UserTransactionType.ReadAndWrite)
        {
            // Frame 1 is the method that called CreateTransaction and frame 2 is its caller;
            // inlining or a call from the entry method can leave frame 2 without a method and make
            // GetMethod null, which leaves its part of the name empty.
            StackFrame createdBy = new StackFrame(1);
            MethodBase createdByMethod = createdBy.GetMethod();
            StackFrame calledBy = new StackFrame(2);
            MethodBase calledByMethod = calledBy.GetMethod();

            // Example: "Transaction from:\r\n=> A.B::Save()\r\n==> A.C::OnClick".
            string transactionName = string.Format(
                "Transaction from:\r\n=> {0}::{1}()\r\n==> {2}::{3}",
                createdByMethod.DeclaringType,
                createdByMethod.Name,
                calledByMethod?.DeclaringType,
                calledByMethod?.Name);

            return UserTransactionManager.CreateTransaction(transactionName, type);
        }

        /// <summary>
        ///     Creates a new transaction and sets readonly to false
        /// </summary>
        /// <param name="name">Sets the transaction name</param>
        /// <param name="type">UserTransactionType</param>
        /// <returns>the new transaction</returns>
        public static UserTransaction CreateTransaction(string name, UserTransactionType type = UserTransactionType.ReadAndWrite)
        {
            // The level is the current stack depth, so the first open transaction gets level 0 and
            // a nested one gets 1.
            int level = UserTransactionManager.Transactions.Count;
            UserTransaction transaction = new UserTransaction(name, level, type);
            UserTransactionManager.Transactions.Add(transaction);
            // The events fire only after the add, so handlers already see the new transaction in
            // Transactions; if a handler throws, the transaction is taken out again.
            try
            {
                UserTransactionManager.FireTransactionHasStartedEvents(transaction);
            }
            catch
            {
                UserTransactionManager.Transactions.Remove(transaction);
                throw;
            }
            return transaction;
        }
    }
}
