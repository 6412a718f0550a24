/*
 * Ethernet service element of the GUI model. Both constructors end in InitService, which fills in
 * the address fields, fetches the extra content from the network configurator and registers one
 * generic expander group holding a name and an ID property. Wizard data is reached through a
 * DatahandlerServiceWizardEthernet, and for child services the handler's ParentService ties this
 * element into the parent's children when data is loaded and unties it on removal. Dispose clears
 * the back-reference of child ports before dropping all children.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.Service {
  public class Ethernet : GUIModel.Service {
    public Ethernet(Address address, EnumLedStatus status)
      : base(address, status) {
      InitService(address);
    }

    public Ethernet(Address address, EnumLedStatus status, WCFWizardData wizardData)
      : base(address, status, wizardData)
      => InitService(address);

    /// <summary>
    /// ElementAddress must be set before SetExtraContent runs, because that call queries the
    /// configurator by ElementAddress.
    /// </summary>
    private void InitService(Address address) {
      ElementAddress = address;
      ElementAddressName = ElementAddress.ToString();
      ElementType = address.AddressType.ToString();
      SetExtraContent();
      // The group is registered under the generic key first so both properties added below, which
      // name the same key, have a group to land in.
      Statics.ItsIModel.AddExpanderGroup(GetType(), 0,
        Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY, true, false, true);
      AddProperty(new GuiServiceEthernetName(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
      AddProperty(new GuiServiceEthernetId(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
    }

    protected override void LoadWizardDataIntoModel(WCFWizardData data) {
      base.LoadWizardDataIntoModel(data);
      // The pattern match both checks and binds the handler; a handler of any other type skips the
      // parent linking.
      if (!(GetDatahandler() is DatahandlerServiceWizardEthernet datahandler))
        return;
      if (IsChildService) {
        ParentServiceAddress = datahandler.ParentService;
        GUIModel.Service configuredElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(ParentServiceAddress);
        // The ContainsKey check keeps repeated loads of the same wizard data from adding this
        // address to the parent twice; a parent not found in the model is silently skipped.
        if (configuredElement != null && !configuredElement.ItsChildren.ContainsKey(ElementAddress))
          configuredElement.ItsChildren.Add(ElementAddress, this);
      }
    }

    public override void RemoveFromContainingElements() {
      base.RemoveFromContainingElements();
      if (!(GetDatahandler() is DatahandlerServiceWizardEthernet datahandler))
        return;
      if (IsChildService) {
        // The parent address is read again from the handler, so removal unlinks from the parent
        // the current wizard data names.
        ParentServiceAddress = datahandler.ParentService;
        GUIModel.Service configuredElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(ParentServiceAddress);
        if (configuredElement != null && configuredElement.ItsChildren.ContainsKey(ElementAddress))
          configuredElement.ItsChildren.Remove(ElementAddress);
      }
    }

    public override void SetExtraContent() {
      MethodResult result = MethodResult.OK;
      // The VLAN ID (UsedVIDProperty) is read as a string; if the call fails, ElementExtraContent
      // keeps whatever value it had before.
      string str = ((IWCFNetworkConfigurator)Statics.IWCF_NC)
        .GetPropertyValueAsString(ElementAddress, typeof(NetworkConfigurator.Service.UsedVIDProperty).Name, Statics.UserCookie, out result);
      if (!result.Success)
        return;
      ElementExtraContent = str;
    }

    protected override void Dispose(bool disposing) {
      // The IsDisposed guard turns repeated calls into no-ops; children are only touched when
      // disposing is true.
      if (!IsDisposed) {
        if (disposing) {
          MethodResult result = MethodResult.OK;
          foreach (IModelElement modelElement in GetChildren(ref result).Values) {
            // Ports drop their Service_parent link so they no longer point at the disposed
            // service.
            if (modelElement is Port)
              ((Port)modelElement).Service_parent = null;
          }
          RemoveAllChildren(ref result);
        }
        IsDisposed = true;
      }
    }

    /// <summary>
    /// Without createNew, the cached handler wins, then a new uncached handler wrapping
    /// ItsWizardData; with createNew, or when neither exists, an empty handler is returned.
    /// </summary>
    public override WizardDataHandler GetDatahandler(bool createNew = false) {
      if (!createNew) {
        if (ItsWizardDataHandler != null)
          return ItsWizardDataHandler;
        if (ItsWizardData != null)
          return new DatahandlerServiceWizardEthernet(ItsWizardData);
      }
      return new DatahandlerServiceWizardEthernet();
    }

    public override void SetDatahandler(WCFWizardData wcfWizardData) {
      ItsWizardDataHandler = new DatahandlerServiceWizardEthernet(wcfWizardData);
    }

    public class GuiServiceEthernetName : PropertyGui<string> {
      public GuiServiceEthernetName(IModelElement parent, Type type, string expanderDefinition)
        : base(parent, type, expanderDefinition, typeof(NetworkConfigurator.Service.VirtualLanName).Name, EPropertyOwner.eNc, PropertyType.DatabaseProperty) {
        PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetName"));
      }

      public override void LoadPropertyBehaviours() {
        PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
          IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff,
          EmPropertyType, maxLength: 80));
      }
    }

    /// <summary>
    /// Bound to UsedVIDProperty, the same property SetExtraContent shows as extra content, and
    /// edited as an int text box.
    /// </summary>
    public class GuiServiceEthernetId : PropertyGui<int> {
      public GuiServiceEthernetId(IModelElement parent, Type type, string expanderDefinition)
        : base(parent, type, expanderDefinition, typeof(NetworkConfigurator.Service.UsedVIDProperty).Name, EPropertyOwner.eNc, PropertyType.DatabaseProperty) {
        PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ServiceEthernetId"));
      }

      public override void LoadPropertyBehaviours() {
        PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
          IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff,
          EmPropertyType, maxLength: 80));
      }
    }
  }
}
