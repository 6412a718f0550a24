/*
 * Supplies the wizard's tree view with the ports that can be picked under each node and, when an
 * existing LAN is being modified, the ports it already uses. GetChildren runs a findFreePorts
 * wizard step through the model on the current wizard data. It then adds back that node's inserted
 * ports so they can still be shown. GetCheckedChildren reads the same inserted ports to mark them
 * as chosen. Both answer only for node addresses and return false when they produce no elements.
 * Items are named by address name, sorted by name, and have no extra name and an invisible status
 * LED.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.WizardExternalLan;

namespace BELROBEX.Gui.WizardExternalLan
{
	public class TreeViewHandler : ITreeViewHandler
	{
		private readonly GuiWizard guiWizardData;

		public TreeViewHandler(GuiWizard data)
		{
			guiWizardData = data;
		}

		public bool GetChildren(ElementTreeViewItemViewModel parent, out List<IElement> children)
		{
			children = new List<IElement>();
			if (parent.Element.ElementAddress.AddressType != AddressType.NodeAddress)
			{
				return false;
			}
			MethodResult result;
			Address nodeAddress = parent.Element.ElementAddress;
			// The step is set to findFreePorts and the old port list cleared before the model
			// call, so only the list this call returns is read afterwards. If the call fails,
			// nothing is loaded and the ports are read from the cleared data.
			ExternalLanWizardDataHandler externalLanWizardDataHandler = new ExternalLanWizardDataHandler(guiWizardData.WizardData);
			externalLanWizardDataHandler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.findFreePorts;
			externalLanWizardDataHandler.ClearAvailablePorts();
			WCFWizardData result2 = Statics.ItsIModel.WizardStep(externalLanWizardDataHandler.WizardData, out result);
			if (result.Success)
			{
				externalLanWizardDataHandler.LoadWizardData(result2);
			}
			List<Address> addresses = new List<Address>(externalLanWizardDataHandler.GetAvailablePorts(nodeAddress));
			addresses.Sort(Statics.ElementAddressCompare);
			// Inserted ports whose parent is this node and that the free list lacks are added,
			// then the list is sorted again. Parents are compared by their string form.
			if (guiWizardData.ModifyAction)
			{
				foreach (Address address2 in externalLanWizardDataHandler.InsertedPorts)
				{
					if (address2.ParentAddress.ToString() == nodeAddress.ToString() && !addresses.Contains(address2))
					{
						addresses.Add(address2);
					}
				}
				addresses.Sort(Statics.ElementAddressCompare);
			}
			using (List<Address>.Enumerator enumerator2 = addresses.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					Address address3 = enumerator2.Current;
					// Each address is resolved to its configured element, and whatever the model
					// returns is added.
					IElement item = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address3);
					children.Add(item);
				}
			}
			return children.Count != 0;
		}

		public bool GetCheckedChildren(ElementTreeViewItemViewModel parent, out List<IElement> children)
		{
			children = new List<IElement>();
			// Checked children exist only when modifying, since only then does InsertedPorts hold
			// a LAN's current ports.
			if (!guiWizardData.ModifyAction)
			{
				return false;
			}
			if (parent.Element.ElementAddress.AddressType != AddressType.NodeAddress)
			{
				return false;
			}
			Address address = parent.Element.ElementAddress;
			ExternalLanWizardDataHandler externalLanWizardDataHandler = new ExternalLanWizardDataHandler(guiWizardData.WizardData);
			foreach (Address address2 in externalLanWizardDataHandler.InsertedPorts)
			{
				if (address2.ParentAddress.ToString() == address.ToString())
				{
					IElement item = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address2);
					children.Add(item);
				}
			}
			return children.Count != 0;
		}

		public virtual IComparer<IElement> GetSort
		{
			get { return Statics.ElementNameCompare; }
		}

		public virtual string GetItemName(IElement parent)
		{
			return parent.ElementAddressName;
		}

		public virtual bool ExtraItemsAvailable { get { return false; } }
		public virtual string GetItemExtraName(IElement element, IElement parent = null)
		{
			return "";
		}

		public virtual EnumLedStatus GetItemStatus(IElement element)
		{
			return EnumLedStatus.Invisible;
		}
	}
}
