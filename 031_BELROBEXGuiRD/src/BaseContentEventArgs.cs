using System;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Genereric event args used to pass on a BaseContentControl with an eventhandler.
    /// </summary>
    public class BaseContentEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor and has no setter, so handlers receive exactly what the
        /// sender passed, null included.
        /// </summary>
        private BaseContentControl baseContent;

        /// <summary>
        /// Gets the base content.
        /// </summary>
        /// <value>
        /// The base content.
        /// </value>
        public BaseContentControl BaseContent
        {
            get { return baseContent; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseContentEventArgs"/> class with content
        /// </summary>
        /// <param name="content">The base content.</param>
        public BaseContentEventArgs(BaseContentControl content)
        {
            this.baseContent = content;
        }

        #endregion Constructor
    }
}
