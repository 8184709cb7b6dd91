namespace torneTec.SystemDesk.Core
{
    /// <summary>
    ///     This type indicates what type of values are expected
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// Parameter holds a plain value; Link holds link information.
        /// </summary>
        Parameter = 0,
        Link = 1,
    }
}
