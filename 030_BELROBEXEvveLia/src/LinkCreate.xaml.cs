namespace BELROBEX.EvveLia
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    using BELROBEX.Common;

    /// <summary>
    /// LinkCreate Control UserControl.
    /// </summary>
    public partial class LinkCreate : UserControl
    {
        /// <summary>
        /// The uuid of the view model.
        /// </summary>
        private string uuidFromVM = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkCreate"/> class.
        /// </summary>
        public LinkCreate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="LinkCreate"/> class.
        /// </summary>
        ~LinkCreate()
        {
            // This runs on the finalizer thread, so it reads only plain fields, never WPF elements
            // owned by the UI thread.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "{0} ({1}) ViewFinalized", this.GetType().Name, uuidFromVM);
        }

        /// <summary>
        /// Resets the mouse cursor once the control is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnLoaded(object sender, EventArgs e)
        {
            // Null clears the application-wide cursor override, so each element shows its own
            // cursor again.
            Mouse.OverrideCursor = null;
            (DataContext as GuiRD.BaseControl)?.ViewShown();
        }
    }
}
