namespace torneTec.SystemDesk.Core.Enumerations
{
    /// <summary>
    ///     Represents a link type.
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        ///     Represents no link.
        /// </summary>
        None = 0,

        /// <summary>
        ///     Represents a URI link.
        /// </summary>
        URL = 1,

        /// <summary>
        ///    Represents an entity link .
        /// </summary>
        Entity = 2,
    }
}
