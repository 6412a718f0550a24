/*
 * Builds a monitoring view model with one table of static routes, one row per routing rule in the
 * wizard data, holding destination, via address and distance.
 */
namespace BELROBEX.Gui.WizardRouting {
  using System.Collections.ObjectModel;
  using System.Linq;
  using GUIModel;
  using EvveLia;
  using EvveLia.ViewModel.UserControls;
  using GuiRD;
  using NetworkConfigurator.RoutingWizard;
  using NetworkConfigurator.Wizard;

  public class StaticRoutingPropertiesControlVM : MonitoringControlVM {
    public Monitoring StaticRouting { get; set; }

    /// <summary>
    /// Create the VM and populate it using the data in the data tag.
    /// </summary>
    public StaticRoutingPropertiesControlVM(WCFWizardData data, bool performRefresh = true) {
      var dh = new StaticRoutingDataHandler(data as RoutingWizardData);

      StaticRouting = new Monitoring("StaticRouting") {
        Collection = GetStaticRoutingTable(dh)
      };

      Tables.Add(StaticRouting);

      // Callers can pass false to build the table without refreshing it or selecting the first
      // table.
      if (performRefresh) {
        Refresh();
        CheckFirstTable();
      }
    }

    /// <summary>
    /// Fills the routing table with values from the wizard data.
    /// </summary>
    private ObservableCollection<ElementPropertyRowTag> GetStaticRoutingTable(StaticRoutingDataHandler handler) {
      var res = new ObservableCollection<ElementPropertyRowTag>();
      // Every row is tied to the same protocol element, which the model finds from the handler's
      // created protocol address.
      var protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);

      // An empty rule list gives an empty table; the distance is turned into text so every column
      // holds strings.
      foreach (var routing in handler.RoutingRules) {
        var eprt = new ElementPropertyRowTag(protocol);

        eprt.AddValue("Destination", routing.DestinationAddress);
        eprt.AddValue("Via", routing.ViaAddress);
        eprt.AddValue("Distance", routing.Distance.ToString());

        res.Add(eprt);
      }

      return res;
    }
  }
}
