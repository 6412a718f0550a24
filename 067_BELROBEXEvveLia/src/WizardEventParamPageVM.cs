namespace BELROBEX.EvveLia
{
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Command;
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using ReportServer;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using static GuiRD.GuiInventory;
    using GuiRD;
    using System.Windows.Input;

    /// <summary>
    /// ViewModel for the event parameter selection page
    /// </summary>
    public class WizardEventParamPageVM : InventoryBasePageViewModel
    {
        /// <summary>
        /// Maps each element to its table row so a node reached more than once is listed only once.
        /// </summary>
        private readonly Dictionary<IElement, OverviewNodeRowTag> elementRowTag = new Dictionary<IElement, OverviewNodeRowTag>();
        private bool isSuccess = true;

        /// <summary>
        /// Table of all available elements with different event types sorted by node and interface
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElements { get; set; }

        /// <summary>
        /// Rows the user has picked; without "all events" these become the report's address list
        /// and at least one is needed to move on.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElementsSelection { get; set; }

        private bool allEventsEnabled;
        /// <summary>
        /// When true the report gets an empty address list, which stands for all events; the page
        /// then passes validation with nothing picked.
        /// </summary>
        public bool AllEventsEnabled
        {
            get
            {
                return allEventsEnabled;
            }
            set
            {
                allEventsEnabled = value;
                OnPropertyChanged("AllEventsEnabled");
            }
        }

        /// <summary>
        /// All available report types
        /// </summary>
        public List<string> ReportTypeSelection { get; set; }

        /// <summary>
        /// Viewmodel of the event parameter page
        /// </summary>
        /// <param name="gRep"></param>
        public WizardEventParamPageVM(IGuiInventory gRep)
            : base(gRep)
        {
            Init();

            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
            AllEventsEnabled = true; // standard value
        }

        private void Init()
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
            AllElementsSelection = new RangeObservableCollection<OverviewNodeRowTag>();

            // With no model loaded both tables stay empty, so only the "all events" choice can
            // pass validation.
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
                return GuiTranslation.Translate("TitleWizardIMEventFilterSelection", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// returns true if all entrys are valid
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            if (AllEventsEnabled)
            {
                return true;
            }
            else
            {
                return AllElementsSelection.Count > 0;
            }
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
            // The template is set for every ReportType, even when it is neither event report kind.
            reportType.ReportTemplate = "Default";



            // Only one of these casts is expected to succeed; a report of another kind keeps its
            // address list unchanged.
            var eventReport = ItsGuiInventory.Report as ReportTypeEventReport;
            var eventTimeReport = ItsGuiInventory.Report as ReportTypeTimedEventReport;
            if (eventReport != null)
            {
                if (AllEventsEnabled)
                {
                    // An empty list, not null, marks the "all events" choice.
                    eventReport.AddressList = new List<Address>();
                }
                else
                {
                    // Each selected row is cast to ElementRowTag, so a selected row of another
                    // type throws here; an empty selection gives an empty list.
                    eventReport.AddressList = AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
                }
            }
            else if (eventTimeReport != null)
            {
                if (AllEventsEnabled)
                {
                    eventTimeReport.AddressList = new List<Address>();
                }
                else
                {
                    eventTimeReport.AddressList = AllElementsSelection?.Select(tag => ((ElementRowTag)tag).ItsElement.ElementAddress).ToList();
                }
            }

            // This is set after both branches and also after an unmatched report type, so the page
            // always reports success once past the null check.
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
