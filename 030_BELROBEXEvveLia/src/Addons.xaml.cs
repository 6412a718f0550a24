/*
 * Code-behind for a tab-based addon view that stops the user from switching to any tab whose item
 * is an addon view model that is not enabled. The check runs in the selection-changing handler,
 * before the tab actually changes, so a disabled addon's tab is never shown.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.PdfViewer;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Page = System.Windows.Controls.Page;
using UserControl = System.Windows.Controls.UserControl;
using DevExpress.Xpf.Charts;
using System.Windows.Media.TextFormatting;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Gauges;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for Addons.xaml
    /// </summary>
    public partial class Addons : BaseView
    {
        #region Constructors

        public Addons()
        {
            InitializeComponent();
        }
        #endregion
        #region EventHandlers

        private void AddonTabs_SelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
        {
            // prevent changing to a tab that holds an addon view model
            // which is not enabled
            if (e.NewSelectedIndex >= 0 && e.NewSelectedIndex < AddonTabs.Items.Count)
            {
                // Tabs whose items are not AddonViewModel instances give null here and can be
                // selected freely. The index check above skips values outside the item list, such
                // as -1 when nothing is being selected.
                var addonVM = AddonTabs.Items[e.NewSelectedIndex] as AddonViewModel;
                if (addonVM != null && !addonVM.IsAddonEnabled)
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion
    }
}
