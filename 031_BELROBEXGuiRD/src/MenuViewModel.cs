using System.Collections.ObjectModel;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// This class is part of tree view menu context.
    /// </summary>
    public class MenuViewModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets the menu commands.
        /// </summary>
        /// <value>
        /// The menu commands.
        /// </value>
        public ObservableCollection<CommandViewModel> MenuCommands
        {
            get;
            set;
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuViewModel"/> class.
        /// </summary>
        public MenuViewModel()
        {
            // Created here so MenuCommands is not null after construction. Replacing it through
            // the setter raises no change notification.
            this.MenuCommands = new ObservableCollection<CommandViewModel>();
        }
        #endregion Constructor
    }
}
