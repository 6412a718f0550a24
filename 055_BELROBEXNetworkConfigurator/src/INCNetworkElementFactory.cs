using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Defines a factory for network elements.
  /// </summary>
  public interface INCNetworkElementFactory : IRegisteredTypeCollection
  {
    /// <summary>
    /// method for creating a new network element given the creation action
    /// element data and the parent. Sample type could be Ne or IIfmSwitch
    /// </summary>
    /// <param name="data">Run-time properties of the network element.</param>
    /// <param name="parent">Parent network element.</param>
    /// <param name="result">Error code for act creation</param>
    void CreateNetworkElement(NetworkElementData data,
      INetworkElement parent, ref MethodResult result);

    /// <summary>
    /// Constructs an object of the defined type using the given network element data.
    /// </summary>
    /// <typeparam name="T">Class type of the requested object.</typeparam>
    /// <param name="networkElementData">Properties of the network element.</param>
    /// <param name="parent">Parent element of the network elment.</param>
    /// <returns></returns>
    T ConstructElement<T>(NetworkElementData networkElementData, INetworkElement parent)
      where T : class, INetworkElement;

    /// <summary>
    /// Create childs of an element
    /// </summary>
    /// <param name="elementData">Creation instructions for network element</param>
    /// <param name="parent">Parent of element under creation</param>
    /// <param name="result">Outcoming result</param>
    void CreateChildren(NetworkElementData elementData, INetworkElement parent, ref MethodResult result);

    /// <summary>
    /// method for creating a /new network element given the creation action
    /// element data and the parent. Sample type could be Ne or IIfmSwitch
    /// </summary>
    /// <param name="data">Run-time properties of the network element.</param>
    /// <param name="parent">Parent network element.</param>
    /// <param name="result">Error code for act creation</param>
    /// <param name="doCreationActions">Indicates if create actions like
    /// creating connections to the persistent
    /// storage need to be done</param>
    /// <returns></returns>
    INetworkElement CreateNetworkElement(NetworkElementData data,
      INetworkElement parent, ref MethodResult result,
      bool doCreationActions);
  }
}
