namespace BELROBEX.EvveLia
{
    using System.Windows.Controls;

    /// <summary>
    /// WizardPageInfo Control UserControl.
    /// </summary>
    public partial class WizardPageInfo : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPageInfo"/> class.
        /// </summary>
        public WizardPageInfo()
        {
            // The page holds only an empty grid; this call just loads that markup.
            InitializeComponent();
        }
    }
}
