using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A link configured in the network configurator. The model builds the registered link type
    /// (a subclass) with (LinkAddress, link type, link name); connections over the link are kept
    /// in its ContainingElements.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{this.ElementAddress}")]
    public class ConfiguredLink : ElementGui
    {
        public ConfiguredLink(LinkAddress address, string linkType, string linkName)
            : base(address)
        {
            ElementType = linkType;
            LinkName = linkName;
            ElementEnabled = true;
            NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;
            SetExtraContent();
        }

        public string LinkName { get; private set; }

        /// <summary>
        /// The configured nodes that hold the link's two end points (null when not in the model).
        /// </summary>
        public ConfiguredNode SourceNode
        {
            get { return NodeOf((ElementAddress as LinkAddress)?.FirstEndPoint); }
        }

        public ConfiguredNode TargetNode
        {
            get { return NodeOf((ElementAddress as LinkAddress)?.SecondEndPoint); }
        }

        private static ConfiguredNode NodeOf(Address endPoint)
        {
            for (Address address = endPoint; address != null; address = address.ParentAddress)
            {
                if (address.AddressType == AddressType.NodeAddress)
                {
                    return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                }
            }

            return null;
        }

        /// <summary>
        /// Only another ConfiguredLink with an equal, non-null address counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var link = obj as ConfiguredLink;
            return ElementAddress != null && link != null && ElementAddress.Equals(link.ElementAddress);
        }

        public override int GetHashCode()
        {
            return ElementAddress.GetHashCode();
        }
    }
}
