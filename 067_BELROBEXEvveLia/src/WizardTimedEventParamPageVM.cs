/*
 * Backs the timed event report wizard step, which holds element rows and the user's selection and
 * writes their addresses onto the report. Init only creates the two row collections.
 * SelectedAddressType stores the chosen name, maps it back through addressTypeTranslateBack and
 * clears both collections. IsValid requires a selected row, and NextPage copies the selected rows'
 * element addresses and the template name onto a ReportTypeTimedEventReport.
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
    public class WizardTimedEventParamPageVM : InventoryBasePageViewModel
    {
        /// <summary>
        /// Keeps AddElementToTableX from adding the same element twice.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        private RangeObservableCollection<ElementRowTag> allElements;
        private bool isSuccess = true;
        private string selectedAddressType = string.Empty;
        private List<string> addressTypes = new List<string>();
        private Dictionary<string, string> addressTypeTranslate = new Dictionary<string, string>();
        /// <summary>
        /// Maps a display name back to its address type name; the SelectedAddressType setter reads
        /// it.
        /// </summary>
        private Dictionary<string, string> addressTypeTranslateBack = new Dictionary<string, string>();

        public WizardTimedEventParamPageVM(IGuiInventory gRep) : base(gRep)
        {
            Init();
            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }

        private void Init()
        {
            AllElements = new RangeObservableCollection<ElementRowTag>();
            AllElementsSelection = new RangeObservableCollection<ElementRowTag>();
        }

        public List<string> AddressTypeSelection { get; set; }

        public string SelectedAddressType
        {
            get { return selectedAddressType; }
            set
            {
                MethodResult result = new MethodResult(MethodResult.OK);

                // A null value keeps the previous selection; an empty string is stored but
                // triggers no lookup or clearing.
                if (value == null) return;

                selectedAddressType = value;

                if (string.IsNullOrEmpty(selectedAddressType)) return;

                string addressType = addressTypeTranslateBack[value];

                // Clears both the rows and the selection so no earlier pick survives a type
                // change.
                AllElements.Clear();
                AllElementsSelection.Clear();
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

        public override string DisplayName => GuiTranslation.Translate("TitleWizardNodeSelection", ModuleType.Wizard);

        public override bool IsValid()
        {
            // At least one selected row is needed for the page to count as valid.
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
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            MethodResult methodResult = new MethodResult(MethodResult.OK);

            ReportTypeTimedEventReport rep = ItsGuiInventory.Report as ReportTypeTimedEventReport;
            // When the current report is of another type, this returns without touching the report
            // or isSuccess.
            if (rep == null) return;

            rep.ReportTemplate = "Default";
            // Each selected row yields its element's address; the null-conditional makes
            // AddressList null only when AllElementsSelection itself is null.
            rep.AddressList = AllElementsSelection?.Select(tag => tag.ItsElement.ElementAddress).ToList();

            isSuccess = true;
        }

        public override bool IsPreviousPageValid()
        {
            return false;
        }

        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            var a = element.ElementAddress.AddressType;
            // Accepts only elements whose address is a service address.
            if (a == AddressType.ServiceAddress)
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
