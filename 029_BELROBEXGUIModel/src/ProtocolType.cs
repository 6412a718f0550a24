using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A protocol type of the network configurator (MSTP, MRP, VRF, ...): the parent of its
    /// protocols. The model builds the registered type (a subclass) with (Model, Address).
    /// </summary>
    public abstract class ProtocolType : ElementGui
    {
        protected ProtocolType(Address elementAddress, EnumLedStatus status) : base(elementAddress)
        {
            ElementStatus = status;
            ElementType = "ProtocolType";
            NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;
            SetExtraContent();
        }

        /// <summary>
        /// The category under which the protocol list shows this type.
        /// </summary>
        public virtual ProtocolCategory ProtocolCategory
        {
            get { return ProtocolCategory.Other; }
        }

        /// <summary>
        /// Configuration is supported by every protocol type; the monitoring modes only by the
        /// types that say so.
        /// </summary>
        public virtual bool SupportsProtocolListMode(ProtocolListMode protocolListMode)
        {
            return protocolListMode == ProtocolListMode.Config;
        }

        /// <summary>
        /// Both child hooks return false here; a protocol type whose protocols have children
        /// overrides them: LoadProtocolChildren to load them as model elements, ProcessProtocolChildren
        /// to let the protocol build them itself (Protocol.ProcessProtocolChilds).
        /// </summary>
        public virtual bool LoadProtocolChildren()
        {
            return false;
        }

        public virtual bool ProcessProtocolChildren()
        {
            return false;
        }
    }
}
