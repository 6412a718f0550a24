/*
 * Code-behind for a WPF user control whose constructor only builds the content declared in its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;

using GalaSoft.MvvmLight.CommandWpf;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService {

   /// <summary>
   /// Interaction logic for EthernetServicePropertiesControl.xaml
   /// </summary>
   public partial class EthernetServicePropertiesControl : UserControl {

      public EthernetServicePropertiesControl () {
         // Must run first, since named XAML elements are null until it does.
         this.InitializeComponent();
      }




   }
}
