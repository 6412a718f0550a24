/*
 * Backs the last page of the OSPF wizard, which shows a summary of the collected settings and
 * submits them. LoadPage reads the wizard data handler into display properties (AS name, area
 * name, area type, area number and RFC 1583 compatibility) and builds two row collections. One
 * holds a row per selected VRF; the other holds a parent row per VRF followed by a row for each of
 * its selected interfaces. NextPage sends the data to the model with the CreateOSPF step and
 * network load behavior. It shows the result in a tool window when the call failed or raised
 * warnings, and records success for IsSuccess.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BELROBEX.Gui;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Windows;
using BELROBEX.NetworkConfigurator;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Viewmodel for the fourth wizard page.
    /// </summary>
    public class WizardSummaryViewModel : WizardOspfPageViewModel
    {
        private ObservableCollection<OspfVrfParametersRowTag> vrfParametersCollection;
        private ObservableCollection<OspfVrfItfParametersRowTag> vrfItfParametersCollection;

        /// <summary>
        /// Stays false until NextPage gets a successful result from the model; IsSuccess returns
        /// it.
        /// </summary>
        private bool isSuccess;

        public string ASName { get; private set; }

        public string AreaName { get; private set; }

        public string AreaType { get; private set; }

        public string AreaNumber { get; private set; }

        public bool AreaCompRFC { get; private set; }
        
        public ObservableCollection<OspfVrfParametersRowTag> VrfParametersCollection
        {
            get
            {
                return vrfParametersCollection;
            }
            set
            {
                vrfParametersCollection = value;
            }
        }

        public ObservableCollection<OspfVrfItfParametersRowTag> VrfItfParametersCollection
        {
            get
            {
                return vrfItfParametersCollection;
            }
            set
            {
                vrfItfParametersCollection = value;
            }
        }

        /// <summary>
        /// Indexes interface rows by (VRF address, interface address), with a VRF's parent row
        /// under (VRF, VRF), so AddItfDetail can tell whether a VRF's parent row already exists.
        /// </summary>
        private Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag> vrfItfParametersCollectionElements =
            new Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gWiz"></param>
        public WizardSummaryViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        protected override void OnDispose()
        {
            // do nothing!
            // why overriding? code analysis forces this!
        }

        #region WizardPageViewModel overrides
        /// <summary>
        /// Gets the wizard dialog window display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        public override bool IsValid()
        {
            // This page is the last page and should be successfully validated
            // to be able to press the finish - button.

            return true;
        }

        /// <summary>
        /// Indicates if previous page is valid.
        /// </summary>
        /// <returns>Always true</returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Indicates whether or not the user's data are valid.
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// Prepares wizard page data before the page is loaded.
        /// </summary>
        public override void LoadPage()
        {
            MethodResult res = new MethodResult(MethodResult.OK);
            IOSPFDataHandler dataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

            ASName = dataHandler.AutonomousSystem;
            AreaName = dataHandler.Name;
            if (dataHandler.AreaNo == "0.0.0.0")
            {
                AreaType = GuiTranslation.Translate("WizardLabelOSPFBackBoneType");
            }
            else
            {
                if (dataHandler.AreaSummarize)
                {
                    AreaType = GuiTranslation.Translate("WizardLabelOSPFStubType");
                }
                else
                {
                    AreaType = GuiTranslation.Translate("WizardLabelOSPFTotallyStubType");
                }
            }

            AreaNumber = dataHandler.AreaNo;
            AreaCompRFC = dataHandler.RFC1583Compatible;

            Boolean backBone = (dataHandler.AreaNo != "0.0.0.0");

            // New collections and a new index are made on each load, so returning to this page
            // does not duplicate rows, and AddItfDetail's Dictionary.Add calls do not meet keys
            // from a previous load.
            VrfParametersCollection = new ObservableCollection<OspfVrfParametersRowTag>();
            VrfItfParametersCollection = new ObservableCollection<OspfVrfItfParametersRowTag>();

            vrfItfParametersCollectionElements = new Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfItfParametersRowTag>();

            foreach (KeyValuePair<Address, VRFDetail> kvp in dataHandler.SelectedVRFs)
            {
                AddVrfDetail(!backBone, kvp.Key);
            }

            // Rows follow the enumeration order of SelectedInterfaces; a VRF's parent row is
            // inserted just before the first of its interfaces met in that order.
            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> kvp in dataHandler.SelectedInterfaces)
            {
                AddItfDetail(kvp.Value);
            }
        }

        /// <summary>
        /// Prepares wizard for transition to the next wizard page.
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor object is disposed when the block ends, so the wait cursor covers
            // the model call and the showing of the result window.
            using (new OverrideCursor(Cursors.Wait))
            {
                OSPFDataHandler dataHandler = new OSPFDataHandler(ItsGuiWizard.WizardData);
                dataHandler.WizardStep = OSPFWizardStep.CreateOSPF;
                // Tells the model whether this is a modify or a create run, and that the
                // configuration is to be loaded to the network.
                dataHandler.IsModifying = ItsGuiWizard.ModifyAction;
                dataHandler.LoadBehavior = LoadBehavior.LoadToNetwork;

                MethodResult res = MethodResult.OK;
                WCFWizardData wizData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out res);
                // The result window is shown both on failure and on success with warnings. Its
                // caption joins the translated wizard name, the create or modify action and the
                // failed-result text.
                if (!res.Success || res.HasWarnings)
                {
                    string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");
                    ToolWindowViewModel toolWindow = new ToolWindowViewModel(caption, res, Statics.Icon);
                    toolWindow.ShowWindow(Statics.MainWindow);
                }

                // A successful result replaces the wizard data and marks the page successful even
                // when it carries warnings.
                if (res.Success) //success
                {
                    ItsGuiWizard.WizardData = wizData;
                    isSuccess = true;
                }
                else
                {
                    // to prevent the background wizard to wait for input
                    isSuccess = false;
                }
            }

        }

        /// <summary>
        /// Handle page load finished
        /// </summary>
        public override void PageLoaded()
        {
            //no page content to load
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Prepares wizard for transition to the previous wizard page.
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion

        /// <summary>
        /// Adds one summary row for a selected VRF, built from its configured element, its
        /// VRFDetail and a data handler over the current wizard data. The address is one of the
        /// SelectedVRFs keys that LoadPage enumerates, so the indexer finds it as long as both
        /// handlers read the same wizard data.
        /// </summary>
        private void AddVrfDetail(Boolean backBone, Address vrfAddress)
        {
            OSPFDataHandler dataHandler = new OSPFDataHandler(ItsGuiWizard.WizardData);

            OspfVrfParametersRowTag vrfParamTag = new OspfVrfParametersRowTag(Statics.ItsIModel.ModelGetConfiguredElement<IElement>(vrfAddress),
                                                                              dataHandler.SelectedVRFs[vrfAddress],
                                                                              dataHandler);

            VrfParametersCollection.Add(vrfParamTag);
        }

        /// <summary>
        /// Adds the row for one selected interface under its VRF, first creating the VRF's parent
        /// row if this is the first interface seen for that VRF. An interface whose VRF element
        /// cannot be found in the model is skipped and gets no row.
        /// </summary>
        private void AddItfDetail(VrfInterfaceDetail itfDetail)
        {
            IOSPFDataHandler dataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

            IElement vrfElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(itfDetail.VrfAddress);

            if (vrfElement == null)
                return;

            // Parent: add the parent item first if it does not exist yet
            if (!vrfItfParametersCollectionElements.ContainsKey(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.VrfAddress)))
            {
                OspfVrfItfParametersRowTag itfParentRowTag = new OspfVrfItfParametersRowTag(vrfElement, null, new VrfInterfaceDetail(),
                                                                                            dataHandler);    
                // The parent row carries an empty VrfInterfaceDetail and hides its properties;
                // only child rows show interface parameters.
                itfParentRowTag.PropertiesVisible = false;

                vrfItfParametersCollectionElements.Add(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.VrfAddress), itfParentRowTag);
         
                VrfItfParametersCollection.Add(itfParentRowTag);
            }



            // Child
            IElement interfaceElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(itfDetail.InterfaceAddress);

            OspfVrfItfParametersRowTag itfChildRowTag = new OspfVrfItfParametersRowTag(interfaceElement,
                                                                                        vrfElement,
                                                                                        itfDetail,
                                                                                        dataHandler);

            // Dictionary.Add throws if the same (VRF, interface) pair comes twice in one load.
            vrfItfParametersCollectionElements.Add(new ProtocolAndInterfaceAddressKey(itfDetail.VrfAddress, itfDetail.InterfaceAddress), itfChildRowTag);

            itfChildRowTag.PropertiesVisible = true;

            VrfItfParametersCollection.Add(itfChildRowTag);
        }
    }
}
