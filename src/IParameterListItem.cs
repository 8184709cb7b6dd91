using System;
using System.Runtime.InteropServices;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    ///     Main interface for the items in the global parameter list.
    /// </summary>
    public interface IParameterListItem
    {
        /// <summary>
        ///     Gets or sets the information about a link.
        /// </summary>
        /// <value>The detailed information about a link.</value>
        [DispId(1)]
        string LinkInfo { get; set; }

        /// <summary>
        ///     Gets the type of the parameter.
        /// </summary>
        /// <value>The type of the parameter.</value>
        [DispId(2)]
        ParameterType ParameterType { get; }

        /// <summary>
        ///     Gets or sets the value of the parameter list item.
        /// </summary>
        /// <value>Actual value of the parameter.</value>
        [DispId(3)]
        Object Value { get; set; }
    }
}
