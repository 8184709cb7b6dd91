namespace torneTec.SystemDesk.Core.Exceptions {
  /// <summary>
  /// Exception that occurs if a transaction is popped which is not the current one
  /// </summary>
  internal class TransactionMismatchException : BaseException {
    /// <summary>
    /// Constructor with the current and the popped transaction
    /// </summary>
    /// <param name="currentTransaction">The current transaction</param>
    /// <param name="poppedTransaction">The popped transaction</param>
    public TransactionMismatchException(UserTransaction currentTransaction, UserTransaction poppedTransaction)
      : base(string.Format("Trying to pop transaction {0} : {1} while in transaction {2} : {3}",
          poppedTransaction.Level, poppedTransaction.Name, currentTransaction.Level, currentTransaction.Name)) {
    }
  }
}
