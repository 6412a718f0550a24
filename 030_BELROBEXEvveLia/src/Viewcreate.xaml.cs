namespace BELROBEX.EvveLia
{
    using System.Windows.Controls;

    /// <summary>
    /// ViewCreate Control UserControl.
    /// </summary>
    public partial class ViewCreate : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreate"/> class.
        /// </summary>
        public ViewCreate()
        {
            // Named elements such as ViewNameTextEdit stay null until this call returns.
            InitializeComponent();
        }
    }
}
