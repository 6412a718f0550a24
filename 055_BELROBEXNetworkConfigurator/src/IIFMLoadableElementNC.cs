using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Base operations for all elements which are based on IFM and can be saved to permanent memory
  /// </summary>
  public interface IIFMLoadableElementNC : ILoadableElementNC
  {
    /// <summary>
    /// Saves configuration to Smod which in turn passes to permanent memory
    /// </summary>
    Scenario SaveConfiguration();
  }
}
