/*
 * Models a circuit-emulation service element in the GUI. Both constructors run InitService, which
 * stores the address, its text and its type. It then loads the used VID as extra content,
 * registers the generic expander group for this type and adds one editable name property, defined
 * by the nested property class as an NC-owned database string shown in a text box. Dispose
 * detaches child ports from this service before removing all children. The wizard-handler
 * accessors always deal in TdmWizardDataHandler instances.
 */
using System;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Service;


namespace BELROBEX.Gui.Service
{
    public class CircuitEmulation : GUIModel.Service
    {
        /// <summary>
        /// Name property of the service, stored under the VirtualLanName property name as an
        /// NC-owned database property; the constructor gives it a translated label.
        /// </summary>
        public class GuiServiceTdmName : PropertyGui<string>
        {
            public GuiServiceTdmName(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(VirtualLanName).Name, EPropertyOwner.eNc, PropertyType.DatabaseProperty)
            {
                PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetName"));
            }

            public override void LoadPropertyBehaviours()
            {
                // Only one behaviour is registered: a text box in both GUI modes for a string
                // value, with the indicator on.
                GuiPropertyBehaviour guiPropertyBehaviour = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox, false,
                                                                    true, true, EmType.estring, EIndicatorStatus.eIndicatorOn, this.EmPropertyType, null, true, false, 80);

                PropertyBehaviours.Add(guiPropertyBehaviour);
            }
        }

        public CircuitEmulation(Address address, EnumLedStatus status) : base(address, status)
        {
            InitService(address);
        }

        /// <summary>
        /// For when a valid WCFWizardData is availablae.
        /// </summary>
        public CircuitEmulation(Address address, EnumLedStatus status, WCFWizardData wizardData)
            : base(address, status, wizardData)
        {
            InitService(address);
        }

        private void InitService(Address address)
        {
            MethodResult result = MethodResult.OK;

            // ElementAddress must be set before SetExtraContent, which uses it to query the VID.
            ElementAddress = address;
            ElementAddressName = ElementAddress.ToString();
            ElementType = address.AddressType.ToString();

            SetExtraContent();

            // The group has to exist for this type before AddProperty places the name property
            // under the same group key.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY, true, false, true);
            AddProperty(new GuiServiceTdmName(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
        }

        public override void SetExtraContent()
        {
            MethodResult result;
            // If the query fails, ElementExtraContent keeps whatever value it already had.
            string vid = Statics.IWCF_NC.GetPropertyValueAsString(ElementAddress, typeof(UsedVIDProperty).Name, Statics.UserCookie, out result);
            if (result.Success)
                ElementExtraContent = vid;
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    MethodResult result = MethodResult.OK;
                    // Ports have Service_parent cleared before RemoveAllChildren, so a port that
                    // outlives this service no longer points back to it.
                    foreach (IModelElement element in GetChildren(ref result).Values)
                        if (element is Port && (element as Port).Service_parent != null)
                            (element as Port).Service_parent = null;
                    RemoveAllChildren(ref result);
                }
                // IsDisposed is set even when disposing is false, so any later call does nothing.
                IsDisposed = true;
            }
        }


        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {
            // Order of precedence: createNew gives an empty handler, then the cached handler, then
            // a new one over ItsWizardData, then an empty one; the handler built from wizard data
            // is not cached, so each call builds a fresh one.
            if (createNew)
                return new TdmWizardDataHandler();
            else if (ItsWizardDataHandler != null)
                return ItsWizardDataHandler;
            else if (ItsWizardData != null)
                return new TdmWizardDataHandler(ItsWizardData);

            return new TdmWizardDataHandler();
        }

        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            // Replaces any earlier cached handler; GetDatahandler returns this one unless
            // createNew is set.
            ItsWizardDataHandler = new TdmWizardDataHandler(wcfWizardData);
        }
    }
}
