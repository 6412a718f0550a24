/*
 * Code-behind for the daemon view: builds its XAML content and, once loaded, sizes the daemon
 * list's columns to fit their contents.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.EvveLia.ViewModel;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for BootDaemon.xaml
    /// </summary>
    public partial class BootDaemon : BaseView
    {
        public BootDaemon()
        {
            this.InitializeComponent();
        }

        protected override void OnLoaded(object sender, EventArgs e)
        {
            base.OnLoaded(sender, e);
            // Called after the base handler, so column fitting follows its load work.
            this.listControlDaemons.View.BestFitColumns();
        }
    }
}
