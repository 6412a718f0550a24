/*
 * GUI model element for a voice service. Both constructors run InitService, which records the
 * address, loads the used VID value from the network configurator as extra content, and registers
 * a generic expander group. That group holds two properties: a Reading name property and a
 * WriteThrough id property, each defined by a nested PropertyGui class. The wizard data handler is
 * cached once SetDatahandler is called; otherwise it is built from stored wizard data or created
 * empty. Dispose detaches port children from this service before removing all children.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using DataHandler = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler;
using DataHandlerData = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData;

namespace BELROBEX.Gui.VoiceService
{
    /// <summary>
    /// Derives from the GUI model Service. The nested MasterSlaveMode enum numbers eSlave as 0 and
    /// eMaster as 1 by implicit numbering.
    /// </summary>
    public class VoiceService : GUIModel.Service
    {
        /// <summary>
        /// Master/slave mode
        /// </summary>
        public enum MasterSlaveMode : int
        {
            /// <summary>
            /// Slave
            /// </summary>
            eSlave = 0,
            /// <summary>
            /// Master
            /// </summary>
            eMaster
        };

        /// <summary>
        /// Create a new voice service object.
        /// </summary>
        public VoiceService(Address address, EnumLedStatus status) :
            base(address, status)
        {
            // Both constructors end in InitService, so the wizard-data overload builds the same
            // properties as this one.
            InitService(address);
        }

        /// <summary>
        /// Create a new VoiceServiceGui from WizardData.
        /// </summary>
        public VoiceService(Address address, EnumLedStatus status, WCFWizardData wizardData) :
            base(address, status, wizardData)
        {
            InitService(address);
        }

        /// <summary>
        /// The address fields are set before SetExtraContent, because that method reads
        /// ElementAddress to query the network configurator.
        /// </summary>
        private void InitService(Address address)
        {
            ElementAddress = address;
            ElementAddressName = ElementAddress.ToString();
            // The element type text is the name of the address type.
            ElementType = address.AddressType.ToString();

            SetExtraContent();

            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, Model.GROUP_DEF_GENERIC_KEY, GuiTranslation.Translate("Generic"), true, false, true);
            AddProperty(new GuiServiceEthernetName(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiServiceEthernetId(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
        }


        /// <summary>
        /// SetExtraContent
        /// </summary>
        public override void SetExtraContent()
        {
            MethodResult res = MethodResult.OK;
            // Reads UsedVIDProperty, the same property GuiServiceEthernetId shows, as a string
            // through the WCF network configurator interface with the current user cookie.
            string extraContent = ((IWCFNetworkConfigurator)Statics.IWCF_NC).GetPropertyValueAsString(ElementAddress, typeof(UsedVIDProperty).Name, Statics.UserCookie, out res);


            // On failure, the earlier ElementExtraContent stays unchanged.
            if (res.Success)
            {
                ElementExtraContent = extraContent;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // IsDisposed stops the cleanup from running a second time.
            if (!IsDisposed)
            {
                // Children are handled only when disposing is true; the other path just sets
                // IsDisposed.
                if (disposing)
                {
                    // Dispose only managed resources here.
                    //Childs remove me
                    MethodResult result = MethodResult.OK;
                    // Only Port children are touched here: their back reference to this service is
                    // cleared before all children are removed below.
                    foreach (IModelElement modElem in GetChildren(ref result).Values)
                    {
                        if (modElem is Port)
                        {
                            ((Port)modElem).Service_parent = null;
                        }
                    }

                    this.RemoveAllChildren(ref result);
                }

                // Indicate that dispose has been run (but not finalize).
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Overwrite the standard GetDataHandler-Method.
        /// </summary>
        /// <returns>GuiData(kind of Wizard-Data)</returns>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            // createNew bypasses both the cached handler and the stored wizard data.
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                {
                    return ItsWizardDataHandler;
                }
                else if (ItsWizardData != null)
                {
                    // The as cast yields null when the stored data is not VoiceServiceWizardData,
                    // and that null is what the handler receives.
                    return new DataHandler(ItsWizardData as DataHandlerData);
                }
            }
            return new DataHandler();
        }

        /// <summary>
        /// Set data handler: if we are reconfiguring, then we get some data from Load function
        /// </summary>
        /// <param name="wcfWizardData"></param>
        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            // Replaces the cached handler that GetDatahandler returns while createNew is false.
            // The same as-cast rule applies to the incoming data.
            ItsWizardDataHandler = new DataHandler(wcfWizardData as DataHandlerData);
        }

        /// <summary>
        /// GuiServiceEthernetName
        /// </summary>
        public class GuiServiceEthernetName : PropertyGui<string>
        {
            /// <summary>
            /// GuiServiceEthernetName
            /// </summary>
            /// <param name="parent"></param>
            public GuiServiceEthernetName(IModelElement parent, Type type, string expanderDefinition) :
                base(parent, type, expanderDefinition, typeof(VirtualLanName).Name,
                        EPropertyOwner.eNc, PropertyType.Reading)
            {
                // The label text comes from the translation table under this key.
                PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetName"));
            }

            /// <summary>
            /// LoadPropertyBehaviours
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                // Text box behaviour for the string-typed VirtualLanName property, with the
                // indicator off and 80 as the last argument.
                GuiPropertyBehaviour back = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                                                                     IPropertyImplementationGUI.EGuiType.TextBox,
                                                                     false,
                                                                     true,
                                                                     true,
                                                                     EmType.estring,
                                                                     Common.EIndicatorStatus.eIndicatorOff,
                                                                     EmPropertyType,
                                                                     null,
                                                                     true,
                                                                     false, 80);
                PropertyBehaviours.Add(back);
            }
        }

        /// <summary>
        /// GuiServiceEthernetId
        /// </summary>
        public class GuiServiceEthernetId : PropertyGui<int>
        {

            /// <summary>
            /// GuiServiceEthernetId
            /// </summary>
            /// <param name="parent"></param>
            public GuiServiceEthernetId(IModelElement parent, Type type, string expanderDefinition) :
                base(parent, type, expanderDefinition, typeof(UsedVIDProperty).Name,
                        EPropertyOwner.eNc, PropertyType.WriteThrough)
            {
                PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetId"));
            }


            /// <summary>
            /// LoadPropertyBehaviours
            /// </summary>
            public override void LoadPropertyBehaviours()
            {
                // Same layout as the name property, but typed as int and with the indicator on. It
                // is bound to UsedVIDProperty, which this class reads in WriteThrough mode.
                GuiPropertyBehaviour back = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                                                                     IPropertyImplementationGUI.EGuiType.TextBox,
                                                                     false,
                                                                     true,
                                                                     true,
                                                                     EmType.eint,
                                                                     Common.EIndicatorStatus.eIndicatorOn,
                                                                     EmPropertyType,
                                                                     null,
                                                                     true,
                                                                     false, 80);
                PropertyBehaviours.Add(back);
            }
        }
    }
}
