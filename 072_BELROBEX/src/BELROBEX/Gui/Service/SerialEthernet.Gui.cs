/*
 * Models a serial-over-Ethernet service and its service type in the GUI. Both service constructors
 * run InitService. InitService records the element's address, reads the VID from the network
 * configurator into the extra content, and registers a generic expander holding a name and an id
 * property bound to database properties. The wizard data handler is taken from a cached handler
 * first, then built from stored wizard data, and otherwise created empty. Dispose detaches child
 * ports before removing them. SerialEthernetType reports layer 2 and offers a one-item context
 * menu.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;
using System.Collections.Generic;

namespace BELROBEX.Gui.Service
{
    public class SerialEthernet : BELROBEX.GUIModel.Service
    {
        public enum MasterSlaveMode
        {
            eSlave,
            eMaster
        }

        public SerialEthernet(Address address, EnumLedStatus status)
            : base(address, status)
        {
            InitService(address);
        }

        public SerialEthernet(Address address, EnumLedStatus status, WCFWizardData wizardData)
            : base(address, status, wizardData)
        {
            InitService(address);
        }

        /// <summary>
        /// ElementAddress must be assigned before SetExtraContent runs, because SetExtraContent
        /// uses it as the key of its configurator query.
        /// </summary>
        private void InitService(Address address)
        {
            var result = MethodResult.OK;

            ElementAddress = address;
            ElementAddressName = ElementAddress.ToString();
            ElementType = address.AddressType.ToString();

            SetExtraContent();

            // Inizializza le proprietà grafiche
            Statics.ItsIModel.AddExpanderGroup(this.GetType(), 0, Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY,
                true, false, true);

            // Both properties go into the generic group registered just above. The name is bound
            // to the VirtualLanName database property and the id to UsedVIDProperty, the same
            // value SetExtraContent reads.
            AddProperty(new GuiServiceEthernetName(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiServiceEthernetId(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
        }

        /// <summary>
        /// Queries UsedVIDProperty as a string through the configurator, using the current user
        /// cookie.
        /// </summary>
        public override void SetExtraContent()
        {
            var result = MethodResult.OK;

            //Imposto il VID nella proprietà extra
            var index = ((IWCFNetworkConfigurator)Statics.IWCF_NC).GetPropertyValueAsString(ElementAddress, typeof(NetworkConfigurator.Service.UsedVIDProperty).Name, Statics.UserCookie, out result);
            // On a failed query ElementExtraContent is left as it was, so the previous value stays
            // displayed.
            if (result.Success)
            {
                this.ElementExtraContent = index;
            }
        }

        /// <summary>
        /// Child cleanup runs only when disposing is true, but IsDisposed is set in both cases. A
        /// second call does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    var result = MethodResult.OK;
                    foreach (IModelElement child in GetChildren(ref result).Values)
                    {
                        // Children that are not ports are skipped. Each port loses its
                        // back-reference to this service before RemoveAllChildren detaches it.
                        var port = child as Port;
                        if (port != null)
                        {
                            port.Service_parent = null;
                        }
                    }
                    RemoveAllChildren(ref result);
                }
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Lookup order when createNew is false: the handler cached by SetDatahandler, then a new
        /// handler wrapping ItsWizardData, then an empty handler. Passing true always yields an
        /// empty handler.
        /// </summary>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                {
                    return ItsWizardDataHandler;
                }
                if (ItsWizardData != null)
                {
                    return new SerialEthernetWizardDataHandler(ItsWizardData as global::SerialEthernetWizardData);
                }
            }
            return new SerialEthernetWizardDataHandler();
        }

        /// <summary>
        /// Caches the handler so that later GetDatahandler(false) calls return this same instance.
        /// </summary>
        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            ItsWizardDataHandler = new SerialEthernetWizardDataHandler(wcfWizardData as global::SerialEthernetWizardData);
        }

        public class GuiServiceEthernetName : PropertyGui<String>
        {
            public GuiServiceEthernetName(IModelElement parent, Type type, String expanderDefinition)
                : base(parent, type, expanderDefinition, typeof(NetworkConfigurator.Service.VirtualLanName).Name,
                EPropertyOwner.eNc, PropertyType.DatabaseProperty)
            {
                PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetName"));
            }

            public override void LoadPropertyBehaviours()
            {
                // Read as a string text box with the indicator on. It differs from the id
                // property's behaviour only in data type and indicator status.
                var propGuiBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.estring,
                EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(propGuiBehaviour);
            }
        }

        public class GuiServiceEthernetId : PropertyGui<int>
        {
            public GuiServiceEthernetId(IModelElement parent, Type type, String expanderDefinition)
                : base(parent, type, expanderDefinition, typeof(NetworkConfigurator.Service.UsedVIDProperty).Name,
                EPropertyOwner.eNc, PropertyType.DatabaseProperty)
            {
                PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetId"));
            }

            public override void LoadPropertyBehaviours()
            {
                var propGuiBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.eint,
                EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(propGuiBehaviour);
            }
        }
    }

    /// <summary>
    /// Service-type node for serial-over-Ethernet. Its constructor registers the generic expander
    /// group for this type.
    /// </summary>
    public class SerialEthernetType : GUIModel.ServiceType
    {
        public SerialEthernetType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.CriticalAlarm)
        {
            Statics.ItsIModel.AddExpanderGroup(this.GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY,
                true, false, true);
        }

        /// <summary>
        /// The menu has a single entry, which issues the general element-property command.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> itemList = new List<AMenuItem>();
            itemList.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true,
                EnumCommand.ncGeneralElementProperty));
            return itemList;
        }

        public override EWhichServiceType WhichServiceType
        {
            get
            {
                return EWhichServiceType.layer2;
            }
        }

        // Sempre true
        public override Boolean LoadServiceChildren()
        {
            return true;
        }

        // Sempre false
        public override Boolean ProcessServiceChildren()
        {
            return false;
        }
    }
}
