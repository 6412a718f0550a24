/*
 * Turns VRRP monitoring data into a single table named VRRP, with one row per monitored interface.
 * The constructor wraps the data in a VRRPMonitoringDataHandler, fills the table from its
 * Interfaces and registers the table with the base Tables. Only then does it call Refresh and
 * CheckFirstTable.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia.ViewModel.UserControls;

namespace BELROBEX.Gui.WizardVRRP
{
    public class VRRPMonitoringControlVM : MonitoringControlVM
    {
        public Monitoring VRRP { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetVRRPTable(VRRPMonitoringDataHandler handler)
        {
            var data = new ObservableCollection<ElementPropertyRowTag>();

            // Each entry gives one row; when there are no interfaces, the table is empty.
            foreach (VRRPInterfaceMonitoringData d in handler.Interfaces)
            {
                // The row is tied to the configured protocol element found at the entry's VRF
                // address.
                var tag = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(d.VRFAddress));
                tag.AddValue("Vrf", d.VRFAddress.Name);
                tag.AddValue("Service", d.InterfaceAddress.Name);
                tag.AddValue("Element", d.ElementAddress.ToString());
                tag.AddValue("VirtualIP", d.VirtualIPAddress);

                // State and counters are added as properties through the typed helpers. Names,
                // addresses and the group ID are added as plain text values.
                tag.AddProperty("State", GetIntProperty(d.StateProp));
                tag.AddProperty("BecomeMaster", GetUintProperty(d.BecomeMasterProp));
                tag.AddProperty("AdvertiseRcvd", GetUintProperty(d.AdvertiseRcvdProp));
                tag.AddProperty("AdvertiseIntervalErrors", GetUintProperty(d.AdvertiseIntervalErrorsProp));
                tag.AddProperty("AuthFailures", GetUintProperty(d.AuthFailuresProp));
                tag.AddProperty("AuthTypeMismatch", GetUintProperty(d.AuthTypeMismatchProp));
                tag.AddProperty("VirtualMacAddress", GetStringProperty(d.VirtualMacAddressProp));

                tag.AddValue("GroupId", d.GroupId.ToString());

                data.Add(tag);
            }

            return data;
        }
                
        public VRRPMonitoringControlVM(VRRPMonitoringData data)
        {
            VRRPMonitoringDataHandler handler = new VRRPMonitoringDataHandler(data);

            this.VRRP = new Monitoring("VRRP") { Collection = GetVRRPTable(handler) };
            
            base.Tables.Add(VRRP);
            base.Refresh();
            CheckFirstTable();
        }
    }
}
