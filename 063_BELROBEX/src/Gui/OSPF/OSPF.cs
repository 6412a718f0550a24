/*
 * Represents an OSPF protocol instance in the GUI model and keeps its VRF and interface children
 * in step with the network configurator service. ProcessProtocolChilds sends the RetreiveOSPF
 * wizard step for this element's address and rebuilds an OSPFDataHandler from the reply. For each
 * selected VRF found in the model, it clears the VRF's children under this protocol, binds the
 * interfaces whose VRF address matches, and adds the VRF as a child. SetExtraContent shows the
 * autonomous system value fetched from the service. GetDatahandler returns the cached handler, one
 * rebuilt from stored wizard data, or a new one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.OSPF
{
    public class OSPF : Protocol
    {
        #region Standard

        /// <summary>
        /// Only the model, an Active LED status and the address reach the base constructor; the
        /// element starts out showing as active.
        /// </summary>
        public OSPF(Model guimodel, int databaseId, String protocolName, Address protAdd) : base(guimodel, EnumLedStatus.Active, protAdd)
        {
            //For documentation purposes, this contructor calls the Base class constructor not default version
        }


        /// <summary>
        /// Each of the three entries is enabled, and each label comes from GuiTranslation, so the
        /// menu text follows the current language.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement)
            };
        }

        public override void ProcessProtocolChilds(List<Address> childs)
        {
            // TakeWizardStep overwrites this through its out parameter; the OK value is only a
            // starting value.
            MethodResult result = MethodResult.OK;

            // The handler is keyed by the wizard type's name, and CreatedProtocol and WizardStep
            // are stored in its WizardData, which is the payload sent to the service.
            var ospfDatahandler = new OSPFDataHandler(typeof (OSPFWizard).Name);
            ospfDatahandler.CreatedProtocol = ElementAddress;
            ospfDatahandler.WizardStep = OSPFWizardStep.RetreiveOSPF;
            
            // The service returns updated wizard data, and the outcome is reported in result.
            var resultWCFDataHandler = ((IWCFNetworkConfigurator)Statics.IWCF_NC).TakeWizardStep(ospfDatahandler.WizardData, Statics.UserCookie, out result);

            // On failure the method returns before ElementChildrenLoaded is set, so the children
            // are not marked as loaded.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                return;
            }

            // The handler is replaced with one built from the service reply, so SelectedVRFs and
            // SelectedInterfaces hold the returned selection rather than the request.
            ospfDatahandler = new OSPFDataHandler(resultWCFDataHandler);
            //OSPF VRFs
            foreach (var vrf in ospfDatahandler.SelectedVRFs)
            {
                // VRF keys are addresses; a VRF with no configured element in the model is skipped
                // entirely.
                var vrfElement = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(vrf.Key);

                if (vrfElement != null)
                {
                    // Children stored under this protocol's address are cleared before they are
                    // rebound, so the bindings come only from the current reply.
                    vrfElement.ClearProtocolChilds(ElementAddress);

                    // get the interface addresses
                    var interfaceAddresses = new List<Address>();
                    foreach (var ospfInterface in ospfDatahandler.SelectedInterfaces)
                    {
                        var VrfInterface = ospfInterface.Value;

                        // Addresses are compared through their string forms; an interface whose
                        // VRF address text differs from this VRF's address text belongs to another
                        // VRF and is skipped.
                        if (VrfInterface.VrfAddress.ToString()==vrfElement.ElementAddress.ToString())
                        {
                            interfaceAddresses.Add(VrfInterface.InterfaceAddress);
                        }
                    }

                    //bind the interfaces to the VRF
                    foreach (var intAddress in interfaceAddresses)
                    {
                        //posible that one intAddress interface is OSPF enabled for various VRFs
                        var interfElement = Statics.ItsIModel.ModelGetConfiguredElement<IModelElement>(intAddress);
                        // Interface addresses with no configured model element are dropped without
                        // binding.
                        if (interfElement != null)
                        {
                            vrfElement.AddProtocolChild(ElementAddress, interfElement);
                        }
                    }

                    // The VRF is attached as a child of this protocol only after its interfaces
                    // have been bound under this protocol's address.
                    AddToChildren(vrfElement, ref result);

                }
            }

            // This is set once every VRF has been processed, even when none of them were found in
            // the model.
            ElementChildrenLoaded = true;
        }

        public override void SetExtraContent()
        {
            MethodResult result = MethodResult.OK;
            // The property is identified by the nested AutonomousSystemProperty type's name, and
            // its value is returned as a string.
            var autonomousSystemValue = ((IWCFNetworkConfigurator)Statics.IWCF_NC).GetPropertyValueAsString(ElementAddress, 
                typeof(BELROBEX.NetworkConfigurator.OSPF.OSPF.AutonomousSystemProperty).Name,
                Statics.UserCookie,
                out result);
            // On failure ElementExtraContent keeps whatever value it already had.
            if (result.Success)
               ElementExtraContent = autonomousSystemValue;
        }

        public override WizardDataHandler GetDatahandler(bool createNew = false)
        { 
            // With createNew, any cached handler or stored wizard data is ignored and an empty
            // handler is returned.
            if (createNew==true)
            {
                return new OSPFDataHandler();
            }
            else
            {
                // Order of preference: the cached handler, then a handler built from the stored
                // wizard data, then a new empty one.
                if (ItsWizardDataHandler != null)
                    return ItsWizardDataHandler;

                if (ItsWizardData != null)
                    return new OSPFDataHandler(((ItsWizardData as OSPFWizardData)));
                else
                    return new OSPFDataHandler();
            }
        }


        #endregion
    }

}
