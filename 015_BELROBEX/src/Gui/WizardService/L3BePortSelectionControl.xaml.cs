/*
 * Code-behind whose constructor builds the control from its XAML markup; its Page_Loaded handler
 * has an empty body.
 */
namespace BELROBEX.Gui.WizardService {
   /// <summary>
   /// Interaction logic for L3BePortSelectionControl.xaml
   /// </summary>
   public partial class L3BePortSelectionControl {

      public L3BePortSelectionControl() {
         InitializeComponent();
      }

      private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e) {
      }
   }
}
