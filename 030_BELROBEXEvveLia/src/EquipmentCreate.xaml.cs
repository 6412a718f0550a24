namespace BELROBEX.EvveLia
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using BELROBEX.Common;

    /// <summary>
    /// EquipmentCreate Control UserControl.
    /// </summary>
    public partial class EquipmentCreate : UserControl
    {
        /// <summary>
        /// The uuid of the view model.
        /// </summary>
        private string uuidFromVM = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipmentCreate"/> class.
        /// </summary>
        public EquipmentCreate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="EquipmentCreate"/> class.
        /// </summary>
        ~EquipmentCreate()
        {
            // This runs on the finalizer thread, so it reads only plain fields, never UI elements.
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
        }

        /// <summary>
        /// Fits the graph content when the layout size changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
        private void FitGraph(object sender, SizeChangedEventArgs e)
        {
            // This handler is wired to the bottom flow panel, not the graph, so resizing that
            // panel refits the graph.
            if (MyGraph.graphControl != null)
            {
                // The flow panel row is Auto and the graph row is star, so panel growth shrinks
                // the graph area this refit fills.
                MyGraph.graphControl.FitContent();
            }
        }
    }
}
