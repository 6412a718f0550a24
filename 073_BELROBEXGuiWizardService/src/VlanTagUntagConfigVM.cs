/*
 * Turns one port's EthernetPortVlanTagUntagConfig into the display strings of a table row. The
 * constructor resolves the port element and sets each text once. Each ingress field becomes the
 * translated tag text when its mode is Tag and the drop text for any other mode. The egress mode
 * is translated through a switch, and the egress VLAN text also depends on whether the service is
 * VLAN-based.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardService
{
    public class VlanTagUntagConfigVM : BaseControl
	{
        /// <summary>
        /// Resolved from the config's port address. HandleFollowMe checks it for null before
        /// looking for it in the graph.
        /// </summary>
        public IElement ItsElement { get; private set; }

        public string IngressUntagged { get; private set; }
        public string IngressPrioTag { get; private set; }
        public string IngressDoubleTag { get; private set; }
        public string EgressMode { get; private set; }
        public string EgressVlanId { get; private set; }
        public EthernetServiceBasePropertiesControlVM ItsParentVM { get; private set; }

        /// <summary>
        /// Both texts are translated once for each instance, when it is constructed.
        /// </summary>
        private readonly string dropString = GuiTranslation.Translate("VlanTagUntagDrop", ModuleType.MainApp);
        private readonly string tagString = GuiTranslation.Translate("VlanTagUntagTag", ModuleType.MainApp);

        public VlanTagUntagConfigVM( DatahandlerServiceWizardEthernet handler ,EthernetPortVlanTagUntagConfig vlanTagUntagConfig, EthernetServiceBasePropertiesControlVM itsParentVM)
		{
            ItsElement = Statics.ItsIModel.ModelGetConfiguredElement<Port>(vlanTagUntagConfig.PortAddress);
            // Example: an untagged-ingress mode of Tag shows tagString; every other mode shows
            // dropString.
            IngressUntagged = vlanTagUntagConfig.IngressConvertUntagged == EthernetDefines.IngressConvertMode.Tag ? tagString : dropString;
            IngressPrioTag = vlanTagUntagConfig.IngressConvertPriotagged == EthernetDefines.IngressConvertMode.Tag ? tagString : dropString;
            IngressDoubleTag = vlanTagUntagConfig.IngressConvertDoubletagged == EthernetDefines.IngressConvertMode.Tag ? tagString : dropString;
            EgressMode = TranslatedEgressConvertMode( vlanTagUntagConfig.EgressConvertMode);
            EgressVlanId = GetEgressVlanIdByConvertString(vlanTagUntagConfig.EgressConvertMode, vlanTagUntagConfig.EgressConvertVlan, handler.VlanBased);
            ItsParentVM = itsParentVM;
        
        }

        /// <summary>
        /// Any mode not listed, such as a value added to the enum later, yields the untranslated
        /// text "unknown".
        /// </summary>
        private string TranslatedEgressConvertMode( EthernetDefines.VlanTagConversionMode mode)
        {
            string transConvertMode = "unknown";
            switch ( mode )
            {
                case  EthernetDefines.VlanTagConversionMode.Keep :
                    transConvertMode = GuiTranslation.Translate("VlanTagUntagModeKeep", ModuleType.MainApp);
                    break;
                case EthernetDefines.VlanTagConversionMode.Untag:
                    transConvertMode = GuiTranslation.Translate("VlanTagUntagModeUntag", ModuleType.MainApp);
                    break;
                case EthernetDefines.VlanTagConversionMode.PriorityTag:
                    transConvertMode = GuiTranslation.Translate("VlanTagUntagModePrioTag", ModuleType.MainApp);
                    break;
                case EthernetDefines.VlanTagConversionMode.DoubleTag:
                    transConvertMode = GuiTranslation.Translate("VlanTagUntagModeDoubleTag", ModuleType.MainApp);
                    break;
                case EthernetDefines.VlanTagConversionMode.OtherTag:
                    transConvertMode =GuiTranslation.Translate("VlanTagUntagModeOtherTag", ModuleType.MainApp);
                    break;
                case EthernetDefines.VlanTagConversionMode.AddTag:
                    transConvertMode = GuiTranslation.Translate("VlanTagUntagModeAddTag", ModuleType.MainApp);
                    break;
            }
            return transConvertMode;
        }

        /// <summary>
        /// For a VLAN-based service it always returns the id, so 100 gives "100" whatever the mode.
        /// Otherwise Keep gives "*", Untag gives "Untagged", OtherTag and AddTag give the id,
        /// PriorityTag gives "0", and DoubleTag and any other mode give "-". None of these strings
        /// is translated.
        /// </summary>
        private string GetEgressVlanIdByConvertString( EthernetDefines.VlanTagConversionMode mode,int vlanId,bool vlanBased)
        {
            if (vlanBased)
            {
                return vlanId.ToString();
            }
            switch (mode)
            {
                case EthernetDefines.VlanTagConversionMode.Keep:
                    return "*";
                case EthernetDefines.VlanTagConversionMode.Untag:
                    return "Untagged";
                case EthernetDefines.VlanTagConversionMode.OtherTag:
                case EthernetDefines.VlanTagConversionMode.AddTag:
                    return vlanId.ToString();
                case EthernetDefines.VlanTagConversionMode.PriorityTag:
                    return "0";          
                default:
                    return "-";
            }
        }
	}
}
