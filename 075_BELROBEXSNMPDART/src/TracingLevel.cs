namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// Levels that can be traced. Severity of trace
  /// </summary>
  public enum TracingLevel
  {
    /// <summary>
    /// Lowest level. Shows trace parameters, usually working details
    /// </summary>
    Debug,

    /// <summary>
    /// Used to show meaningful non-error tracing to checking the development
    /// </summary>
    Information,

    /// <summary>
    /// Used to trace warnings, actions that can be affected
    /// </summary>
    Warning,
      
    /// <summary>
    /// Shows an error that is not handled afterwards*
    /// disclaimer: if the program can handle the error, use warning*
    /// </summary>
    Error
  }
}
