using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Special
{
    /// <summary>
    ///     Main interface needed to create a link storage manager.
    /// </summary>
    public interface IParameterLinkManager
    {
        /// <summary>
        ///     Returns if this store supports the link type.
        /// </summary>
        /// <param name="linkType">The link type.</param>
        /// <returns>True, if the link type is supported.</returns>
        bool SupportsLinkType(LinkType linkType);

        /// <summary>
        ///     Encodes the URL for storing it in a specific storage format.
        /// </summary>
        /// <param name="urlAsObject">The URL as object to encode.</param>
        /// <returns>Encoded URL.</returns>
        string EncodeParameterLinkInfo(object urlAsObject);

        /// <summary>
        ///     Occurs if the context menu of a parameter list view is about to be shown.
        /// </summary>
        /// <param name="message">Message holder instance.</param>
        /// <param name="parameter">Current selected parameter.</param>
        /// <param name="contextMenuStrip">Context menu of the parameter list view.</param>
        void AddContextMenuItems(IMessage message, IParameterListItem parameter, ContextMenuStrip contextMenuStrip);
    }
}
