namespace BELROBEX.Gui.WizardPIM
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.PIM;
    using BELROBEX.NetworkConfigurator.Wizard;

    /// <summary>
    /// PIM Configuration Wizard Rendezvous Interface Selection Page interaction logic
    /// </summary>
    public class WizardSelectRvPointPageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// The data handler
        /// </summary>
        private PIMDataHandler dataHandler;

        /// <summary>
        /// The SelectRvPointCommand instance
        /// </summary>
        private ICommand selectRendezvousCommand;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSelectRvPointPageViewModel" /> class.
        /// </summary>
        /// <param name="gWiz">The guiWizard</param>
        public WizardSelectRvPointPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        /// <summary>
        /// Called when the page is disposed.
        /// </summary>
        protected override void OnDispose()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the data handler.
        /// </summary>
        /// <value>
        /// The data handler.
        /// </value>
        public PIMDataHandler DataHandler
        {
            get
            {
                // Rebuilt when the wizard's data object is replaced, so the handler always
                // reflects the current wizard data.
                if (this.dataHandler == null || this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    this.dataHandler = new PIMDataHandler(this.ItsGuiWizard.WizardData as PIMWizardData);
                }

                return this.dataHandler;
            }
        }

        /// <summary>
        ///     Gets the label for the default settings box.
        /// </summary>
        public string WizardLabelSelect => GuiTranslation.Translate("WizardLabelRendezvousPointsSelect");

        /// <summary>
        /// Gets the rows for Interface Selection table.
        /// </summary>
        public ObservableCollection<PIMInterfaceSelectionRowTag> InterfaceSelectionRowTags { get; set; } = new ObservableCollection<PIMInterfaceSelectionRowTag>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardPimRendezvousPointSelectionPage");
            }
        }

        /// <summary>
        /// Determines whether this instance is success.
        /// </summary>
        /// <returns><c>true</c> if this instance is success; otherwise, <c>false</c>.</returns>
        public override bool IsSuccess()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        public override bool IsValid()
        {
            // Valid once at least one interface is marked as an RV point candidate.
            return this.DataHandler.SelectedRvPoints.Any();
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Loads the page.
        /// </summary>
        public override void LoadPage()
        {
            // Skips the refill when the content is already loaded, so the ticks the user set are
            // kept on return.
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            this.FillInterfacesTable();
        }

        public override void PageLoaded()
        {
            base.Loaded = true;
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            // Clears the wait cursor set by NextPage or PrevPage on the previous page.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Commit on moving to next page.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Commit on moving to previous page.
        /// </summary>
        public override void PrevPage()
        {
            // Reset by the target page's PageLoaded.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        ///     Gets the SelectRvPointCommand .
        /// </summary>
        public ICommand SelectRvPointCommand
        {
            get
            {
                // Built once. Every row gets this same instance in FillInterfacesTable.
                if (this.selectRendezvousCommand == null)
                {
                    this.selectRendezvousCommand = new RelayCommand<object>(
                        param =>
                        {
                            this.SelectCommandExecute(param);
                        });
                }

                return this.selectRendezvousCommand;
            }
        }

        /// <summary>
        /// Add or Remove the selected table row from the table depending on its current state
        /// </summary>
        /// <param name="param">The target of the command.</param>
        private void SelectCommandExecute(object param)
        {
            var selectionRowTag = param as PIMInterfaceSelectionRowTag;
            // Anything other than a selection row is ignored.
            if (selectionRowTag == null)
            {        
                return;
            }

            // Changing the candidates invalidates the next page's content, so its table is rebuilt
            // from the new set on its next LoadPage.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name) + 1, false);

            // Must be assigned before being passed by ref.
            Common.MethodResult methodResult = Common.MethodResult.OK;

            // Any value other than true takes the remove branch.
            if (selectionRowTag.ElementSelected == true)
            {
                // The same value, 192, is passed when adding and when removing.
                this.DataHandler.SetInterfaceAsRvPointCandidate(Common.Address.FromString(selectionRowTag.VirtualRouter), Common.Address.FromString(selectionRowTag.DisplayName), true, 192, ref methodResult);
            }
            else
            {
                this.DataHandler.SetInterfaceAsRvPointCandidate(Common.Address.FromString(selectionRowTag.VirtualRouter), Common.Address.FromString(selectionRowTag.DisplayName), false, 192, ref methodResult);
            }
        }

        private void FillInterfacesTable()
        {
            this.InterfaceSelectionRowTags.Clear();
            // One row per interface chosen earlier in the wizard. A row is pre-ticked when its VRF
            // and interface pair is already a key in SelectedRvPoints.
            foreach (var intf in this.DataHandler.SelectedInterfaces.Values)
            {
                var rowTag = new PIMInterfaceSelectionRowTag(intf.InterfaceAddress.ToString());
                rowTag.VirtualRouter = intf.VrfAddress.ToString();
                rowTag.SelectCommand = this.SelectRvPointCommand;
                if (this.DataHandler.SelectedRvPoints.ContainsKey(
                        new Common.ProtocolAndInterfaceAddressKey(
                            intf.VrfAddress,
                            intf.InterfaceAddress)))
                {
                    rowTag.ElementSelected = true;
                }

                this.InterfaceSelectionRowTags.Add(rowTag);
            }
        }
    }
}
