using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LmDmAssurance
    {
    // In order to be able to use the same Gui for both Lm and Dm; page widgets bound to properties in some single class, in that
    // case WizardConfigMeasurePageVM class; some members are defined in Network Monitor MeasurementConfigData, for some logical
    // reason it is decided to not contain both LI and DM configuration data in one measurement config data class; so data handler is 
    // used, there related specific settings are got/set from/to measurement config data. and measurement config data is used to get
    // generic type Service/LSP/LI/DM.

    // In a way , measurement config data binds / encapsulates yWorks IGraphDefaultLayer (when visualized) as having also other kind of presentation
    // types in the future (ageing line chart and door illustration). and also measurement config data binds / encapsulates lsp-service-
    // relations to illustrate in graph when visualized.
    public class WizardConfigMeasurePageVM : AssuranceBasePageViewModel
        {
        #region Private members
        bool lmMode;
        int priority;
        int maxTime;
        int nrMessages;
        #endregion Private members

        #region Constructor
        public WizardConfigMeasurePageVM(IGuiAssurance gAss)
            : base(gAss)
            {
            InitTables();
            // must set IsCustomPage = true, to prevent ...
            // step over first page
            IsCustomPage = true;
            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonFinish");
            }

        protected override void OnDispose()
            {
            }
        #endregion Constructor

        #region Wizard Interface Members
        public override string DisplayName
            {
            get { return GuiTranslation.Translate("TitleWizardConfigMeasure", ModuleType.NetworkMonitor); }
            }

        /// <summary>
        /// Raises a change notification so the view can switch between the loss and delay parts of
        /// the page.
        /// </summary>
        public bool LmMode
            {
            get { return lmMode; }
            set
                {
                lmMode = value;
                OnPropertyChanged("LmMode");
                }
            }

        public override bool IsValid()
            {
            return true;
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
            }

        public override void NextPage()
            {
            }

        public override bool IsPreviousPageValid()
            {
            return true;
            }

        /// <summary>
        /// Each of these setters notifies first and then calls SetParams, so a derived class can
        /// push the value into the config data on every change.
        /// </summary>
        public virtual int Priority
            {
            get { return priority; }
            set
                {
                priority = value;
                OnPropertyChanged("Priority");
                SetParams();
                }
            }

        public virtual int MaxTime
            {
            get { return maxTime; }
            set
                {
                maxTime = value;
                OnPropertyChanged("MaxTime");
                SetParams();
                }
            }

        public virtual int NrMessages
            {
            get { return nrMessages; }
            set
                {
                nrMessages = value;
                OnPropertyChanged("NrMessages");
                SetParams();
                }
            }

        /// <summary>
        /// The allowed limits for the bound editors. MaxTime runs from 4 to 172800, the message
        /// count from 3 to 8192, and the interval from 1 to 10.
        /// </summary>
        public int MaxTimeMinValue { get { return 4; } }
        public int MaxTimeMaxValue { get { return 172800; } }
        public int NrMessMinValue { get { return 3; } }
        public int NrMessMaxValue { get { return 8192; } }
        public int IntervalMinValue { get { return 1; } }
        public int IntervalMaxValue { get { return 10; } }

        protected virtual void SetParams()
            {

            }
        #endregion Wizard Interface Members

        void InitTables()
            {

            }
        }
    }
