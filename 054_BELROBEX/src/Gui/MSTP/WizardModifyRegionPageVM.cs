/*
 * Lets the user edit the name and revision of an MSTP region. Every edit goes into the data
 * handler and clears the loaded flag of the select-card and summary pages, so those pages rebuild
 * from the new values. LoadPage runs once until the page's loaded flag is cleared. It fetches the
 * wizard data, copies in the current name and revision, and asks the model for all regions to
 * build the list of other region names. IsValid recomputes its check from that list, while the
 * editor's validate command marks a duplicate name in the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;


namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    ///     ViewModel for MSTP Wizard Modify Region Page
    /// </summary>
    public class WizardModifyRegionPageVM : WizardBasePageViewModel
    {
        #region private fields
        /// <summary>
        ///     DataHandler
        /// </summary>
        private MstpDataHandler dataHandler;

        private string newRegionName;
        private int regionRevision;
        private bool isValid;

        /// <summary>
        /// Names of the other regions, excluding the region being edited; it stays empty until
        /// GetRegionInfo has run.
        /// </summary>
        private ObservableCollection<String> regionList = new ObservableCollection<String>();

        #endregion private fields

        #region observable properties

        public MstpDataHandler DataHandler
        {
            get
            {
                // Rebuilt whenever the wizard's data object is replaced, as happens in
                // GetRegionInfo.
                if (this.dataHandler == null || this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    this.dataHandler = new MstpDataHandler((this.ItsGuiWizard.WizardData as MstpWizardData));
                }

                return this.dataHandler;
            }
        }

        public string NewRegionName {
            get {
                return this.newRegionName;
            }
            set
            {
                this.newRegionName = value;
                this.OnPropertyChanged("NewRegionName");
                // An empty name is not pushed, so the handler keeps its last non-empty name, but
                // the dependent pages are still reset.
                if (!string.IsNullOrEmpty(this.newRegionName))
                {
                    this.DataHandler.NewRegionName = this.newRegionName;
                }
                ReloadOtherPages();
            }
        }
        public int RegionRevision
        {
            get
            {
                return this.regionRevision;
            }
            set
            {
                this.regionRevision = value;
                this.OnPropertyChanged("RegionRevision");
                // Unlike the name, the revision is always pushed to the handler.
                this.DataHandler.RegionRevision = value;
                ReloadOtherPages();
            }
        }
        #endregion observable properties

        #region ctor
        /// <summary>
        ///     Constructor
        /// </summary>
        public WizardModifyRegionPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }
        #endregion ctor

        #region overrides

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardMstpModifyRegionPage", ModuleType.Wizard); }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Checks that the name is present and does not match one of the other regions.
        /// </summary>
        public override bool IsValid()
        {
            // Example: regions A and B, editing A, gives regionList {B}. The name "B" is rejected,
            // while keeping "A" is accepted.
            if (string.IsNullOrEmpty(this.NewRegionName))
            {
                return false;
            }
            if (this.regionList.Contains(this.NewRegionName))
            {
                return false;
            }
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            this.GetRegionInfo();
        }

        public override void PageLoaded()
        {
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private RelayCommand<ValidationEventArgs> validateCommand;

        public RelayCommand<ValidationEventArgs> ValidateCommand
        {
            get
            {
                if (this.validateCommand == null)
                {
                    this.validateCommand = new RelayCommand<ValidationEventArgs>(this.CheckName);
                }
                return this.validateCommand;
            }
        }

        private void CheckName(ValidationEventArgs e)
        {
            // Null or empty input returns without changing the error shown or isValid.
            if (e.Value == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }
            if (this.regionList.Contains(e.Value.ToString()))
            {
                this.isValid = false;
                e.SetError(GuiTranslation.Translate("MstpDuplicatedRegionName", ModuleType.Wizard), ErrorType.Default);
            }
            else
            {
                e.SetError(String.Empty, ErrorType.None);
                this.isValid = true;
            }
        }

        #endregion overrides

        #region private methods
        /// <summary>
        /// Setting NewRegionName and RegionRevision through their properties also resets the
        /// dependent pages. The GetRegions result is loaded without checking methodResult.
        /// </summary>
        private void GetRegionInfo()
        {
            MethodResult methodResult;

            WCFWizardData data;
            if (!this.ItsGuiWizard.RetrieveData(out data))
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "MSTP Wizard RetrieveData step failure");
                return;
            }

            this.ItsGuiWizard.WizardData = data;
            this.DataHandler.LoadWizardData(data);

            this.NewRegionName = this.DataHandler.RegionName;
            this.RegionRevision = this.DataHandler.RegionRevision;

            this.DataHandler.WizardStep = MstpDataHandler.WizardSteps.GetRegions;
            this.DataHandler.LoadWizardData(Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out methodResult));

            // Builds the region list after the GetRegions step has loaded the data, leaving out
            // the handler's current region name.
            this.regionList = new ObservableCollection<string>(this.dataHandler.Regions.Where(r => !r.Name.Equals(this.DataHandler.RegionName)).Select(r => r.Name));
        }

        /// <summary>
        /// Clearing these flags makes the select-card and summary pages run their LoadPage refill
        /// again on their next visit.
        /// </summary>
        private void ReloadOtherPages()
        {
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof (WizardSelectCardPageVM).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof (WizardSummaryRegionPageVM).Name), false);
        }
        #endregion private methods
    }
}
