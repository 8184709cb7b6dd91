namespace torneTec.SystemDesk.Core
{
    using System;
    using System.Linq;
    using torneTec.SystemDesk.Core.Enumerations;
    using torneTec.SystemDesk.Core.Exceptions;

    /// <summary>
    /// Represents a single user transaction
    /// </summary>
    /// <remarks>Use 'using' statement to wrap user transaction context.</remarks>
    public class UserTransaction : IDisposable
    {
        private bool disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the user transaction.</param>
        /// <param name="level">Level in the capacities menu.</param>
        /// <param name="type">Specific user transaction type.</param>
        /// <remarks>Only used from 'UserTransactionManager.CreateUserTransaction' method.</remarks>
        internal UserTransaction(string name, int level, UserTransactionType type)
        {
            // StartTime is local time.
            ID = Guid.NewGuid();
            StartTime = DateTime.Now;
            Name = name;
            Level = level;
            Type = type;
        }

        /// <summary>
        /// Gets ID of the transactin.
        /// </summary>
        /// <value>Uniqu transaction Guid.</value>
        public Guid ID { get; private set; }

        /// <summary>
        /// Gets Start time of the transaction/
        /// </summary>
        /// <value>Start time of the transaction.</value>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets name of the transaction. Ful name is "Start was triggerg from " 
        /// </summary>
        /// <value>All user transaction should pass Name fron caller to this function.</value>
        public String Name { get; private set; }

        /// <summary>
        /// Gets Level of user transactions in the project item user transactioin history.
        /// </summary>
        /// <value>Level number.</value>
        public int Level { get; private set; }

        /// <summary>
        /// Gets User transaction type.
        /// </summary>
        /// <value>User transaction type.</value>
        public UserTransactionType Type { get; private set; }

        /// <summary>
        /// Standard Dispose pattern
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Not reached when the order check throws, so the finalizer still runs later with
            // false.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Custom dispose
        /// </summary>
        /// <param name="disposing">Flag</param>
        public void Dispose(bool disposing)
        {
            // A second Dispose after success does nothing.
            if (disposed)
            {
                return;
            }

            // Explicit dispose
            if (disposing)
            {
                // Last throws InvalidOperationException if the list is empty.
                UserTransaction currentTransaction = UserTransactionManager.Transactions.Last();

                // Transactions must end in reverse order of creation, which nested using blocks
                // guarantee.
                if (currentTransaction == this)
                {
                    UserTransactionManager.Transactions.Remove(currentTransaction);
                    // Listeners are notified only after removal, so the finished transaction is no
                    // longer in the list.
                    UserTransactionManager.FireTransactionHasFinishedEvents(currentTransaction);
                }
                else
                {
                    // disposed stays false, so the transaction stays listed and a later Dispose
                    // can retry.
                    throw new TransactionMismatchException(currentTransaction, this);
                }
            }

            // Clean up any resources being used
            disposed = true;
        }

        /// <summary>
        /// Call custom dispose in finalizer as well
        /// </summary>
        ~UserTransaction()
        {
            // With false, the finalizer skips list removal and events; an undisposed transaction
            // stays in the list.
            Dispose(false);
        }
    }
}
