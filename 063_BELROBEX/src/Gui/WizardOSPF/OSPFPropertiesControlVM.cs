/*
 * Builds the OSPF property tables: a summary row per OSPF protocol, VRF parameter rows, and
 * interface parameter rows grouped under their VRF. The first constructor reads one wizard result
 * through an OSPFDataHandler and fills all three tables. The second takes a list of protocols and
 * shows only the summary, leaving the VRF and interface tables empty and hidden. VRF and interface
 * rows go into VrfParametersCollection and VrfItfParametersCollection.
 * vrfItfParametersCollectionElements records which VRF header rows exist, so each VRF gets one
 * header.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.GUIModel;



namespace BELROBEX.Gui.WizardOSPF
{
    public class OSPFPropertiesControlVM : MonitoringControlVM
    {

        #region tables

        public ObservableCollection<OspfVrfParametersRowTag> VrfParametersCollection { get; set; }

        public ObservableCollection<OspfVrfItfParametersRowTag> VrfItfParametersCollection { get; set; }

        public Monitoring OSPF { get; set; }

        public Monitoring Vrf_Params { get; set; }

        public Monitoring Itf_Params { get; set; }

        /// <summary>
        /// Keys interface rows by (VRF address, interface address); a VRF's header row uses the VRF
        /// address twice, which is how AddItfDetail tells whether that header was already added.
        /// </summary>
        private Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag> vrfItfParametersCollectionElements = new Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag>();

        #endregion

        public OSPFPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            var dataHandler = new OSPFDataHandler(data as OSPFWizardData);

            // Both collections must exist before GetVrfTable and GetItfTable run, because
            // AddVrfDetail and AddItfDetail append to them directly.
            VrfParametersCollection = new ObservableCollection<OspfVrfParametersRowTag>();
            VrfItfParametersCollection = new ObservableCollection<OspfVrfItfParametersRowTag>();

            OSPF = new Monitoring("OSPF") { Collection = GetOSPFTable((IOSPFDataHandler)dataHandler) };
            Vrf_Params = new Monitoring("Vrf_Params") { Collection = GetVrfTable(dataHandler) };
            Vrf_Params.IsVisible = true;
            Itf_Params = new Monitoring("Itf_Params") { Collection = GetItfTable(dataHandler) };
            Itf_Params.IsVisible = true;

            Tables.Add(OSPF);
            Tables.Add(Vrf_Params);
            Tables.Add(Itf_Params);

            // Passing false builds and registers the tables but skips the initial Refresh and
            // CheckFirstTable calls.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }

        /// <summary>
        /// The OSPF table is pre-checked, and the VRF and interface tables get empty collections
        /// and are hidden, so only the summary rows show.
        /// </summary>
        public OSPFPropertiesControlVM(List<Protocol> ospfList)
        {
            OSPF = new Monitoring("OSPF") { Collection = GetOSPFTable(ospfList) };
            OSPF.IsChecked = true;

            Vrf_Params = new Monitoring("Vrf_Params");
            Vrf_Params.Collection = new ObservableCollection<ElementPropertyRowTag>();
            Vrf_Params.IsVisible = false;

            Itf_Params = new Monitoring("Itf_Params");
            Itf_Params.Collection = new ObservableCollection<ElementPropertyRowTag>();
            Itf_Params.IsVisible = false;

            Tables.Add(OSPF);
            Tables.Add(Vrf_Params);
            Tables.Add(Itf_Params);
        }

        #region table methods

        /// <summary>
        /// Produces one row for the protocol found in the model through handler.CreatedProtocol:
        /// the autonomous system as DisplayName, then the area name, type, number and RFC 1583
        /// flag.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetOSPFTable(IOSPFDataHandler handler)
        {
            var table = new ObservableCollection<ElementPropertyRowTag>();

            var rowTag = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol), (string)null);
            rowTag.AddValue("DisplayName", handler.AutonomousSystem);
            rowTag.AddValue("AreaName", handler.Name);
            if (handler.AreaNo == "0.0.0.0")
            {
                rowTag.AddValue("AreaType", GuiTranslation.Translate("WizardLabelOSPFBackBoneType"));
            }
            else if (handler.AreaSummarize)
            {
                rowTag.AddValue("AreaType", GuiTranslation.Translate("WizardLabelOSPFStubType"));
            }
            else
            {
                rowTag.AddValue("AreaType", GuiTranslation.Translate("WizardLabelOSPFTotallyStubType"));
            }
            rowTag.AddValue("AreaNumber", handler.AreaNo);
            rowTag.AddValue("AreaRFCComp", handler.RFC1583Compatible);
            table.Add(rowTag);

            return table;
        }

        /// <summary>
        /// Same row layout as the single-handler overload, one row per protocol in ospfs, with the
        /// protocol itself as the row element.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetOSPFTable(List<Protocol> ospfs)
        {
            var table = new ObservableCollection<ElementPropertyRowTag>();

            foreach (Protocol ospf in ospfs)
            {
                // The as-cast yields null both when no handler comes back and when it is not an
                // OSPF handler; such protocols are skipped, so the table can have fewer rows than
                // ospfs, or none.
                var handler = ospf.GetDatahandler(false) as IOSPFDataHandler;
                if (handler == null)
                {
                    continue;
                }

                var rowTag = new ElementPropertyRowTag(ospf, (string)null);
                rowTag.AddValue("DisplayName", handler.AutonomousSystem);
                rowTag.AddValue("AreaName", handler.Name);
                if (handler.AreaNo == "0.0.0.0")
                {
                    rowTag.AddValue("AreaType", GuiTranslation.Translate("WizardLabelOSPFBackBoneType"));
                }
                else if (handler.AreaSummarize)
                {
                    rowTag.AddValue("AreaType", GuiTranslation.Translate("WizardLabelOSPFStubType"));
                }
                else
                {
                    rowTag.AddValue("AreaType", GuiTranslation.Translate("WizardLabelOSPFTotallyStubType"));
                }
                rowTag.AddValue("AreaNumber", handler.AreaNo);
                rowTag.AddValue("AreaRFCComp", handler.RFC1583Compatible);
                table.Add(rowTag);
            }

            return table;
        }

        /// <summary>
        /// Adds one row to VrfParametersCollection for each entry of handler.SelectedVRFs, in the
        /// dictionary's enumeration order.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetVrfTable(IOSPFDataHandler handler)
        {
            var table = new ObservableCollection<ElementPropertyRowTag>();

            foreach (KeyValuePair<Address, VRFDetail> vrf in handler.SelectedVRFs)
            {
                AddVrfDetail(vrf.Key, handler);
            }

            return table;
        }

        private void AddVrfDetail(Address vrfAddress, IOSPFDataHandler handler)
        {
            var rowTag = new OspfVrfParametersRowTag(Statics.ItsIModel.ModelGetConfiguredElement<IElement>(vrfAddress), handler.SelectedVRFs[vrfAddress], handler);
            VrfParametersCollection.Add(rowTag);
        }

        private ObservableCollection<ElementPropertyRowTag> GetItfTable(IOSPFDataHandler handler)
        {
            var table = new ObservableCollection<ElementPropertyRowTag>();

            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> itf in handler.SelectedInterfaces)
            {
                AddItfDetail(itf.Value, handler);
            }

            return table;
        }

        /// <summary>
        /// Emits a VRF header row the first time a VRF is seen, then a row for the interface under
        /// it; for interfaces I1 and I2 in VRF V the collection grows to V, I1, I2. An interface
        /// whose VRF element is not found in the model adds nothing.
        /// </summary>
        private void AddItfDetail(VrfInterfaceDetail itfDetail, IOSPFDataHandler handler)
        {
            IElement element = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(itfDetail.VrfAddress);
            if (element == null)
            {
                return;
            }

            if (!vrfItfParametersCollectionElements.ContainsKey(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.VrfAddress)))
            {
                // The header row has no parent element, an empty VrfInterfaceDetail and
                // PropertiesVisible false, unlike the interface rows below it.
                var vrfItfRowTag = new OspfVrfItfParametersRowTag(element, null, new VrfInterfaceDetail(), handler);
                vrfItfRowTag.PropertiesVisible = false;
                vrfItfParametersCollectionElements.Add(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.VrfAddress), vrfItfRowTag);
                VrfItfParametersCollection.Add(vrfItfRowTag);
            }

            var rowTag = new OspfVrfItfParametersRowTag(Statics.ItsIModel.ModelGetConfiguredElement<IElement>(itfDetail.InterfaceAddress), element, itfDetail, handler);
            // Dictionary.Add throws ArgumentException if this VRF and interface pair was already
            // added, so each pair may appear once per instance.
            vrfItfParametersCollectionElements.Add(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.InterfaceAddress), rowTag);
            rowTag.PropertiesVisible = true;
            VrfItfParametersCollection.Add(rowTag);
        }

        #endregion
    }
}
