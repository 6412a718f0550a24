using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A protocol of the network configurator, a child of its ProtocolType. The model builds the
    /// registered protocol (a subclass) with (Model, database id, name, Address); its settings are
    /// the wizard data that its GUI wizard retrieves.
    /// </summary>
    public abstract class Protocol : ElementGui
    {
        protected Protocol(Model guimodel, EnumLedStatus status, Address protocolAddress) : base(protocolAddress)
        {
            ElementStatus = status;
            NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;
            SetExtraContent();
        }

        /// <summary>
        /// The protocol type this protocol is a child of.
        /// </summary>
        public ProtocolType ProtocolType
        {
            get { return ElementParent as ProtocolType; }
        }

        /// <summary>
        /// Gets the protocol's wizard data through its wizard and loads it into the model; nothing
        /// changes when the protocol has no wizard or the wizard cannot retrieve it.
        /// </summary>
        public virtual void RetrieveData()
        {
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(GetType().Name);
            if (wizard == null)
            {
                return;
            }
            wizard.ElementAddress = ElementAddress;
            WCFWizardData data;
            if (wizard.RetrieveData(out data) && data != null)
            {
                SetDatahandler(data);
                ItsWizardData = data;
            }
        }

        /// <summary>
        /// Builds the children of a protocol whose type processes them itself
        /// (ProtocolType.ProcessProtocolChildren); nothing to build here.
        /// </summary>
        public virtual void ProcessProtocolChilds(List<Address> childs)
        {
        }

        /// <summary>
        /// Removes the children that the given protocol (for example OSPF or PIM on a VRF) hung
        /// under this one.
        /// </summary>
        public virtual void ClearProtocolChilds(Address protocolAddress)
        {
            protocolChilds.Remove(protocolAddress);
        }

        /// <summary>
        /// Hangs a child under this protocol for the given protocol.
        /// </summary>
        public virtual void AddProtocolChild(Address protocolAddress, IModelElement child)
        {
            List<IModelElement> childs;
            if (!protocolChilds.TryGetValue(protocolAddress, out childs))
            {
                childs = new List<IModelElement>();
                protocolChilds[protocolAddress] = childs;
            }
            childs.Add(child);
        }

        private readonly Dictionary<Address, List<IModelElement>> protocolChilds = new Dictionary<Address, List<IModelElement>>();
    }
}
