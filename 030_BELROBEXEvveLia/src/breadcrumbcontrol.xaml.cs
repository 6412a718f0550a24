using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for BreadCrumbControl.xaml
    /// </summary>
    public partial class BreadCrumbControl : UserControl
    {
        // VM uuid to ID VM in logging
        private String uuidFromVM = "";

        public BreadCrumbControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Logs only when this instance is collected; no such entry means something still holds a
        /// reference to it.
        /// </summary>
        ~BreadCrumbControl()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "{0} ({1}) ViewFinalized", this.GetType().Name, uuidFromVM);
        }
    }
}
