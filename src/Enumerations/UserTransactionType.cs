namespace torneTec.SystemDesk.Core.Enumerations
{
    /// <summary>
    ///     The User Transaction type.
    /// </summary>
    public enum UserTransactionType
    {
        /// <summary>
        ///     User Transaction for read and write
        /// </summary>
        ReadAndWrite,

        /// <summary>
        ///     User Transaction for read only
        /// </summary>
        ReadOnly,
    }
}
