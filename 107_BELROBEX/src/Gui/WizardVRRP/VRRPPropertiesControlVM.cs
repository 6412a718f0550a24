/*
 * Shows a VRRP element's configured settings as one table named VRRP, with one row per VRRPDetail
 * in the wizard data. The constructor casts the data to VRRPWizardData and wraps it in a
 * VRRPDataHandler. It then builds the table and adds it to the base Tables before calling
 * CheckFirstTable.
 */
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.ObjectModel;
using BELROBEX.GUIModel;
using System.Linq;

namespace BELROBEX.Gui.WizardVRRP
{
    /// <summary>
    /// Represents the properties for a VRRP element in the browser.
    /// </summary>
    public class VRRPPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring VRRP { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetVRRPTable(IVRRPDataHandler handler)
        {
            var data = new ObservableCollection<ElementPropertyRowTag>();
            
            // Looked up once, so every row points at the same created protocol element.
            var createdProtocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);
            foreach (var detail in handler.VRRPDetails)
            {
                var tag = new ElementPropertyRowTag(createdProtocol);

                // Takes the owner of the VRF whose address equals the detail's protocol address.
                // First throws if no VRF in handler.VRFs matches.
                tag.AddValue("IFM", handler.VRFs.First(v => v.VRFAddress.Equals(detail.ProtocolAddress)).VRFOwner.ToString());
                tag.AddValue("VRF", detail.ProtocolAddress.Name);
                tag.AddValue("Service", detail.Address.Name);
                tag.AddValue("IP", detail.IPv4);
                // Booleans and numbers are stored as their ToString text, e.g. a Preempt of true
                // becomes "True".
                tag.AddValue("Preempt", detail.Preempt.ToString());
                tag.AddValue("Interval", detail.Interval.ToString());
                tag.AddValue("Priority", detail.Priority.ToString());
                tag.AddValue("GroupId", detail.GroupId.ToString());

                data.Add(tag);
            }

            return data;
        }

        /// <summary>
        /// Constructor of VRRPPropertiesControlVM class.
        /// </summary>
        /// <param name="data">The wizard data of the VRRP element.</param>
        public VRRPPropertiesControlVM(WCFWizardData data)
        {
            VRRPDataHandler wizardData = new VRRPDataHandler(data as VRRPWizardData);

            this.VRRP = new Monitoring("VRRP") { Collection = GetVRRPTable(wizardData) };
            
            base.Tables.Add(VRRP);
            base.CheckFirstTable();
        }
    }
}
