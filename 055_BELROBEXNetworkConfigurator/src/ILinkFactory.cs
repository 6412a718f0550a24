using BELROBEX.Common;

using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Creates instances of the ILink type.
  /// </summary>
  public interface ILinkFactory
  {
    /// <summary>
    /// Adds the type to the factory if it does not already exist.
    /// </summary>
    /// <param name="linkType">Type of the link.</param>
    void AddLinkType(System.Type linkType);

    /// <summary>
    /// Constructs the new link.
    /// </summary>
    /// <param name="databaseId">The database id.</param>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    /// <param name="linkType">Type of the link.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    Interface.ILink ConstructNewLink(int databaseId, IFrontPort from, IFrontPort to, string linkType, ref MethodResult result);

  }
}
