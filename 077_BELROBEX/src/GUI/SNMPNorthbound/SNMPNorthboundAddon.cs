/*
 * Declares the SNMP northbound add-on with a translated title, its XAML view and the "EvveLia"
 * string, creates its view model on request, and enables it only when database settings and
 * Statics.IWCF_LM are both set.
 */
using BELROBEX.GUIModel;



namespace BELROBEX.GUI.SNMPNorthbound
{
    public class SNMPNorthboundAddon : GuiRD.AddonBase
    {
        public SNMPNorthboundAddon()
            : base(GuiRD.GuiTranslation.Translate("AddonsSNMPNorthbound", GuiRD.ModuleType.MainApp),
            "RD_SNMPNorthboundAddon.xaml",
            "EvveLia")
        {
        }

        public override void InitViewModel()
        {
            ViewModel = new SNMPNorthboundViewModel(this);
        }

        public override bool IsEnabled()
        {
            return Statics.SelectedDatabaseSettings != null && Statics.IWCF_LM != null;
        }
    }
}
