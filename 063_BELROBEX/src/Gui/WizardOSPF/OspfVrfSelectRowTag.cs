/*
 * Row tag for an OSPF VRF selection list that can carry a remark explaining why its row cannot be
 * chosen, and builds its display text from the element's address type.
 */
using BELROBEX.Common;
using BELROBEX.Gui.VRF;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;

namespace BELROBEX.Gui.WizardOSPF
{
    public class OspfVrfSelectRowTag : ElementRowTag
    {
        public OspfVrfSelectRowTag(IElement itsElement, IElement parent = null, bool usePairId = true, bool showLongPosition = false, string extra = "", string extraId = "") : base(itsElement, parent, usePairId, showLongPosition, extra, extraId)
        {
        }

        private string notSelectableRemark;
        public string NotSelectableRemark
        {
            get { return notSelectableRemark; }
            set
            {
                notSelectableRemark = value;
                // Raising the change notification lets bound views show a new remark as soon as it
                // is set.
                OnPropertyChanged("NotSelectableRemark");
            }
        }

        /// <summary>
        /// Protocol addresses and port addresses get their own format; any other address type keeps
        /// the base naming.
        /// </summary>
        public override void UpdateElementDisplayName()
        {
            if(ItsElement.ElementAddress.AddressType == AddressType.ProtocolAddress)
            {
                // The element name is followed by the VRF data handler's selected owner in
                // parentheses, so name "A" with owner "B" displays as "A (B)".
                ElementDisplayName = ItsElement?.GetElementName() + " (" + (((ItsElement as VirtualRouter).GetDatahandler() as IVrfDataHandler).SelectedOwner) + ")";
            }
            else if (ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                // Port addresses show the node, card and port name instead of the element name.
                ElementDisplayName = ItsElement.GetNodeCardPortName();
            }
            else
            {
                base.UpdateElementDisplayName();
            }
        }
    }
}
