using System.Windows.Input;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardMacLimit
{
    /// <summary>
    /// Row tag for Mac limitation wizard
    /// </summary>
    public class MacRowTag : ElementRowTag
    {
        #region Member

        #region private member

        private int macConfig;
        private bool macLimitEnabled;

        #endregion private member

        /// <summary>
        /// Gets or sets the value which indicates the configured mac limit for service
        /// </summary>
        public int MacConfig
        {
            get { return macConfig; }
            set
            {
                macConfig = value;
                // Every assignment runs the check command with this row, even when the value is
                // unchanged. The check runs before bindings are notified.
                MacLimitCheckCommand.Execute(this);
                OnPropertyChanged("MacConfig");
            }
        }

        /// <summary>
        /// Gets or sets the value which indicates mac limitation is enabled regarding to the policy management
        /// </summary>
        public bool MacLimitEnabled
        {
            get { return macLimitEnabled; }
            set
            {
                macLimitEnabled = value;
                OnPropertyChanged("MacLimitEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the mac limit check command
        /// </summary>
        public ICommand MacLimitCheckCommand { get; set; }

        #endregion Member

        #region Constructor

        /// <summary>
        /// Constructor of the class <see cref="MacRowTag"/>.
        /// </summary>
        public MacRowTag(IElement element, int config, ICommand checkCommand)
            : base(element, null, false, false, GuiTranslation.DefaultNullValue, GuiTranslation.DefaultNullValue)
        {
            // Sets the field directly rather than through MacConfig. The property would run
            // MacLimitCheckCommand, which is only assigned two lines later.
            macConfig = config;
            macLimitEnabled = false;
            MacLimitCheckCommand = checkCommand;
        }

        #endregion Constructor
    }
}
