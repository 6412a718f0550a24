using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    public class WizardConfigVRFParamPageViewModel : WizardOspfPageViewModel
    {
        private ICommand configSummariesCommand;
        private ICommand configRangesCommand;
        private bool isStub = true;
        private ObservableCollection<OspfVrfParametersRowTag> vrfParametersCollection;
        private bool showError = true;
        private string errorText = string.Empty;
        /// <summary>
        /// Reassigned from the current wizard data at the start of most methods rather than kept
        /// across calls.
        /// </summary>
        BELROBEX.NetworkConfigurator.Wizard.IOSPFDataHandler wizardDataHandler;
        private Dictionary<int, List<VRFDetail>> vrfDetails;
        private ICommand createExternalRoutesCommand;
        private ICommand createInterAreaRoutesCommand;

        /// <summary>
        /// Bounds exposed for binding. The two error properties format them into the translated
        /// WizardValueBetweenMinMax text, for example 0 and 254 for the default-information cost
        /// and 0 and 30 for the area cost.
        /// </summary>
        public int AreaVRFDefInfoOrigAlwaysCost_MinValue
        {
            get
            {
                return 0;
            }
        }
        public int AreaVRFDefInfoOrigAlwaysCost_MaxValue
        {
            get
            {
                return 254;
            }
        }
        public int AreaCost_MinValue
        {
            get
            {
                return 0;
            }
        }
        public int AreaCost_MaxValue
        {
            get
            {
                return 30;
            }
        }
        public string AreaVRFDefInfoOrigAlwaysCostError
        {
            get
            {
                return string.Format(GuiRD.GuiTranslation.Translate("WizardValueBetweenMinMax"), AreaVRFDefInfoOrigAlwaysCost_MinValue, AreaVRFDefInfoOrigAlwaysCost_MaxValue);
            }
        }
        public string AreaCostError
        {
            get
            {
                return string.Format(GuiRD.GuiTranslation.Translate("WizardValueBetweenMinMax"), AreaCost_MinValue, AreaCost_MaxValue);
            }
        }
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                if (value == errorText)
                {
                    return;
                }

                errorText = value;

                this.OnPropertyChanged("ErrorText");
            }
        }

        public bool ShowError
        {
            get
            {
                return showError;
            }
            set
            {
                if (value == showError)
                {
                    return;
                }

                showError = value;
                this.OnPropertyChanged("ShowError");
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged event; LoadPage assigns a new collection before it
        /// adds rows.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OspfVrfParametersRowTag> VrfParametersCollection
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
        /// <summary>
        /// Only its first item is treated as the selected row by the helpers and commands below.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OspfVrfParametersRowTag> VrfParametersCollectionSelection { get; set; }

        public WizardConfigVRFParamPageViewModel(GuiRD.GuiWizard gWiz)
            : base(gWiz)
        {
            wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiRD.GuiTranslation.Translate("TitleOSPFWizardVRFConfigurationPage");
            }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Returns false as soon as any selected VRF has an empty router ID, and true when none are
        /// selected. It reads the wizard data directly, so VRFs that got no grid row are checked
        /// too.
        /// </summary>
        public override bool IsValid()
        {
            foreach (KeyValuePair<BELROBEX.Common.Address, VRFDetail> selectedVRF in GetWizardDataHandler(this.ItsGuiWizard.WizardData).SelectedVRFs)
            {
                if (selectedVRF.Value.RouterID == string.Empty)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Going back is always allowed from this page.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            {
                return true;
            }
        }
        /// <summary>
        /// There is no loaded check, so every visit rebuilds both collections from the current
        /// wizard data and drops any selection.
        /// </summary>
        public override void LoadPage()
        {
            wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            if (wizardDataHandler.AreaNo == "0.0.0.0")
            {
                this.isStub = false;
            }
            else
            {
                this.isStub = true;
            }

            this.vrfDetails = new Dictionary<int, List<VRFDetail>>();
            VrfParametersCollection = new ObservableCollection<OspfVrfParametersRowTag>();
            VrfParametersCollectionSelection = new ObservableCollection<OspfVrfParametersRowTag>();
            foreach (KeyValuePair<BELROBEX.Common.Address, VRFDetail> selectedVrfKVPair in wizardDataHandler.SelectedVRFs)
            {
                AddVrfDetail(!this.isStub, selectedVrfKVPair.Key);
            }
        }
        public override void PageLoaded()
        {            
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Stores no data itself; this page's changes are written when AddVrfDetail and the OK
        /// handlers run.
        /// </summary>
        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        /// <summary>
        /// Prepares one VRF for the page and adds its row when the model returns its configured
        /// element.
        /// </summary>
        private void AddVrfDetail(bool backBone, BELROBEX.Common.Address vrfAddress)
        {
            wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            string routerID = string.Empty;
            // Only an empty router ID is filled in; an existing one is left as it is.
            if (wizardDataHandler.SelectedVRFs[vrfAddress].RouterID == string.Empty)
            {
                routerID = wizardDataHandler.GetRouterIDForVrf(vrfAddress);
                if (routerID.Contains("/"))
                {
                    routerID = routerID.Substring(0, routerID.IndexOf("/"));
                }

              
                // An empty result isn't written, which leaves the ID empty, and IsValid then fails
                // for this VRF.
                if (routerID != string.Empty)
                {
                    wizardDataHandler.SetVirtualRouterID(vrfAddress, routerID);
                }
            }

            // For a non-backbone area, each listed ASBR, redistribution and default-originate
            // setting is set to false, with cost 0.
            if (!backBone)
            {
                wizardDataHandler.SetVirtualRouterASBRRouter(vrfAddress, false);
                wizardDataHandler.SetVirtualRouterRedistributeBGP(vrfAddress, false);
                wizardDataHandler.SetVirtualRouterRedistributeConnected(vrfAddress, false);
                wizardDataHandler.SetVirtualRouterRedistributeRIP(vrfAddress, false);
                wizardDataHandler.SetVirtualRouterRedistributeStatic(vrfAddress, false);
                wizardDataHandler.SetVirtualRouterDefaultInformationOriginateAlways(vrfAddress, false);
                wizardDataHandler.SetVirtualRouterDefaultInformationOriginateAlwaysCost(vrfAddress, 0);
            }

            // If the model can't return the element, the VRF gets no row, although the settings
            // above were still written.
            IElement iEl = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<IElement>(vrfAddress);
            if (iEl != null)
            {
                OspfVrfParametersRowTag parameter = new OspfVrfParametersRowTag(iEl, wizardDataHandler.SelectedVRFs[vrfAddress], wizardDataHandler);

                VrfParametersCollection.Add(parameter);
            }

        }


        /// <summary>
        /// Looks up the first selected row's VRF in freshly read wizard data. It returns null when
        /// nothing is selected or when that VRF is no longer among the selected VRFs.
        /// </summary>
        private VRFDetail GetVRFDetailForSelectedRow()
        {
            if (VrfParametersCollectionSelection != null
               && VrfParametersCollectionSelection.Count > 0
               && VrfParametersCollectionSelection[0] != null)
            {
                wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
                if (wizardDataHandler.SelectedVRFs.ContainsKey(VrfParametersCollectionSelection[0].VrfDetail.VrfAddress))
                {
                    return wizardDataHandler.SelectedVRFs[VrfParametersCollectionSelection[0].VrfDetail.VrfAddress];
                }
            }
            return null;    
        }

        /// <summary>
        /// Returns the row object itself, whose cached detail the OK handlers update for display.
        /// </summary>
        private OspfVrfParametersRowTag GetSelectedRow()
        {
            if (VrfParametersCollectionSelection != null
               && VrfParametersCollectionSelection.Count > 0
               && VrfParametersCollectionSelection[0] != null)
            {      
                    return VrfParametersCollectionSelection[0];               
            }
            return null;
        }
        #region CreateExternalRoutesCommand

        public ICommand CreateExternalRoutesCommand
        {
            get
            {
                // Created on first use. Whether it can run is re-read from CanCreateExternalRoutes
                // each time the command is queried.
                return createExternalRoutesCommand ?? (createExternalRoutesCommand = new RelayCommand(CreateExternalRoutes, () => CanCreateExternalRoutes));
            }
        }

        /// <summary>
        /// Enabled only when a row is selected and its VRF is an ASBR.
        /// </summary>
        private bool CanCreateExternalRoutes
        {
            get
            {
                 VRFDetail detail = GetVRFDetailForSelectedRow();

                 if (detail == null)
                 {
                     return false;
                 }

                 return detail.ASBRRouter;
            }
        }


        private void CreateExternalRoutes()
        {
            VRFDetail detail = GetVRFDetailForSelectedRow();
            if (detail == null)
            {
                return;
            }

            // The dialog is seeded with the VRF's current summary addresses; its first argument is
            // true here and false for ranges.
            CreateRoutesControlViewModel viewModel = new CreateRoutesControlViewModel(true, detail.SummaryAddress);

            ToolWindowViewModel twViewModel = new ToolWindowViewModel($"{GuiRD.GuiTranslation.Translate("OspfSummariesForVrf")}: {detail.VrfAddress}", viewModel, BELROBEX.GUIModel.Statics.Icon, System.Windows.SizeToContent.WidthAndHeight, System.Windows.ResizeMode.CanResize);
            twViewModel.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ButtonOK"), true, true, GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
           
            // Only OK writes back: the display names of the dialog's rows become the summary list,
            // stored through UpdateVRFSummaryAddresses and assigned to the selected row.
            twViewModel.OKButtonEvent += (s, e) =>
            {
                wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
                List<string> summaries = new List<string>();
                foreach (StringRowTag addressTag in viewModel.AddressCollection)
                {
                    summaries.Add(addressTag.DisplayName);
                }

                    wizardDataHandler.UpdateVRFSummaryAddresses(detail.VrfAddress, summaries);
                   // The row is looked up when OK is pressed, and UpdateRow refreshes what it
                   // displays.
                   OspfVrfParametersRowTag selectedRow = GetSelectedRow();
                   if (selectedRow != null)
                   {
                       selectedRow.VrfDetail.SummaryAddress = summaries;
                       selectedRow.UpdateRow();
                   }
            };
            
            twViewModel.ShowWindow();
        }
        #endregion CreateExternalRoutesCommand
        #region CreateInterAreaRouteCommand

        public ICommand CreateInterAreaRoutesCommand
        {
            get
            {
                // Created on first use, with its enabled state read from CanCreateInterAreaRoutes.
                return createInterAreaRoutesCommand ?? (createInterAreaRoutesCommand = new RelayCommand(CreateInterAreaRoutes, () => CanCreateInterAreaRoutes));
            }
        }

        /// <summary>
        /// Enabled only when a row is selected and its VRF is an ABR.
        /// </summary>
        private bool CanCreateInterAreaRoutes
        {
            get
            {
                VRFDetail detail = GetVRFDetailForSelectedRow();

                if (detail == null)
                {
                    return false;
                }

                return detail.ABRRouter;
                
            }
        }

        
        private void CreateInterAreaRoutes()
        {
            VRFDetail detail = GetVRFDetailForSelectedRow();

            // The dialog is seeded with the VRF's current ranges.
            CreateRoutesControlViewModel viewModel = new CreateRoutesControlViewModel(false, detail.Range);

            ToolWindowViewModel twViewModel = new ToolWindowViewModel($"{GuiRD.GuiTranslation.Translate("OspfRangesForVrf")}: {detail.VrfAddress}", viewModel, BELROBEX.GUIModel.Statics.Icon, System.Windows.SizeToContent.WidthAndHeight, System.Windows.ResizeMode.CanResize);
            twViewModel.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ButtonOK"), true, true, GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
           
            // On OK, the dialog's rows become the range list in the wizard data and on the
            // selected row.
            twViewModel.OKButtonEvent += (s, e) =>
            {
                wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
                List<string> ranges = new List<string>();
                foreach (StringRowTag addressTag in viewModel.AddressCollection)
                {
                    ranges.Add(addressTag.DisplayName);
                }

                    wizardDataHandler.UpdateVRFRanges(detail.VrfAddress, ranges);   

                OspfVrfParametersRowTag selectedRow = GetSelectedRow();
                if (selectedRow != null)
                {
                    selectedRow.VrfDetail.Range = ranges;
                    selectedRow.UpdateRow();
                }
            };

            twViewModel.ShowWindow();
        }
        #endregion CreateInterAreaRouteCommand
    }
}
