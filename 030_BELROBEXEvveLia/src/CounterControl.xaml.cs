namespace BELROBEX.EvveLia
{
    using BELROBEX.EvveLia.View.Base;

    /// <summary>
    /// CounterControl Control UserControl.
    /// </summary>
    public partial class CounterControl : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CounterControl"/> class.
        /// </summary>
        public CounterControl()
        {
            // The bar docks into CounterContainer, which exists only after this call.
            InitializeComponent();
        }
    }
}
