/*
 * Themed DevExpress wizard dialog owned by the given window, which detaches from its view model
 * once closed.
 */
namespace BELROBEX.GuiRD
{
	using System;
	using System.Windows;
	using DevExpress.Xpf.Core;

	public partial class WizardDialogNdac : DXWindow
	{
		public WizardDialogNdac(Window ownerWindow)
		{

		    var theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
			theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);

            this.Owner = ownerWindow;

			this.InitializeComponent();
		}

		private void WizardDialogNdac_OnClosed(object sender, EventArgs e)
		{
			// Clearing DataContext after closing cuts the window's bindings loose from the view
			// model.
			this.DataContext = null;
		}
	}
}
