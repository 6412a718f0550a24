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
        /// The ports at the two end points of the link's address (null for a link known by name only)
        /// and the nodes that hold them.
        /// </summary>
        public Port SourcePort => Statics.ItsIModel.ModelGetConfiguredElement<Port>((ElementAddress as LinkAddress)?.FirstEndPoint);

        public Port TargetPort => Statics.ItsIModel.ModelGetConfiguredElement<Port>((ElementAddress as LinkAddress)?.SecondEndPoint);

        public IElement SourceNode => SourcePort?.GetNode();

        public IElement TargetNode => TargetPort?.GetNode();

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
