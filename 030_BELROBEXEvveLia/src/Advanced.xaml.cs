/*
 * Code-behind for a tab view that stops the user from switching to a tab whose item is an
 * AdvancedToolViewModel with IsEnabled false.
 */
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class Advanced : BaseView
    {
        public Advanced()
        {
            this.InitializeComponent();
        }

        private void AdvancedToolsTabs_SelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
        {
            // An index outside the item list, such as a negative one, is not looked up, so the
            // change goes ahead.
            if (e.NewSelectedIndex >= 0 && e.NewSelectedIndex < AdvancedToolsTabs.Items.Count)
            {
                AdvancedToolViewModel tool = AdvancedToolsTabs.Items[e.NewSelectedIndex] as AdvancedToolViewModel;

                // Items that are not AdvancedToolViewModel become null here and are never blocked.
                if ((null != tool) && !tool.IsEnabled)
                    e.Cancel = true;
            }
        }
    }
}
