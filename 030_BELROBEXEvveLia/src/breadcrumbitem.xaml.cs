using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for BreadCrumbItem.xaml
    /// </summary>
    public partial class BreadCrumbItem : UserControl
    {
        // VM uuid to ID VM in logging
        private String uuidFromVM = "";

        public BreadCrumbItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, not the UI thread, so it only logs and
        /// never touches controls.
        /// </summary>
        ~BreadCrumbItem()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "{0} ({1}) ViewFinalized", this.GetType().Name, uuidFromVM);
        }
    }
}
