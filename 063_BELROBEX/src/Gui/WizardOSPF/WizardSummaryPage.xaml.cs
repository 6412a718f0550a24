/*
 * Summary step of the wizard: builds its UI and, when loaded, calls PageLoaded on its view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    public partial class WizardSummary : UserControl
    {
        #region Constructors
        public WizardSummary()
        {
            this.InitializeComponent();
        }
        #endregion

        #region WizardConfigurationPage Members
        /// <summary>
        /// Public and typed for plain EventArgs, so code can also call it directly.
        /// </summary>
        public void Page_Loaded(object source, EventArgs args)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
