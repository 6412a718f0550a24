namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// Specifies the authentication protocol to be used.
  /// </summary>
  public enum AuthenticationProtocol
  {
    /// <summary>
    /// No authentication
    /// </summary>
    None = 0,

    /// <summary>
    /// MD5 authentication
    /// </summary>
    Md5,

    /// <summary>
    /// SHA (Secure Hash Algorith)
    /// </summary>
    Sha
  }
}
