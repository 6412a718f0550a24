/*
 * Wizard summary page that builds its XAML content and, when its public Page_Loaded handler runs,
 * calls PageLoaded on its WizardBasePageViewModel data context.
 */
using System;
using System.Windows.Controls;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardConnection
{
    public partial class WizardSummaryPage : UserControl
    {
        public WizardSummaryPage()
        {
			InitializeComponent();
        }
        
		public void Page_Loaded(object source, EventArgs args)
        {       
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
