/*
 * Code-behind for a wizard user control. The constructor applies a fixed theme to the control
 * before InitializeComponent builds its XAML content. The load handler clears any busy cursor and
 * then tells the view model in DataContext that the form has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BELROBEX.Common;
using BELROBEX.GuiRD;

using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.WizardPIM
{
   /// <summary>
   /// Interaction logic for CreateRoutesControl.xaml
   /// </summary>
   public partial class CreateRoutesControl : UserControl
   {
      public CreateRoutesControl()
      {
         Theme theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes", null, null);
         theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
         ThemeManager.SetTheme(this, theme);

         InitializeComponent();
      }

      private void OnLoaded(object sender, System.EventArgs e)
      {
         Mouse.OverrideCursor = null;
         (DataContext as CreateRoutesControlViewModel).FormLoaded();
      }
   }
}
