using System;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkConfigurator.Port
{
    /// <summary>
    /// Base for physical ports that can join a link; derived ports override LinkType to name the
    /// link type their slot accepts.
    /// </summary>
    public abstract class FrontPort : BELROBEX.NetworkConfigurator.Layer2.NCPort, IFrontPort
    {
        #region Private members

        /// <summary>
        /// Field holding a reference to a Link that the Port is a part of.
        /// </summary>
        private ILink myLink;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FrontPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
            : base(nc, networkElementData, parent)
        { }

        /// <summary>
        /// Will return the type that is allowed to be put in the slot the port is in.
        /// </summary>
        public virtual System.Type LinkType
        {
            get
            {
                // Null means no link type is named, unless a subclass overrides this.
                return null;
            }
        }

        public ILink MyLink
        {
            get
            {
                return myLink;
            }
            // Assigned as given, null included.
            set
            {
                myLink = value;
            }
        }
    }
}
