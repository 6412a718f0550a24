namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for elements that can be part of a measured model
  /// </summary>
  public interface ICanBeMeasuredModel
  {
    /// <summary>
    /// Indicates if the element belongs to a measured model
    /// </summary>
    bool IsMeasured { get; }
  }
}
