namespace BELROBEX.Gui.WizardPIM
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator;
    using BELROBEX.NetworkConfigurator.PIM;
    using BELROBEX.NetworkConfigurator.Wizard;

    /// <summary>
    /// PIM Configuration Wizard RV Point Page interaction logic
    /// </summary>
    public class WizardConfigRvPointPageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// The data handler
        /// </summary>
        private PIMDataHandler dataHandler;

        /// <summary>
        /// The selected RV point
        /// </summary>
        private PIMRvPointConfigurationRowTag selectedRvPoint;

        /// <summary>
        /// The CreateRvPointRangesCommand instance
        /// </summary>
        private ICommand createRvPointRangesCommand;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardConfigRvPointPageViewModel" /> class.
        /// </summary>
        /// <param name="gWiz">The guiWizard</param>
        public WizardConfigRvPointPageViewModel(GuiWizard gWiz)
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
                // Rebuilt whenever the wizard's data object differs from the one the handler was
                // made for, as after CreateRvPointRanges replaces it, so later reads never use the
                // old data. If WizardData is not a PIMWizardData, the cast passes null to the
                // constructor.
                if (this.dataHandler == null || this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    this.dataHandler = new PIMDataHandler(this.ItsGuiWizard.WizardData as PIMWizardData);
                }

                return this.dataHandler;
            }
        }

        /// <summary>
        /// Gets or sets the rows for RP Configuration table.
        /// </summary>
        /// <value>
        /// The rendezvous point configuration row tags.
        /// </value>
        public ObservableCollection<PIMRvPointConfigurationRowTag> RvPointConfigurationRowTags { get; set; } =
        new ObservableCollection<PIMRvPointConfigurationRowTag>();

        /// <summary>
        /// Gets or sets the ranges of the selected rendezvous point.
        /// </summary>
        public ObservableCollection<string> SelectedRvPointRanges { get; set; } =
        new ObservableCollection<string>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardPimConfigRendezvousPointPage");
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
            // Each selected RV point needs at least one range. With no RV points selected, All
            // returns true, so the page counts as valid.
            return DataHandler.SelectedRvPoints.All(rv => rv.Value.Ranges.Any());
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
            // Page content is built once per page number. The selection pages clear the flag of
            // the page after them when a choice changes, which is what makes this table rebuild.
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            this.FillInterfacesTable();
        }

        public override void PageLoaded()
        {
            base.Loaded = true;
            // Marks the content as loaded so that returning to the page keeps the rows and any
            // edits instead of refilling the table.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            // Clears the wait cursor that NextPage or PrevPage on the previous page set.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Commit on moving to next page.
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor stays until the next page's PageLoaded resets it.
            Mouse.OverrideCursor = Cursors.Wait;
        }
        
        /// <summary>
        /// Gets the CreateRvPointRangesCommand .
        /// </summary>
        public ICommand CreateRvPointRangesCommand
        {
            get
            {
                // Created once on first read. CanExecute is evaluated on each query, so the
                // command is disabled while no row is selected.
                return this.createRvPointRangesCommand ?? (this.createRvPointRangesCommand = new RelayCommand(this.CreateRvPointRanges, () => this.CanCreateRvPointRanges));
            }
        }

        /// <summary>
        /// Gets or sets the selected RvPoint.
        /// </summary>
        public PIMRvPointConfigurationRowTag SelectedRvPoint
        {
            get
            {
                return this.selectedRvPoint;
            }

            set
            {
                this.selectedRvPoint = value;
                this.OnPropertyChanged("SelectedRvPoint");
            }
        }

        /// <summary>
        /// Gets a value indicating whether ranges can be created for the selected rendezvous point.
        /// </summary>
        private bool CanCreateRvPointRanges => this.SelectedRvPoint != null;

        private void CreateRvPointRanges()
        {
            // The step must be set before calling the model so that it runs the initialize step.
            // On failure the error is only logged: no dialog opens and the wizard data stays as it
            // was.
            this.DataHandler.WizardStep = PIMWizardStep.InitializePIM;
            MethodResult methodResult;
            var data = Statics.ItsIModel.WizardStep(this.DataHandler.WizardData, out methodResult);

            if (!methodResult.Success)
            {
                Logging.Write(
                    KnownTracer.GUI,
                    TracingLevel.Error,
                    methodResult.ToString());

                return;
            }

            // The returned data replaces the wizard's data first. The DataHandler getter then sees
            // a different object and builds a new handler before LoadWizardData runs.
            this.ItsGuiWizard.WizardData = data;
            DataHandler.LoadWizardData(data);

            // The dialog gets a copy of the row's ranges from ToList, so Cancel leaves the row
            // unchanged.
            var viewModel = new CreateRoutesControlViewModel(DataHandler, new PIMRvPoint(Address.FromString(this.SelectedRvPoint.VirtualRouter), Address.FromString(this.SelectedRvPoint.DisplayName))
            {
                Ranges = this.SelectedRvPoint.Ranges.ToList()
            });

            var toolWindow = new ToolWindowViewModel(
                                 $"{GuiTranslation.Translate("TitleWizardPimAddRvPointRanges")}: {this.SelectedRvPoint.DisplayName}",
                                 viewModel,
                                 Statics.Icon,
                                 System.Windows.SizeToContent.WidthAndHeight,
                                 System.Windows.ResizeMode.CanResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"));

            toolWindow.OKButtonEvent += (s, e) =>
            {
                // On OK the row's ranges are replaced with the dialog's entries, in the dialog's
                // order. An empty list leaves the row with no ranges.
                this.SelectedRvPoint.Ranges.Clear();
                foreach (var stringRowTag in viewModel.AddressCollection)
                {
                    this.SelectedRvPoint.Ranges.Add(stringRowTag.DisplayName);
                }
            };
            toolWindow.ShowWindow();
        }

        private void FillInterfacesTable()
        {
            // Cleared first so that a reload does not duplicate rows.
            this.RvPointConfigurationRowTags.Clear();
            foreach (var rvPoint in this.DataHandler.SelectedRvPoints.Values)
            {
                var rowTag = new PIMRvPointConfigurationRowTag(rvPoint);
                foreach (var range in rvPoint.Ranges)
                {
                    // Ranges are copied into the row's own collection and are not shared with the
                    // RV point.
                    rowTag.Ranges.Add(range);
                }
                // All rows start with the handler's single hold time.
                rowTag.HoldTime = this.DataHandler.HoldTime;

                // Hold time is one shared value. An edit on any row is written to the handler and
                // copied to every row. The captured rowTag is read rather than rt.
                rowTag.PropertyChanged += (rt, args) =>
                {
                    if (!(rt is PIMRvPointConfigurationRowTag))
                    {
                        return;
                    }
                    if (args.PropertyName.Equals("HoldTime"))
                    {
                        this.DataHandler.HoldTime = rowTag.HoldTime;
                       
                        foreach (var row in this.RvPointConfigurationRowTags)
                        {
                             row.HoldTime = rowTag.HoldTime;
                        }
                    }
                };

                this.RvPointConfigurationRowTags.Add(rowTag);
            }
        }
    }
}
