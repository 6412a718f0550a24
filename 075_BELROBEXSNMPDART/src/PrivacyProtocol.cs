namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// Specifies the privacy protocol to be used.
  /// </summary>
  public enum PrivacyProtocol
  {
    /// <summary>
    /// No privacy.
    /// </summary>
    None = 0,

    /// <summary>
    /// DES privacy.
    /// </summary>
    Des = 1,

    /// <summary>
    /// 3DES privacy.
    /// </summary>
    TripleDes = 2,

    /// <summary>
    /// AES128 privacy.
    /// </summary>
    Aes128,

    /// <summary>
    /// AES192 privacy.
    /// </summary>
    Aes192,

    /// <summary>
    /// AES256 privacy.
    /// </summary>
    Aes256
  }
}
