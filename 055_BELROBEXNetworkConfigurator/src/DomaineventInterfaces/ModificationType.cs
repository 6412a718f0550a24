namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// The type of modify the notifier is responsible for
  /// </summary>
  public enum ModificationType
  {
    /// <summary>
    /// Modification is a change for the acceptable frame types and/or priority settings
    /// </summary>
    AcQosSettingsChanged,
    /// <summary>
    /// A port is added to the service
    /// </summary>
    Added,
    /// <summary>
    /// Modification touches a port of the service
    /// </summary>
    TouchingPort,
  }

}
