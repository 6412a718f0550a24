/*
 * Wraps a CutLinkInsertNodeWizardData so wizard steps can read and write its fields through typed
 * properties. Every data-backed property goes through CastedWizardData to the object held in
 * WizardData, so the handler keeps no copy of its own. LoadWizardData rejects null or mistyped
 * data, runs the base load, and then copies the list fields and ApplySuccess across. InvolvedPorts
 * and GetLinkAddress derive their values from the stored port mappings.
 */
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;


namespace BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard
{
    public class CutLinkInsertNodeWizardDataHandler : WizardDataHandler, ICutLinkInsertNodeWizardDataHandler
    {
        #region IWizardDataHandler Methods

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new CutLinkInsertNodeWizardData(type);
        }

        public CutLinkInsertNodeWizardDataHandler(WCFWizardData data)
        {
            LoadWizardData(data);
        }

        public CutLinkInsertNodeWizardDataHandler()
        {
        }

        public override void LoadWizardData(WCFWizardData wizardData)
        {
            // Both checks throw a plain Exception before anything is assigned, so a rejected
            // object leaves the handler's current data untouched.
            if (wizardData == null)
                throw new System.Exception("WizardData is null!");

            if (!(wizardData is CutLinkInsertNodeWizardData))
                throw new System.Exception("Invalid WizardData object. Wrong type.");

            base.LoadWizardData(wizardData);

            CutLinkInsertNodeWizardData castedWizardData = (CutLinkInsertNodeWizardData)wizardData;

            // These setters write through CastedWizardData into the object in WizardData, which is
            // why they run after the base load.
            PortTerminationList = castedWizardData.PortTerminationList;
            LspLabels = castedWizardData.LspLabels;
            AvailableLinks = castedWizardData.AvailableLinks;
            AvailableNodes = castedWizardData.AvailableNodes;
            AvailablePorts = castedWizardData.AvailablePorts;
            AvailableCutLinkPorts = castedWizardData.AvailableCutLinkPorts;
            AvailableModifyLspLabelNodes = castedWizardData.AvailableModifyLspLabelNodes;
            // AvailableConnectionPorts is backed by the data's AvailablePorts property, so this
            // line stores the same list again.
            AvailableConnectionPorts = castedWizardData.AvailablePorts;
            InvolvedNodes = castedWizardData.InvolvedNodes;
            ApplySuccess = castedWizardData.ApplySuccess;
        }

        #endregion

        private CutLinkInsertNodeWizardData CastedWizardData
        {
            // Returns null when WizardData is null or holds another type, and each data-backed
            // property below then throws NullReferenceException.
            get { return WizardData as CutLinkInsertNodeWizardData; }
        }

        public CutLinkInsertNodeWizardStep WizardStep
        {
            // The stored step is a plain int, and the cast does no range check, so an int outside
            // the enum comes back as an unnamed enum value.
            get { return (CutLinkInsertNodeWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        public Address CutLinkAddress
        {
            get { return CastedWizardData.CutLinkAddress; }
            set { CastedWizardData.CutLinkAddress = value; }
        }

        public Address InsertNodeAddress
        {
            get { return CastedWizardData.InsertNodeAddress; }
            set { CastedWizardData.InsertNodeAddress = value; }
        }

        public List<PortMapping> PortTerminationList
        {
            get { return CastedWizardData.PortTerminationList; }
            set { CastedWizardData.PortTerminationList = value; }
        }

        public Address ModifyLspLabelNodeAddress
        {
            get { return CastedWizardData.ModifyLspLabelNodeAddress; }
            set { CastedWizardData.ModifyLspLabelNodeAddress = value; }
        }

        public List<LspLabel> LspLabels
        {
            get { return CastedWizardData.LspLabels; }
            set { CastedWizardData.LspLabels = value; }
        }

        public List<Address> AvailableLinks
        {
            get { return CastedWizardData.AvailableLinks; }
            set { CastedWizardData.AvailableLinks = value; }
        }

        public List<Address> AvailableNodes
        {
            get { return CastedWizardData.AvailableNodes; }
            set { CastedWizardData.AvailableNodes = value; }
        }

        public List<Address> AvailableCutLinkPorts
        {
            get { return CastedWizardData.AvailableCutLinkPorts; }
            set { CastedWizardData.AvailableCutLinkPorts = value; }
        }

        /// <summary>
        /// Another name for the data's AvailablePorts list; reading or writing it affects that same
        /// list.
        /// </summary>
        public List<Address> AvailableConnectionPorts
        {
            get { return CastedWizardData.AvailablePorts; }
            set { CastedWizardData.AvailablePorts = value; }
        }

        public List<Address> AvailableModifyLspLabelNodes
        {
            get { return CastedWizardData.AvailableModifyLspLabelNodes; }
            set { CastedWizardData.AvailableModifyLspLabelNodes = value; }
        }

        public List<Address> InvolvedNodes
        {
            get { return CastedWizardData.InvolvedNodes; }
            set { CastedWizardData.InvolvedNodes = value; }
        }

        public List<Address> InvolvedPorts
        {
            // Builds a new list on each call from each mapping's two ports, existing then
            // inserted, so two mappings yield four addresses. Null ports are kept, and a null
            // PortTerminationList throws.
            get { return PortTerminationList.SelectMany(m=>m.Ports).ToList(); }
        }
        
        public bool ApplySuccess
        {
            get { return CastedWizardData.ApplySuccess; }
            set { CastedWizardData.ApplySuccess = value; }
        }

        public LinkAddress GetLinkAddress(PortMapping mapping, BELROBEX.NetworkConfigurator.Interface.IWanLink link)
        {
            // Orients the link address to match the given link: if the existing-node port is the
            // link's FromPort it goes first, otherwise the inserted-node port goes first. For
            // example, mapping (A, B) gives A to B when FromPort is A, and B to A when FromPort is
            // C.
            if (mapping.PortOnExistingNode.Equals(link.FromPort.Address))
                return Address.CreateLinkAddress(mapping.PortOnExistingNode, mapping.PortOnInsertedNode);
            return Address.CreateLinkAddress( mapping.PortOnInsertedNode, mapping.PortOnExistingNode);
        }
    }
}
