/*
 * Shows the collected DHCP server settings for a last check and commits them when the user moves
 * on. Its read-only properties read straight from DataHandler, which wraps the wizard's current
 * WizardData, and LoadPage rebuilds the pool table from it on every call. NextPage runs the
 * CreateModifyDHCPServer model step and shows any errors or warnings. On success it stores the
 * returned data and reports the outcome through IsSuccess.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
       
        #region Members

        /// <summary>
        /// Outcome of the last commit in NextPage. It starts false and is returned by IsSuccess.
        /// </summary>
        private bool success = false;

        private DHCPServerDataHandler dataHandler;

        #endregion Members

        #region Ctor

        public WizardSummaryPageViewModel(GuiWizard gWiz) : base(gWiz)
        {

        }
        #endregion Ctor

        #region Properties

        public DHCPServerDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new DHCPServerDataHandler(ItsGuiWizard.WizardData as DHCPServerWizardData);
                }

                return dataHandler;
            }
        }

        public string Name
        {
            get { return DataHandler.Name; }
        }

        public string SelectedCard
        {
            // Expects a load owner to have been chosen on the select page; a null owner makes this
            // getter throw.
            get { return DataHandler.LoadOwner.ToString(); }
        }
        public bool ServerPingPackets
        {
            get { return DataHandler.ServerPingPackets; }
        }

        public string BootServerIp
        {
            get { return DataHandler.BootServer; }
        }

        public string BootFile
        {
            get { return DataHandler.BootFile; }
        }

        public int ReUseTimeOut
        {
            get { return DataHandler.OfferReuseTimeout; }
        }

        public ObservableCollection<DhcpRowTag> DhcpPoolRowTags { get; set; } = new ObservableCollection<DhcpRowTag>();
       
        #endregion Properties

        #region Methods


        protected override void OnDispose()
        {
        }
        #endregion Methods

        #region WizardTemplate implementation
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }
        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            FillTables();
        }

        public override void NextPage()
        {
            // The wait cursor is held only while the commit runs and is released when the using
            // block ends.
            using (new OverrideCursor(Cursors.Wait))
            {
                success = false;

                DataHandler.WizardStep = DHCPServerWizardStep.CreateModifyDHCPServer;
                DataHandler.IsModifying = ItsGuiWizard.ModifyAction;
                DataHandler.LoadBehavior = LoadBehavior.LoadToNetwork;    // It is not possible to configure other load behavior in wizard 

                MethodResult result = MethodResult.OK;
                var resultData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

                // The result window appears on failure and also on a success that carries
                // warnings.
                if (!result.Success || result.HasWarnings)
                {
                    new ToolWindowViewModel(GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed"), result, Statics.Icon).ShowWindow(Statics.MainWindow);
                }
                // Only a successful step replaces the shared wizard data. On failure the old data
                // stays and IsSuccess returns false.
                if (result.Success)
                {
                    ItsGuiWizard.WizardData = resultData;
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
        }

        public override void PageLoaded()
        {
            Loaded = true;
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }


        public override int GetPrevPageDiff()
        {
            return 1;
        }
        #endregion WizardTemplate implementation

        private void FillTables()
        {
            // Rebuilt from scratch on each LoadPage, one row per pool in DataHandler.DhcpPools.
            DhcpPoolRowTags.Clear();
            foreach (var pool in DataHandler.DhcpPools)
            {
                DhcpPoolRowTags.Add(new DhcpRowTag(pool));
            }
        }
    }
}
