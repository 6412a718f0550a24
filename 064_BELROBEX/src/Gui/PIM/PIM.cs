/*
 * Represents a configured PIM protocol element in the GUI model and its category node. When
 * children are requested, the PIM object asks the network configurator for its wizard data and
 * walks the selected interfaces. Each interface's VRF is attached as a child of the PIM, and the
 * interfaces that belong to that VRF are registered on the VRF under this PIM's address. PIMType
 * is the category node: it registers an expander group, and its child loading and processing
 * report success without doing any work.
 */
using System.Collections.Generic;
using System.Windows;
using GuiModel.Model.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.PIM
{
    public class PIM : Protocol
    {
        /// <summary>
        /// Only the model, an initial Init LED status and the address reach the base class.
        /// </summary>
        public PIM(Model guimodel, int databaseId, string protocolName, Address protAdd)
            : base(guimodel, EnumLedStatus.Init, protAdd)
        {
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>()
                       {
                           new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                           new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty),
                           new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement),
                       };
        }

        /// <summary>
        /// Builds the child tree from the server's view of the PIM configuration rather than from
        /// the passed list. If the wizard step fails, the error is logged and ElementChildrenLoaded
        /// is left unchanged, so the children do not count as loaded.
        /// </summary>
        public override void ProcessProtocolChilds(List<Address> childs)
        {
            // Create a new wizard data handler
            PIMDataHandler localWizardData = new PIMDataHandler(typeof(PIMWizard).Name);
            localWizardData.CreatedProtocol = ElementAddress;
            // Change to RetrievePIM
            localWizardData.WizardStep = PIMWizardStep.RetrievePIM;

            Cookie cookie = new Cookie() { IsAdmin = true, IsTrusted = true };

            MethodResult mr = MethodResult.OK;
            WCFWizardData wizData = Statics.IWCF_NC.TakeWizardStep(localWizardData.WizardData, cookie, out mr);

            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr + GuiTranslation.Translate(mr.ToString()));
                return;
            }

            // The reply replaces the request handler, so SelectedInterfaces below reflects the
            // returned data.
            localWizardData = new PIMDataHandler(wizData);

            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, PIMInterface> interfaceConfiguration in localWizardData.SelectedInterfaces)
            {
                // An interface whose VRF is not a configured Protocol in the model is skipped.
                Protocol vrf = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(interfaceConfiguration.Key.VRFAddress);
                if (vrf != null)
                {
                    // Clearing first makes each pass rebuild this PIM's entries on the VRF from
                    // scratch. A VRF reached through several interfaces is processed once per
                    // interface, but each pass ends with the same list.
                    vrf.ClearProtocolChilds(ElementAddress);

                    List<Address> vrfInterfaces = new List<Address>();
                    foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, PIMInterface> pimsInInterfacesInVrfAdd in localWizardData.SelectedInterfaces)
                    {
                        // Addresses are matched by their string form. For example, interfaces I1
                        // and I2 in VRF A and I3 in VRF B give the list [I1, I2] while A is being
                        // handled.
                        if (pimsInInterfacesInVrfAdd.Key.VRFAddress.ToString() == vrf.ElementAddress.ToString())
                        {
                            vrfInterfaces.Add(pimsInInterfacesInVrfAdd.Key.InterfaceAddress);
                        }
                    }

                    foreach (Address addr in vrfInterfaces)
                    {
                        IModelElement child = Statics.ItsIModel.ModelGetConfiguredElement<IModelElement>(addr);
                        // Interface addresses that are not found as configured elements are left
                        // out.
                        if (child != null)
                        {
                            vrf.AddProtocolChild(ElementAddress, child);
                        }
                    }

                    AddToChildren(vrf, ref mr);
                }
            }
            ElementChildrenLoaded = true;
        }

        public override void SetExtraContent()
        {
        }
    }

    [OrderAttribute(Order = 310, DisplayNameKey = "PIMType")]
    public class PIMType : ProtocolType
    {

        public PIMType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Init)
        {
            // Registers a generic expander group for this type with the model when the node is
            // created.
            Statics.ItsIModel.AddExpanderGroup(this.GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>()
                       {
                           new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true,
                                         EnumCommand.ncGeneralElementProperty)
                       };
        }

        public override ProtocolCategory ProtocolCategory => ProtocolCategory.Other;

        public override bool LoadProtocolChildren()
        {
            return true;
        }

        public override bool ProcessProtocolChildren()
        {
            return true;
        }
    }
}
