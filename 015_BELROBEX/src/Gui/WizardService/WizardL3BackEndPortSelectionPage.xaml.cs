/*
 * Code-behind for a wizard page that, on load, calls PageLoaded on its view model so the page's
 * setup logic runs there.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService {
   /// <summary>
   /// Interaction logic for WizardL3BackEndPortSelectionPage.xaml
   /// </summary>
   public partial class WizardL3BackEndPortSelectionPage {

      public WizardL3BackEndPortSelectionPage() {
         InitializeComponent();
      }

      /// <summary>
      /// Hard cast: DataContext must already be a WizardBasePageViewModel, or this throws.
      /// </summary>
      private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e) {
         ((WizardBasePageViewModel)this.DataContext).PageLoaded(); 
      }
   }
}
