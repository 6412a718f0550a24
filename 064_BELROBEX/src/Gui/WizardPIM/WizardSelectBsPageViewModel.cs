namespace BELROBEX.Gui.WizardPIM
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.Wizard;

    /// <summary>
    /// PIM Configuration Wizard Interface Selection Page interaction logic
    /// </summary>
    public class WizardSelectBsPageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// The data handler
        /// </summary>
        private PIMDataHandler dataHandler;

        /// <summary>
        /// The SelectBootstrapCommand instance
        /// </summary>
        private ICommand selectBootstrapCommand;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSelectBsPageViewModel" /> class.
        /// </summary>
        /// <param name="gWiz">The guiWizard</param>
        public WizardSelectBsPageViewModel(GuiWizard gWiz)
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
                // Rebuilt when the wizard's data object is replaced, so that selections go into
                // the current data.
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
        public string WizardLabelSelect => GuiTranslation.Translate("WizardLabelBootstrapsSelect");

        /// <summary>
        /// Gets the rows for Interface Selection table.
        /// </summary>
        public ObservableCollection<PIMInterfaceSelectionRowTag> InterfaceSelectionRowTags { get; set; } =
            new ObservableCollection<PIMInterfaceSelectionRowTag>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardPimBootstrapSelectionPage");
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
            // Valid once at least one interface is marked as a bootstrap candidate.
            return this.DataHandler.SelectedBootstraps.Any();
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
            // Skips the refill when the content is already loaded, so the user's ticks survive
            // going back and forth.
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
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Commit on moving to next page.
        /// </summary>
        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        /// <summary>
        /// Commit on moving to previous page.
        /// </summary>
        public override void PrevPage()
        {
            // Reset by the target page's PageLoaded.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        /// <summary>
        ///     Gets the SelectBootstrapCommand .
        /// </summary>
        public ICommand SelectBootstrapCommand
        {
            get
            {
                // Built once. All rows share this instance.
                if (this.selectBootstrapCommand == null)
                {
                    this.selectBootstrapCommand = new RelayCommand<object>(
                        param =>
                        {
                            this.SelectCommandExecute(param);
                        });
                }

                return this.selectBootstrapCommand;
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

            // Changing the bootstrap set invalidates the next page's content, so that page
            // rebuilds its rows from the new selection.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name) + 1, false);

            // Must be assigned before being passed by ref.
            Common.MethodResult methodResult = Common.MethodResult.OK;

            // Any value other than true takes the remove branch.
            if (selectionRowTag.ElementSelected == true)
            {
                // The same value, 1, is passed when adding and when removing.
                this.DataHandler.SetInterfaceAsBootstrapCandidate(Common.Address.FromString(selectionRowTag.VirtualRouter), Common.Address.FromString(selectionRowTag.DisplayName), true, 1, ref methodResult);
            }
            else
            {
                this.DataHandler.SetInterfaceAsBootstrapCandidate(Common.Address.FromString(selectionRowTag.VirtualRouter), Common.Address.FromString(selectionRowTag.DisplayName), false, 1, ref methodResult);
            }
        }

        private void FillInterfacesTable()
        {
            this.InterfaceSelectionRowTags.Clear();
            // One row per interface chosen earlier in the wizard. A row is pre-ticked when its VRF
            // and interface pair is already a key in SelectedBootstraps.
            foreach (var intf in this.DataHandler.SelectedInterfaces.Values)
            {
                var rowTag = new PIMInterfaceSelectionRowTag(intf.InterfaceAddress.ToString());
                rowTag.VirtualRouter = intf.VrfAddress.ToString();
                rowTag.SelectCommand = this.SelectBootstrapCommand;
                if (this.DataHandler.SelectedBootstraps.ContainsKey(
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
