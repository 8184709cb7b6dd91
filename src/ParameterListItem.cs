namespace torneTec.SystemDesk.Core
{
    using System;

    /// <summary>
    /// Class of a Basic parameter list item.
    /// </summary>
    public class ParameterListItem : IParameterListItem
    {
        /// <summary>
        /// Null marks a plain parameter. Any non-null string, including an empty one, makes the
        /// item a link.
        /// </summary>
        private string linkInfo;
        private object paramValue;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterListItem(object value)
        {
            // linkInfo stays null, so ParameterType reports Parameter.
            paramValue = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterListItem(object value, string linkInfo)
        {
            paramValue = value;
            this.linkInfo = linkInfo;
        }
        #endregion

        #region IParameterListItem Members

        /// <summary>
        /// Gets or sets the Link info.
        /// </summary>
        /// <value>Link info as string.</value>
        public string LinkInfo
        {
            get
            {
                return linkInfo;
            }
            set
            {
                // Setting null turns the item back into a plain parameter.
                linkInfo = value;
            }
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <value>Type of the parameter.</value>
        public ParameterType ParameterType
        {
            get
            {
                // Only null is tested, so an empty link string still counts as a link.
                if (linkInfo != null)
                {
                    return torneTec.SystemDesk.Core.ParameterType.Link;
                }
                else
                {
                    return torneTec.SystemDesk.Core.ParameterType.Parameter;
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameter's value.
        /// </summary>
        /// <value>Value as object.</value>
        public object Value
        {
            get
            {
                return paramValue;
            }
            set
            {
                paramValue = value;
            }
        }
        #endregion
    }
}
