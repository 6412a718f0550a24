/*
 * Builds the monitoring view for a voice service as a single table with one row per card. A data
 * handler is made from the monitoring data, and each of its card entries becomes a row with
 * address, VLAN, IP, gateway and in-service columns. The base is constructed with its own refresh
 * turned off.
 */
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.VoiceService.NetworkMonitor;
using System.Collections.ObjectModel;
using BELROBEX.Gui.WizardService;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    public class VoiceServiceMonitoringControlVM : ServiceMonitoringControlVM
    {
        public Monitoring VoiceService { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetVoiceServiceTable(VoiceServiceMonitoringDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            foreach (VoiceServiceMonitoringCardData cardData in handler.Cards)
            {
                // Each row is bound to the configured card model element looked up by the card's
                // address; the cast on null selects the string overload.
                var row = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(cardData.CardAddress), (string)null);
                row.AddValue("CardAddress", cardData.CardAddress.ToString());
                row.AddProperty("VlanId", GetProperty<int>(cardData.VlanId));
                row.AddProperty("IpAddress", GetProperty<string>(cardData.IpAddress));
                row.AddProperty("GatewayIpAddress", GetProperty<string>(cardData.GatewayIpAddress));
                row.AddProperty("InService", GetProperty<bool>(cardData.InService));
                collection.Add(row);
            }
            return collection;
        }

        /// <summary>
        /// False is passed to the base so that no refresh runs before the voice service table
        /// exists.
        /// </summary>
        public VoiceServiceMonitoringControlVM(VoiceServiceMonitoringData data, bool performRefresh = true) : base(data, false)
        {
            var handler = new VoiceServiceMonitoringDataHandler(data);

            VoiceService = new Monitoring("VoiceService") { Collection = GetVoiceServiceTable(handler) };
            Tables.Add(VoiceService);
            // Refresh runs after the table is added to Tables, so its rows take part in it.
            if (performRefresh) Refresh();
        }
    }
}
