using System.Windows.Controls;

namespace BELROBEX.Gui.WizardService {
   /// <summary>
   /// Interaction logic for EthernetServiceTypeControl.xaml
   /// </summary>
   public partial class EthernetServiceTypeControl : UserControl {

      /// <summary>
      /// Loads the layout and bindings declared in the XAML before the control is shown.
      /// </summary>
      public EthernetServiceTypeControl () {
         this.InitializeComponent();
      }
   }
}
