/*
 * Lets the user pick a service type, then services of that type, for a service configuration
 * report. Init takes the Ethernet and circuit emulation types from the model and builds a list of
 * translated names plus a reverse map. Setting SelectedServiceType maps the shown name back to its
 * type, loads that type's children and fills AllElements through AddElementToTableX. The rows the
 * user picks land in AllElementsSelection, which IsValid checks. NextPage copies their addresses
 * onto the report together with the template and the service type enum.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using static BELROBEX.GuiRD.GuiInventory;
using BELROBEX.ReportServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IElement = BELROBEX.GuiRD.IElement;

namespace BELROBEX.EvveLia
{
    public class WizardServiceSelectionPageVM : InventoryBasePageViewModel
    {
        /// <summary>
        /// Indexes rows by element so AddElementToTableX adds each element at most once; it is
        /// cleared together with both row collections when the service type changes.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        private RangeObservableCollection<ElementRowTag> allElements;
        private bool isSuccess = true;
        private string selectedServiceType = string.Empty;
        /// <summary>
        /// Keyed by the model type name in its original case, e.g. "EthernetType", not by the
        /// upper-case form used for matching.
        /// </summary>
        private Dictionary<string, GUIModel.ServiceType> serviceTypes = new Dictionary<string, GUIModel.ServiceType>();
        private Dictionary<string, string> serviceTypeTranslate = new Dictionary<string, string>();
        /// <summary>
        /// Maps a translated display name back to the type name; SelectedServiceType and NextPage
        /// receive display names and rely on this map.
        /// </summary>
        private Dictionary<string, string> serviceTypeTranslateBack = new Dictionary<string, string>();

        public WizardServiceSelectionPageVM(IGuiInventory gRep) : base(gRep)
        {
            Init();
            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }

        private void Init()
        {
            // Matched against the upper-cased type name, so a type named EthernetType gives
            // "ETHERNETTYPE" and qualifies.
            List<string> requiredServiceTypes = new List<string>
            {
                    "ETHERNETTYPE","CIRCUITEMULATIONTYPE"
            };

            AllElements = new RangeObservableCollection<ElementRowTag>();
            AllElementsSelection = new RangeObservableCollection<ElementRowTag>();

            ServiceTypeSelection = new List<string>();
            foreach (var serviceType in Statics.ItsIModel.ServiceTypes.Values)
            {
                if (requiredServiceTypes.Contains(serviceType.GetType().Name.ToUpper()))
                {
                    serviceTypes.Add(serviceType.GetType().Name, serviceType);
                    serviceTypeTranslate.Add(serviceType.GetType().Name, GuiTranslation.Translate(serviceType.GetType().Name, ModuleType.Wizard));
                }
            }

            // fill backwards translation because ser. type name is keeps as key element below
            foreach (KeyValuePair<string, string> pair in serviceTypeTranslate)
            {
                // If two types translated to the same text, this Add would throw an
                // ArgumentException.
                serviceTypeTranslateBack.Add(pair.Value, pair.Key);
                // The selection list shows translated names in the order the types were found in
                // the model.
                ServiceTypeSelection.Add(pair.Value);
            }
        }

        public List<string> ServiceTypeSelection { get; set; }

        public string SelectedServiceType
        {
            get { return selectedServiceType; }
            set
            {
                MethodResult result = new MethodResult(MethodResult.OK);

                // A null value is ignored and keeps the previous selection, while an empty string
                // is stored but loads nothing.
                if (value == null) return;

                selectedServiceType = value;

                if (string.IsNullOrEmpty(selectedServiceType)) return;

                // The value must be one of the entries of ServiceTypeSelection, since an unknown
                // name makes this indexer throw KeyNotFoundException.
                string serviceType = serviceTypeTranslateBack[value];
                if (serviceTypes.ContainsKey(serviceType))
                {
                    var children = ((ElementGui)serviceTypes[serviceType]).GetChildren(ref result);
                    // If GetChildren fails, the current rows and selection stay as they were.
                    if (result.Success)
                    {
                        // Cleared only after the children were read; the selection is cleared as
                        // well so no rows of the previous type stay selected.
                        AllElements.Clear();
                        AllElementsSelection.Clear();
                        elementRowTag.Clear();

                        foreach (IElement service in children.Values)
                        {
                            AddElementToTableX(service);
                        }
                    }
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

        public override string DisplayName => GuiTranslation.Translate("TitleWizardServiceSelection", ModuleType.Wizard);

        /// <summary>
        /// The page counts as valid only once at least one service row is selected.
        /// </summary>
        public override bool IsValid()
        {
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
            // Resets the WPF override cursor, such as a wait cursor, to the default.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            MethodResult methodResult = new MethodResult(MethodResult.OK);

            ReportTypeServiceConfiguration rep = ItsGuiInventory.Report as ReportTypeServiceConfiguration;
            if (rep == null) return;

            rep.ReportTemplate = "Default";
            // Each selected row contributes the address of its element, in selection order.
            rep.ServiceAddressList = AllElementsSelection?.Select(tag => tag.ItsElement.ElementAddress).ToList();

            string serviceType = serviceTypeTranslateBack[selectedServiceType];
            // Compares the mixed-case type names kept as keys; any other name leaves
            // rep.ServiceType unchanged.
            if (serviceType == "EthernetType")
                rep.ServiceType = ReportTypeServiceConfiguration.ServiceTypeEnum.eEthernet;
            else if (serviceType == "CircuitEmulationType")
                rep.ServiceType = ReportTypeServiceConfiguration.ServiceTypeEnum.eCircuitEmulation;

            isSuccess = true;
        }

        public override bool IsPreviousPageValid()
        {
            return false;
        }

        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            var a = element.ElementAddress.AddressType;
            // Only elements with a service address become rows; all others are skipped silently.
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
