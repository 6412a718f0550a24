/*
 * Shows the addresses set up by the VRF wizard as a single table. Router port settings come first,
 * then virtual LAN settings, and each entry becomes a row with a display name and an IP. The
 * constructor reads the wizard data through a VrfDataHandler, records the VRF id and builds the
 * table, then refreshes if asked to.
 */
using GalaSoft.MvvmLight;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;
using System.Collections.ObjectModel;

namespace BELROBEX.Gui.WizardVRF
{
    /// <summary>
    /// Properties control view model for VRF
    /// </summary>
    public class VRFPropertiesControlVM : MonitoringControlVM
    {
        #region Fields

        private int vrfId;

        #endregion

        #region Properties


        public Monitoring VRF { get; set; }

        public int VRFId
        {
            get
            {
                return vrfId;
            }

            set
            {
                vrfId = value;
                OnPropertyChanged("VRFId");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets properties for VRF
        /// </summary>
        /// <returns>Properties</returns>
        private ObservableCollection<ElementPropertyRowTag> GetVRFTable(IVrfDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> rows = new ObservableCollection<ElementPropertyRowTag>();
            // All rows are tied to the protocol element found at the created VRF instance address,
            // which is looked up once per table.
            Protocol prot = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedVRFInstance);

            foreach (var entry in handler.RouterPortSettings)
            {
                ElementPropertyRowTag row = new ElementPropertyRowTag(prot, (string)null);

                // The key's string form fills the display name column and the value fills the IP
                // column. The virtual LAN loop below uses the same two columns.
                row.AddValue("DisplayName", entry.Key.ToString());
                row.AddValue("IP", entry.Value);
                rows.Add(row);
            }

            foreach (var entry in handler.VirtualLanSettings)
            {
                ElementPropertyRowTag row = new ElementPropertyRowTag(prot, (string)null);

                row.AddValue("DisplayName", entry.Key.ToString());
                row.AddValue("IP", entry.Value);
                rows.Add(row);
            }
            return rows;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">VRF wizard data</param>
        public VRFPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            var dHandler = new VrfDataHandler(data as VrfWizardData);

            VRFId = dHandler.VRFId;

            VRF = new Monitoring("VRF")
            {
                Collection = this.GetVRFTable(dHandler),
            };

            Tables.Add(VRF);

            // When performRefresh is false, only the table built above is shown, and both Refresh
            // and CheckFirstTable are skipped.
            if (performRefresh)
            {
                Refresh();
                this.CheckFirstTable();
            }
        }
        #endregion
    }
}
