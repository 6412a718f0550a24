/*
 * Feature toggle that overrides only its default state, making it off.
 */
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  public class FeatureHQos : TxcareFeatureToggle
  {
    protected override bool EnabledByDefault
    {
      get
      {
        return false;
      }
    }
  }
}
