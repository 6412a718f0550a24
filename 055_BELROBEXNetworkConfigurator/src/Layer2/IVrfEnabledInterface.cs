using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Layer2
{
  /// <summary>
  /// Interface that has some additional operations specific for the VRF enabled interface
  /// </summary>
  public interface IVrfEnabledInterface : IService
  {
    /// <summary>
    /// Getting the used vlanid for a certain element
    /// </summary>
    /// <param name="vlanOwner">Element that owns the vlan</param>
    /// <returns>Value of the VLAN or -1 if it the owner is not found</returns>
    int GetUsedVLanIdForElement(IElementNc vlanOwner);
  }
}
