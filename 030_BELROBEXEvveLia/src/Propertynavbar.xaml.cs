namespace BELROBEX.EvveLia
{
    using System.Windows.Controls;

    /// <summary>
    /// Class PropertyNavBar
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    public partial class PropertyNavBar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyNavBar"/> class.
        /// </summary>
        public PropertyNavBar()
        {
            // Docking the buttons at the bottom keeps them below props, which fills the remaining
            // space.
            InitializeComponent();
        }
    }
}
