/*
 * Lets the user name a new report and pick its type in a wizard. Init fills the type list with
 * translated names from the inventory factory, keeping forward and backward dictionaries so a
 * picked display name maps back to its factory key. It also fetches the existing reports from the
 * server so CheckName can reject a duplicate name. Picking a type sets the type, name and a fresh
 * report on ItsGuiInventory, then copies them onto the factory's inventory for that type and
 * requests that the wizard pages be rebuilt from it.
 */
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using static BELROBEX.GuiRD.GuiInventory;
using BELROBEX.GUIModel;
using BELROBEX.ReportServer;
using System.Collections.Generic;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public class WizardReportTypeSelectionPageVM : InventoryBasePageViewModel
    {
        #region Attributes

        private string selectedReportType = string.Empty;
        private string reportName = string.Empty;
        /// <summary>
        /// Maps each factory key to its translated display name.
        /// </summary>
        private Dictionary<string, string> inventoryNameTranslate = new Dictionary<string, string>();
        /// <summary>
        /// Reverse of inventoryNameTranslate. Dictionary.Add throws if two keys share one
        /// translation.
        /// </summary>
        private Dictionary<string, string> inventoryNameTranslateBack = new Dictionary<string, string>();
        /// <summary>
        /// Existing reports keyed by name. It stays empty when there is no server client or
        /// GetReportList fails, so no name then counts as a duplicate.
        /// </summary>
        private Dictionary<string, ReportType> reportList = new Dictionary<string, ReportType>();
        /// <summary>
        /// Written only by CheckName. It starts false, so the page stays invalid until a non-empty
        /// name has been validated.
        /// </summary>
        private bool isValid = false;

        #endregion Attributes

        #region Properties

        public string ReportName
        {
            get { return reportName; }
            // The name also goes into the report of the rebuilt inventory. A rename after a type
            // was picked therefore reaches the report already created.
            set
            {
                reportName = value;
                ItsGuiInventory.InventoryName = value;
                if (ReconstructGuiInventory != null && ReconstructGuiInventory.Report != null)
                {
                    (ReconstructGuiInventory.Report as ReportType).ReportName = ReportName;
                }
            }
        }

        public List<string> ReportTypeSelection { get; set; }

        public string SelectedReportType
        {
            get { return selectedReportType; }
            set
            {
                // A null selection is ignored and the previous value is kept.
                if (value == null) return;

                selectedReportType = value;
                // Only names from ReportTypeSelection resolve. Any other value is stored but
                // changes nothing else.
                if (inventoryNameTranslateBack.ContainsKey(value))
                {
                    var reportType = inventoryNameTranslateBack[value];

                    ItsGuiInventory.InventoryType = reportType;
                    ItsGuiInventory.InventoryName = ReportName;
                    // Null when GetNewReport does not recognise the key.
                    ItsGuiInventory.Report = GetNewReport(reportType);

                    ReconstructGuiInventory = (IGuiInventory)Statics.ItsIModel.GuiInventoryFactory.FindInventorybyType(reportType);

                    if (ReconstructGuiInventory != null)
                    {
                        ReconstructGuiInventory.InventoryName = ItsGuiInventory.InventoryName;
                        ReconstructGuiInventory.WCFServer = ItsGuiInventory.WCFServer;
                        ReconstructGuiInventory.InventoryType = reportType;
                        // Both inventories hold the same report object, so later changes through
                        // either one are seen by both.
                        ReconstructGuiInventory.Report = ItsGuiInventory.Report;

                        OnReconstructPagesRequest(ReconstructGuiInventory);
                    }
                }
            }
        }

        #endregion Properties

        public WizardReportTypeSelectionPageVM(IGuiInventory gRep) : base(gRep)
        {
            Init();
            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardReportTypeSelection", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            if (string.IsNullOrEmpty(ReportName)) return false;
            // IsNullOrWhiteSpace also rejects a name made only of spaces.
            if (string.IsNullOrWhiteSpace(ReportName)) return false;
            if (string.IsNullOrEmpty(SelectedReportType)) return false;

            // Reflects the last duplicate check done by CheckName.
            return isValid;
        }

        public override bool IsSuccess()
        {
            return true;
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
        }

        public override bool IsPreviousPageValid()
        {
            return false;
        }

        private void Init()
        {
            MethodResult m = MethodResult.OK;

            ReportTypeSelection = new List<string>();

            foreach (var invtype in Statics.ItsIModel.GuiInventoryFactory.GetAllInventories())
            {
                inventoryNameTranslate.Add(invtype.Key, GuiTranslation.Translate("InventoryName" + invtype.Key, ModuleType.Wizard));
            }

            foreach (var transItem in inventoryNameTranslate)
            {
                inventoryNameTranslateBack.Add(transItem.Value, transItem.Key);
                ReportTypeSelection.Add(transItem.Value);
            }

            // The cast through object throws InvalidCastException if WCFServer is some other type.
            // Null passes through and skips the lookup.
            var client = (WCFReportServerClient)(object)ItsGuiInventory.WCFServer;
            if (client != null)
            {
                // m reports success. On failure reportList keeps its empty dictionary.
                var ret = client.GetReportList(Statics.UserCookie, out m);
                if (m.Success)
                {
                    reportList = ret;
                }
            }
        }

        #region Commands

        private RelayCommand<ValidationEventArgs> validateCommand;
        public RelayCommand<ValidationEventArgs> ValidateCommand { get { return validateCommand ?? (validateCommand = new RelayCommand<ValidationEventArgs>(CheckName)); } }

        /// <summary>
        /// Tracks whether the name is unique. For example, if reportList holds "Weekly", typing
        /// "Weekly" shows the duplicate error and sets isValid false, while "Weekly2" clears the
        /// error and sets it true.
        /// </summary>
        private void CheckName(ValidationEventArgs e)
        {
            // Null or empty input returns early and leaves isValid unchanged. IsValid still fails
            // then, because ReportName is empty.
            if (e.Value == null) return;
            if (string.IsNullOrEmpty(e.Value.ToString())) return; // it is ok

            // Clears any earlier error before checking again.
            e.SetError(string.Empty, ErrorType.None);

            // check for duplicate report name
            if (reportList.ContainsKey(e.Value.ToString()))
            {
                e.SetError(GuiTranslation.Translate("IMDuplicatedReportName", ModuleType.Wizard), ErrorType.Default);
                this.isValid = false;
                return;
            }

            this.isValid = true;
        }

        #endregion Commands

        /// <summary>
        /// Matches the factory key against the class names of the known inventory types with a
        /// case-sensitive Equals. For example, "HWInventory" yields a ReportTypeHardwareInventory.
        /// Any unmatched key returns null.
        /// </summary>
        private ReportType GetNewReport(string reportType)
        {
            ReportType report = null;

            if (reportType.Equals(typeof(HWInventory).Name))
            {
                report = new ReportTypeHardwareInventory();
            }
            else if (reportType.Equals(typeof(LinkConfiguration).Name))
            {
                report = new ReportTypeLinkConfiguration();
            }
            else if (reportType.Equals(typeof(ServiceConfiguration).Name))
            {
                report = new ReportTypeServiceConfiguration();
            }
            else if (reportType.Equals(typeof(ReportServer.EventReport).Name))
            {
                report = new ReportTypeEventReport();
            }
            else if (reportType.Equals(typeof(TimedEventReport).Name))
            {
                report = new ReportTypeTimedEventReport();
            }
            else if (reportType.Equals(typeof(TunnelConfiguration).Name))
            {
                report = new ReportTypeTunnelConfigurationReport();
            }
            else if (reportType.Equals(typeof(FiberOpticsReport).Name))
            {
                report = new ReportTypeFiberOpticsReport();
            }
            else if (reportType.Equals(typeof(PortOccupancy).Name))
            {
                report = new ReportTypePortOccupancyReport();
            }
            else if (reportType.Equals(typeof(SynceReport).Name))
            {
                report = new ReportTypeSyncEReport();
            }
            else if (reportType.Equals(typeof(SoftWareReport).Name))
            {
                report = new ReportTypeSoftwareReport();
            }

            // A new report carries the name typed so far. The ReportName setter keeps it up to
            // date afterwards.
            if (report != null) report.ReportName = ReportName;
            return report;
        }
    }
}
