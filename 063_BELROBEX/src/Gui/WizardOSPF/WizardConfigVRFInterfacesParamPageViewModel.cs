/*
 * Shows the OSPF parameters of each selected interface, grouped under a header row for its VRF. It
 * also exposes the allowed range and error text for each editable timer, priority and cost.
 * LoadPage rebuilds the grid from the SelectedInterfaces of the handler obtained for the current
 * wizard data. AddItfDetail adds a VRF header once per VRF, followed by the interface row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.GUIModel;



namespace BELROBEX.Gui.WizardOSPF
{
    public class WizardConfigVRFInterfacesParamPageViewModel : WizardOspfPageViewModel
    {

        #region OSPF instances data properties

        /// <summary>
        /// data grid with OSPF parameters for interface Address
        /// </summary>
        protected ObservableCollection<OspfVrfItfParametersRowTag> vrfItfParametersCollection;

        public ObservableCollection<OspfVrfItfParametersRowTag> VrfItfParametersCollection
        {
            get { return vrfItfParametersCollection; }
            set { vrfItfParametersCollection = value; }
        }

        /// <summary>
        /// Keyed by (VRF address, interface address), with (VRF address, VRF address) marking a VRF
        /// header row already added; AddItfDetail uses it to add each header once.
        /// </summary>
        private Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag> vrfItfParametersCollectionElements = new Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag>();

        #endregion

        /// <summary>
        /// Each OSPF parameter below has a fixed minimum, a maximum and a matching error text;
        /// retransmit interval and transmit delay run from 1 to 3600.
        /// </summary>
        public int OspfRetransmitInterval_MinValue
        {
            get
            {
                return 1;
            }
        }

        public int OspfRetransmitInterval_MaxValue
        {
            get
            {
                return 3600;
            }
        }

        /// <summary>
        /// The translated WizardValueBetweenMinMax template receives the minimum and maximum as its
        /// first and second format arguments, here 1 and 3600.
        /// </summary>
        public string OspfRetransmitIntervalError
        {
            get
            {
                return
                   string.Format(GuiTranslation.Translate("WizardValueBetweenMinMax"), OspfRetransmitInterval_MinValue, OspfRetransmitInterval_MaxValue);
            }
        }

        public int OspfTransmitDelay_MinValue
        {
            get
            {
                return 1;
            }
        }

        public int OspfTransmitDelay_MaxValue
        {
            get
            {
                return 3600;
            }
        }

        public string OspfTransmitDelayError
        {
            get
            {
                return
                   string.Format(GuiTranslation.Translate("WizardValueBetweenMinMax"), OspfTransmitDelay_MinValue, OspfTransmitDelay_MaxValue);
            }
        }

        /// <summary>
        /// Hello and dead intervals both allow 1 to 65535.
        /// </summary>
        public int OspfHelloInterval_MinValue
        {
            get
            {
                return 1;
            }
        }

        public int OspfHelloInterval_MaxValue
        {
            get
            {
                return 65535;
            }
        }

        public string OspfHelloIntervalError
        {
            get
            {
                return
                   string.Format(GuiTranslation.Translate("WizardValueBetweenMinMax"), OspfHelloInterval_MinValue, OspfHelloInterval_MaxValue);
            }
        }

        public int OspfDeadInterval_MinValue
        {
            get
            {
                return 1;
            }
        }

        public int OspfDeadInterval_MaxValue
        {
            get
            {
                return 65535;
            }
        }

        public string OspfDeadIntervalError
        {
            get
            {
                return
                   string.Format(GuiTranslation.Translate("WizardValueBetweenMinMax"), OspfDeadInterval_MinValue, OspfDeadInterval_MaxValue);
            }
        }

        /// <summary>
        /// Priority is the only parameter whose minimum is 0; in OSPF a priority of 0 keeps the
        /// router out of designated router election.
        /// </summary>
        public int OspfPriority_MinValue
        {
            get
            {
                return 0;
            }
        }

        public int OspfPriority_MaxValue
        {
            get
            {
                return 255;
            }
        }

        public string OspfPriorityError
        {
            get
            {
                return
                   string.Format(GuiTranslation.Translate("WizardValueBetweenMinMax"), OspfPriority_MinValue, OspfPriority_MaxValue);
            }
        }

        /// <summary>
        /// Cost, like the hello and dead intervals, is bounded 1 to 65535, the range of a 16-bit
        /// OSPF interface cost.
        /// </summary>
        public int OspfCost_MinValue
        {
            get
            {
                return 1;
            }
        }

        public int OspfCost_MaxValue
        {
            get
            {
                return 65535;
            }
        }

        public string OspfCostError
        {
            get
            {
                return
                   string.Format(GuiTranslation.Translate("WizardValueBetweenMinMax"), OspfCost_MinValue, OspfCost_MaxValue);
            }
        }

        /// <summary>
        /// The last handler fetched by AddItfDetail; it is passed to every row built for the grid.
        /// </summary>
        private IOSPFDataHandler wizardDataHandler;

        public WizardConfigVRFInterfacesParamPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {


        }

        protected override void OnDispose()
        {

        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleOSPFWizardInterfaceConfigurationPage");
            }
        }

        public override bool IsSuccess()
        {
            return true;

        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // There is no loaded-page check here, so every call discards earlier rows and keys and
            // rebuilds from the current wizard data; fresh collections also keep the key Add in
            // AddItfDetail from failing on a second load.
            VrfItfParametersCollection = new ObservableCollection<OspfVrfItfParametersRowTag>();
            vrfItfParametersCollectionElements = new Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag>();

            foreach (var itfOspfParameters in GetWizardDataHandler(ItsGuiWizard.WizardData).SelectedInterfaces)
            {
                AddItfDetail(itfOspfParameters.Value);
            }
        }

        /// <summary>
        /// Set cursor to arrow if needed.
        /// </summary>
        public override void PageLoaded()
        {
            // Records with the wizard that this page's content is loaded, using the page number
            // looked up by the class name.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Show the wait cursor before moving to the next page.
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor stays until a page's PageLoaded sets Mouse.OverrideCursor back to
            // null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region item methods

        /// <summary>
        /// Works like the grid builder in OSPFPropertiesControlVM. The first interface of a VRF
        /// adds a header row with hidden properties and no parent, then each interface row gets the
        /// VRF element as parent; with I1 and I2 in V the grid reads V, I1, I2.
        /// </summary>
        private void AddItfDetail(VrfInterfaceDetail itfDetail)
        {
            // The handler is fetched again for each interface and kept in wizardDataHandler, so
            // every row shares the handler of the latest call.
            wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

            IElement element = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(itfDetail.VrfAddress);
            // Interfaces whose VRF is not in the configured model are left out of the grid.
            if (element == null)
            {
                return;
            }

            if (!vrfItfParametersCollectionElements.ContainsKey(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.VrfAddress)))
            {
                var vrfItfRowTag = new OspfVrfItfParametersRowTag(element, null, new VrfInterfaceDetail(), wizardDataHandler);
                vrfItfRowTag.PropertiesVisible = false;
                vrfItfParametersCollectionElements.Add(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.VrfAddress), vrfItfRowTag);
                VrfItfParametersCollection.Add(vrfItfRowTag);
            }

            var rowTag = new OspfVrfItfParametersRowTag(Statics.ItsIModel.ModelGetConfiguredElement<IElement>(itfDetail.InterfaceAddress), element, itfDetail, wizardDataHandler);
            // Add throws ArgumentException if the same VRF and interface pair arrives twice within
            // one LoadPage.
            vrfItfParametersCollectionElements.Add(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.InterfaceAddress), rowTag);
            rowTag.PropertiesVisible = true;
            VrfItfParametersCollection.Add(rowTag);

        }
        #endregion

    }
}
