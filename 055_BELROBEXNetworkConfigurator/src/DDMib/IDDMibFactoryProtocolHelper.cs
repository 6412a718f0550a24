namespace BELROBEX.NetworkConfigurator.DDMib
{
  using Layer2;

  /// <summary>
  ///   Provides helper functions to create and set protocol and protocol dependent element
  /// </summary>
  public interface IDDMibFactoryProtocolHelper 
  {
    /// <summary>
    /// Identifies which kind of helper this is.
    /// </summary>
    string HelperType { get; }
    
  }
}
