namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// All the accepted outputs for tracing
  /// </summary>
  public enum TraceOutput
  {
    /// <summary>
    /// Report to Console
    /// </summary>
    ConsoleOutput,

    /// <summary>
    /// Report logs to a directory
    /// </summary>
    FileOutput
  }
}
