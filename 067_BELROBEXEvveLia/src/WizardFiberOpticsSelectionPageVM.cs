namespace BELROBEX.EvveLia
{
    using Common;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.CommandWpf;
    using GuiRD;
    using static GuiRD.GuiInventory;
    using GUIModel;
    using ReportServer;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// ViewModel for the fiber optics selection page
    /// </summary>
    public class WizardFiberOpticsSelectionPageVM : InventoryBasePageViewModel
    {
        /// <summary>
        /// Maps each element to its table row so a node reached more than once is listed only once.
        /// </summary>
        private readonly Dictionary<IElement, OverviewNodeRowTag> elementRowTag = new Dictionary<IElement, OverviewNodeRowTag>();
        private bool isSuccess = true;

        /// <summary>
        /// Table of all available elements sorted by node and interface
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElements { get; set; }

        /// <summary>
        /// Selected rows; at least one is needed, and every one is written to the report's address
        /// list.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElementsSelection { get; set; }

        private bool sfpSelected;
        /// <summary>
        /// true if sfp is selected
        /// </summary>
        public bool SfpSelected
        {
            get
            {
                return sfpSelected;
            }
            set
            {
                sfpSelected = value;
                OnPropertyChanged("SfpSelected");
            }
        }

        private bool xfpSelected;
        /// <summary>
        /// true if xfp is selected
        /// </summary>
        public bool XfpSelected
        {
            get
            {
                return xfpSelected;
            }
            set
            {
                xfpSelected = value;
                OnPropertyChanged("XfpSelected");
            }
        }

        /// <summary>
        /// Viewmodel of the fiber optics selection page
        /// </summary>
        /// <param name="gRep"></param>
        public WizardFiberOpticsSelectionPageVM(IGuiInventory gRep)
            : base(gRep)
        {
            Init();

            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }

        private void Init()
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
            AllElementsSelection = new RangeObservableCollection<OverviewNodeRowTag>();

            // Both module types start as selected, so the type check passes until the user clears
            // both boxes.
            SfpSelected = true; // standard value
            XfpSelected = true; // standard value

            // With no model loaded the node table stays empty and this page can never pass
            // validation.
            if (Statics.ItsIModelIsNull) { return; }

            // Notifications are held back while the table is filled, so the view is not told of
            // each single row added.
            AllElements.SuppressNotifications = true;
            foreach (var element in Statics.ItsIModel.GetConfiguredNodes())
            {
                AddElementToTableX(element, element.Parent);
            }

            AllElements.SuppressNotifications = false;
        }

        /// <summary>
        /// Gets the display name
        /// </summary>
        public override String DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardIMNodeSelection", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// returns true if all entrys are valid
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // At least one module type and at least one node must be picked before the user can go
            // on.
            if (!SfpSelected && !XfpSelected)
            {
                return false;
            }

            return AllElementsSelection.Count > 0;
        }
        /// <summary>
        /// Is true, if all entrys are valid and changed
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// Loads the all page entrys
        /// </summary>
        public override void LoadPage()
        {
        }

        /// <summary>
        /// Called when the page load event is fired
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// On NextPage do/set data model
        /// </summary>
        public override void NextPage()
        {
            MethodResult result = new MethodResult(MethodResult.OK);

            var reportType = ItsGuiInventory.Report as ReportType;
            if (reportType == null) { return; }

            reportType.ReportTemplate = "Default";

            var fiberOpticsReport = ItsGuiInventory.Report as ReportTypeFiberOpticsReport;
            if (fiberOpticsReport != null)
            {
                // The type names are appended to the existing list, never replacing it, so running
                // this step again on the same report adds each selected name a second time.
                if (SfpSelected)
                {
                    fiberOpticsReport.SfpTypeList.Add(SFPTypeName.SFP.ToString());
                }

                if (XfpSelected)
                {
                    fiberOpticsReport.SfpTypeList.Add(SFPTypeName.XFP.ToString());
                }

                // Each selected row is cast to ElementRowTag; a selected row of another type
                // throws here.
                fiberOpticsReport.AddressList = AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
            }

            // This is set even when the report is not a fiber optics report and nothing was
            // written.
            isSuccess = true;
        }

        /// <summary>
        /// returns true if the previous page button is enabled
        /// </summary>
        /// <returns></returns>
        public override bool IsPreviousPageValid()
        {
            // Going back from this page is never offered.
            return false;
        }


        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            var addressType = element.ElementAddress.AddressType;
            // Only Dac addressed elements appear in the table; all others are skipped.
            if (addressType != AddressType.NodeAddress) return;
            
            var tag = new OverviewNodeRowTag(element, parentElement);
            // The row is built before the duplicate check, so a duplicate element still costs one
            // construction that is then thrown away.
            if (elementRowTag.ContainsKey(element)) return;

            AllElements.Add(tag);
            elementRowTag.Add(element, tag);
        }
    }
}
