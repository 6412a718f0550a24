/*
 * Tunnel selection step of the report wizard. Init passes each connection from the model to
 * AddElementToTableX, which keeps only those with an external LAN address as rows in AllElements.
 * The rows the user picks in AllElementsSelection gate the step through IsValid. NextPage writes
 * their addresses as the TunnelAddressList of a ReportTypeTunnelConfigurationReport.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using static BELROBEX.GuiRD.GuiInventory;
using BELROBEX.ReportServer;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IElement = BELROBEX.GuiRD.IElement;

namespace BELROBEX.EvveLia
{
    public class WizardTunnelSelectionPageVM : InventoryBasePageViewModel
    {
        /// <summary>
        /// One row per element, so a connection returned twice is listed once.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        private RangeObservableCollection<ElementRowTag> allElements;
        private bool isSuccess = true;

        public WizardTunnelSelectionPageVM(IGuiInventory gRep) : base(gRep)
        {
            Init();
            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }

        private void Init()
        {
            AllElements = new RangeObservableCollection<ElementRowTag>();
            AllElementsSelection = new RangeObservableCollection<ElementRowTag>();

            // Without a model the page starts with empty row lists instead of failing.
            if (Statics.ItsIModel == null) return;
            MethodResult methodResult = MethodResult.OK;
            var connections = GUIModel.Statics.ItsIModel.GetConnections();
            if (methodResult.Success)
            {
                foreach (var connection in connections)
                {
                    AddElementToTableX(connection);
                }
            }
        }

        public RangeObservableCollection<ElementRowTag> AllElements
        {
            get { return allElements; }
            set
            {
                allElements = value;
                OnPropertyChanged("allElements");
            }
        }

        public RangeObservableCollection<ElementRowTag> AllElementsSelection { get; set; }

        public override string DisplayName => GuiTranslation.Translate("TitleWizardTunnelSelection", ModuleType.Wizard);

        public override bool IsValid()
        {
            // The page is valid only while at least one tunnel row is selected.
            return AllElementsSelection.Count > 0;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override void LoadPage()
        {
        }

        public override void PageLoaded()
        {
            // Resets the WPF override cursor to the default.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            MethodResult methodResult = new MethodResult(MethodResult.OK);

            ReportTypeTunnelConfigurationReport rep = ItsGuiInventory.Report as ReportTypeTunnelConfigurationReport;
            // Another report type leaves the report and isSuccess untouched.
            if (rep == null) return;

            rep.ReportTemplate = "Default";
            // The selected rows' element addresses, in selection order, become the tunnel list.
            rep.TunnelAddressList = AllElementsSelection?.Select(tag => tag.ItsElement.ElementAddress).ToList();

            isSuccess = true;
        }

        public override bool IsPreviousPageValid()
        {
            return false;
        }

        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            var a = element.ElementAddress.AddressType;
            // Unlike the other selection pages, this filters on external LAN addresses rather than
            // service addresses.
            if (a == AddressType.ExternalLanAddress)
            {
                var tag = new OverviewNodeRowTag(element, parentElement);
                if (!elementRowTag.ContainsKey(element))
                {
                    AllElements.Add(tag);
                    elementRowTag.Add(element, tag);
                }
            }
        }
    }
}
