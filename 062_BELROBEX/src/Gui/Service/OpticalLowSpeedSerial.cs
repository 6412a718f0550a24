/*
 * Models one optical low-speed serial service as an element in the GUI model. Both constructors
 * run InitService, which fills the element's address, name and type from the given address,
 * disables assurance and registers a "Generic" expander group. SetExtraContent reads the
 * UsedVIDProperty value through the network configurator interface and shows it as the element's
 * extra content. Dispose detaches child ports before it removes all children. GetDatahandler
 * either wraps the wizard data this service holds or starts an empty handler. The nested property
 * classes bind the VirtualLanName and UsedVIDProperty database properties to text boxes.
 */
namespace BELROBEX.Gui.Service
{
    using System;
    using System.Runtime.CompilerServices;
    using Common;
    using GuiModel;
    using GuiRD;
    using NetworkConfigurator.Service;
    using NetworkConfigurator.ServiceWizard;
    using GUIModel;

    public class OpticalLowSpeedSerial : GUIModel.Service
    {
        public OpticalLowSpeedSerial(Address address, EnumLedStatus status) : base(address, status)
        {
            this.InitService(address);
        }

        public OpticalLowSpeedSerial(Address address, EnumLedStatus status, WCFWizardData wizardData) : base(address, status, wizardData)
        {
            this.InitService(address);
        }

        /// <summary>
        /// Shared by both constructors, so every instance is set up the same way whether or not
        /// wizard data was supplied.
        /// </summary>
        private void InitService(Address address)
        {
            MethodResult result = MethodResult.OK;
            base.AssuranceEnabled = false;
            base.ElementAddress = address;
            // The name is derived from ElementAddress, so this must come after the assignment
            // above.
            base.ElementAddressName = base.ElementAddress.ToString();
            base.ElementType = address.AddressType.ToString();
            // SetExtraContent reads base.ElementAddress, so it has to run only after that has been
            // set.
            this.SetExtraContent();
            // GetType returns the runtime type even through base, so the group is keyed by the
            // actual service class.
            GUIModel.Statics.ItsIModel.AddExpanderGroup(base.GetType(), 0, "Generic", "Generic", true, false, false);
        }

        public override void SetExtraContent()
        {
            MethodResult result = new MethodResult(MethodResult.OK);
            // The value comes back as text whatever its stored type; on failure
            // ElementExtraContent keeps its previous value.
            string virtualLanId = GUIModel.Statics.IWCF_NC.GetPropertyValueAsString(base.ElementAddress, typeof(UsedVIDProperty).Name, GUIModel.Statics.UserCookie, out result);
            if (result.Success)
            {
                base.ElementExtraContent = virtualLanId;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard turns repeated Dispose calls into no-ops.
            if (!base.IsDisposed)
            {
                if (disposing)
                {
                    MethodResult result = new MethodResult(MethodResult.OK);
                    foreach (IModelElement iModelElement in base.GetChildren(ref result).Values)
                    {
                        // Each child Port has its Service_parent reference cleared before removal,
                        // so no port keeps pointing at this disposed service.
                        if (iModelElement is GUIModel.Port)
                        {
                            ((GUIModel.Port)iModelElement).Service_parent = null;
                        }
                    }

                    base.RemoveAllChildren(ref result);
                }

                // This is set even when disposing is false, where the children are not touched.
                base.IsDisposed = true;
            }
        }

        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            WizardDataHandler retValue;
            // createNew gives an empty handler and ignores any stored data; with no stored data
            // and createNew false, the result is null, and callers must handle that.
            if (createNew)
            {
                retValue = new OpticalLowSpeedSerialWizardDataHandler();
            }
            else if (this.ItsWizardData != null)
            {
                retValue = new OpticalLowSpeedSerialWizardDataHandler(this.ItsWizardData);
            }
            else
            {
                retValue = null;
            }

            return retValue;
        }

        /// <summary>
        /// Shows the VirtualLanName property, owned by the network configurator, under the
        /// translated "ServiceEthernetName" label.
        /// </summary>
        public class GuiServiceEthernetName : PropertyGui<string>
        {
            public GuiServiceEthernetName(IModelElement parent, Type type, string expanderDefinition) : base(parent, type, expanderDefinition, typeof(NetworkConfigurator.Service.VirtualLanName).Name, EPropertyOwner.eNc, PropertyType.DatabaseProperty)
            {
                base.PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetName"));
            }

            public override void LoadPropertyBehaviours()
            {
                // The behaviour is string-typed with its indicator on, unlike
                // GuiServiceEthernetId, which uses eint with the indicator off.
                GuiPropertyBehaviour pb = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOn, base.EmPropertyType, null, true, false, 80);
                base.PropertyBehaviours.Add(pb);
            }
        }

        /// <summary>
        /// Binds the same UsedVIDProperty that SetExtraContent reads for the element's extra
        /// content.
        /// </summary>
        public class GuiServiceEthernetId : PropertyGui<int>
        {
            public GuiServiceEthernetId(IModelElement parent, Type type, string expanderDefinition) : base(parent, type, expanderDefinition, typeof(UsedVIDProperty).Name, EPropertyOwner.eNc, PropertyType.DatabaseProperty)
            {
                base.PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetId"));
            }

            public override void LoadPropertyBehaviours()
            {
                GuiPropertyBehaviour pb = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, base.EmPropertyType, null, true, false, 80);
                base.PropertyBehaviours.Add(pb);
            }
        }
    }
}
