namespace BELROBEX.NetworkConfigurator.Layer2
{
  /// <summary>
  /// Specific for CSM ports.
  /// </summary>
  public interface ICSMSwitchPort
  {
    /// <summary>
    /// Gets the hardware port number if this port is available.
    /// </summary>
    int HardwarePortNumber { get; }

  }
}
