/*
 * Code-behind for a wizard page that forwards its load event to the view model's PageLoaded
 * method.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService {
   /// <summary>
   /// Interaction logic for WizardMstpRegionSelectionPage.xaml
   /// </summary>
   public partial class WizardMstpRegionSelectionPage {
      public WizardMstpRegionSelectionPage() {
         InitializeComponent();
      }

      /// <summary>
      /// Throws if DataContext is null or not a WizardBasePageViewModel when the page loads.
      /// </summary>
      private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e) {
         ((WizardBasePageViewModel)this.DataContext).PageLoaded(); 
      }
   }
}
