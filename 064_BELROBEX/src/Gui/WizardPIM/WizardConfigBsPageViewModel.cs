namespace BELROBEX.Gui.WizardPIM
{
    using System.Collections.ObjectModel;

    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.PIM;
    using BELROBEX.NetworkConfigurator.Wizard;


    /// <summary>
    /// PIM Configuration Wizard BS Page interaction logic
    /// </summary>
    public class WizardConfigBsPageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// The data handler
        /// </summary>
        private PIMDataHandler dataHandler;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardConfigBsPageViewModel" /> class.
        /// </summary>
        /// <param name="gWiz">The guiWizard</param>
        public WizardConfigBsPageViewModel(GuiWizard gWiz)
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
                // Rebuilt when the wizard's data object is replaced, so the bootstrap list is read
                // from the current data.
                if (this.dataHandler == null || this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    this.dataHandler = new PIMDataHandler(this.ItsGuiWizard.WizardData as PIMWizardData);
                }

                return this.dataHandler;
            }
        }

        /// <summary>
        /// Gets or sets the rows for BS Configuration table.
        /// </summary>
        /// <value>
        /// The bs configuration row tags.
        /// </value>
        public ObservableCollection<PIMBootstrapConfigurationRowTag> BootstrapConfigurationRowTags { get; set; } =
        new ObservableCollection<PIMBootstrapConfigurationRowTag>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardPimConfigBootstrapPage");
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

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        public override bool IsValid()
        {
            // Always valid: nothing on this page is checked before moving on.
            return true;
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
            // Content is built once. It is refilled only after the selection page clears this
            // page's loaded flag.
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            this.FillBootstrapTable();
        }

        public override void PageLoaded()
        {
            base.Loaded = true;
            // Marks the content as loaded so that returning here does not rebuild the rows.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            // Clears the wait cursor set when leaving the previous page.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Commit on moving to next page.
        /// </summary>
        public override void NextPage()
        {
            // Stays until the next page's PageLoaded clears it.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Init the controls.
        /// </summary>
        private void FillBootstrapTable()
        {
            // Cleared first so that a reload does not add duplicate rows.
            this.BootstrapConfigurationRowTags.Clear();
            foreach (var bootstrap in this.DataHandler.SelectedBootstraps.Values)
            {
                // One row per selected bootstrap entry. Unlike the RV point page, no handlers are
                // attached here.
                var rowTag = new PIMBootstrapConfigurationRowTag(bootstrap);
                this.BootstrapConfigurationRowTags.Add(rowTag);
            }
        }
        #endregion
    }
}
