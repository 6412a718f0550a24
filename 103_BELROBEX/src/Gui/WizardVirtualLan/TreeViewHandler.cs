/*
 * Supplies the virtual LAN wizard's tree with the ports under each node. GetChildren runs a
 * findFreePorts wizard step through the model to list a node's free ports, and in modify mode it
 * also adds ports already inserted in the wizard data. GetCheckedChildren returns only those
 * inserted ports, and only in modify mode. The remaining members give the address name as the item
 * name, name ordering, no extra items and an invisible LED status.
 */
using BELROBEX.GuiRD;
using BELROBEX.WizardVirtualLan;
using System;
using System.Collections.Generic;
using BELROBEX.GUIModel;


namespace BELROBEX.Gui.WizardVirtualLan
{
	public class TreeViewHandler : ITreeViewHandler
	{
		readonly GuiWizard guiWizardData;
		public TreeViewHandler(GuiWizard data)
		{
			guiWizardData = data;
		}

		public bool GetChildren(ElementTreeViewItemViewModel parent, out List<IElement> children)
		{
			children = new List<IElement>();

			// Only node items have children; any other item yields false and an empty list.
			if (parent.Element.ElementAddress.AddressType != BELROBEX.Common.AddressType.NodeAddress)
				return false;

			Common.MethodResult methodResult;
		    Common.Address nodeAddress = parent.Element.ElementAddress;

			// The step is set to findFreePorts and the available port list is cleared before the
			// wizard data is sent to the model.
			var handler = new VirtualLanWizardDataHandler(guiWizardData.WizardData) {VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.findFreePorts};
		    handler.ClearAvailablePorts();
                
			WCFWizardData wizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out methodResult);
			// If the step fails, the returned data is not loaded and the ports are read from the
			// handler as it stands.
			if (methodResult.Success)
                handler.LoadWizardData(wizardData);

			List<Common.Address> availablePorts = new List<Common.Address>(handler.GetAvailablePorts(nodeAddress));
		    availablePorts.Sort(Statics.ElementAddressCompare);

			if(guiWizardData.ModifyAction)
			{
				// In modify mode, ports already inserted for this node are added when the
				// free-port list lacks them; parent addresses are matched by their string form,
				// and the list is sorted again afterwards.
				foreach (Common.Address port in handler.InsertedPorts)
				{
					if(port.ParentAddress.ToString() == nodeAddress.ToString() && !availablePorts.Contains(port))
					{
						availablePorts.Add(port);
					}
				}
				availablePorts.Sort(Statics.ElementAddressCompare);
			}

			// Each address is resolved to its configured element and added in sorted address
			// order.
			foreach (Common.Address portAddress in availablePorts)
			{
				IElement ieTemp = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(portAddress);
				children.Add(ieTemp);
			}

			// Returns true only if at least one port was listed.
			return children.Count != 0;
		}

        public bool GetCheckedChildren(ElementTreeViewItemViewModel parent, out List<IElement> children)
        {
            children = new List<IElement>();
            // Outside modify mode nothing is pre-checked, so the list stays empty.
            if (!guiWizardData.ModifyAction)
                return false;

            if (parent.Element.ElementAddress.AddressType != BELROBEX.Common.AddressType.NodeAddress)
                return false;

            Common.Address checkedNodeAddress = parent.Element.ElementAddress;

            var handler = new VirtualLanWizardDataHandler(guiWizardData.WizardData);
            foreach (Common.Address port in handler.InsertedPorts)
            {
                if (port.ParentAddress.ToString() == checkedNodeAddress.ToString())
                {

                    IElement ieTemp = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(port);
                    children.Add(ieTemp);
                }
            }

            return children.Count != 0;
        }

        public virtual IComparer<IElement> GetSort => Statics.ElementNameCompare;

	    public virtual string GetItemName(IElement parent)
	    {
            return parent.ElementAddressName;
	    }
		
		public virtual bool ExtraItemsAvailable => false;

	    public virtual String GetItemExtraName(IElement element, IElement parent = null)
	    {
            return "";
	    }

		public virtual EnumLedStatus GetItemStatus(IElement element)
		{ return EnumLedStatus.Invisible; }
   }
}
