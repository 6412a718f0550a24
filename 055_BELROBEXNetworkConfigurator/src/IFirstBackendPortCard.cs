using BELROBEX.Common;
namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for the CSM and its simulated cards
  /// </summary>
  public interface IFirstBackendPortCard : ICard
  {
    /// <summary>
    /// Initializes the first backend port of the card to be enabled
    /// </summary>
    /// <returns>Scenario</returns>
    Scenario SetFirstPortUp();

    /// <summary>
    /// If the first back end port is UP then tears it down else do nothing 
    /// </summary>
    /// <returns>Scenario</returns>
    Scenario SetFirstPortDown();

    /// <summary>
    /// Sets the first back end port Acceptable-Frame-Types to 'admitAll'
    /// </summary>
    /// <returns>Scenario</returns>
    Scenario SetFirstPortAcceptableFrameTypesAdmitAll();

    /// <summary>
    /// Sets the first back end port Acceptable-Frame-Types to 'admitTagged'
    /// </summary>
    /// <returns>Scenario</returns>
    Scenario SetFirstPortAcceptableFrameTypesAdmitTagged();
  }
}
