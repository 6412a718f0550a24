namespace BELROBEX.EvveLia
{
    using System.Windows.Controls;

    /// <summary>
    /// GraphPopup Control UserControl.
    /// </summary>
    public partial class GraphPopup : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphPopup"/> class.
        /// </summary>
        public GraphPopup()
        {
            // Named items such as test1 stay null until this call returns.
            InitializeComponent();
        }
    }
}
