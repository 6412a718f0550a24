using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Special interface of Measured Model
  /// </summary>
  public interface IMeasuredDDModel : BELROBEX.NetworkConfigurator.IMeasuredModel,
                                      BELROBEX.NetworkConfigurator.Interface.INetworkElementContainer
  {
    /// <summary>
    /// Add DataSet containing raw dd information to a model for the given node
    /// </summary>
    /// <param name="node">Node that this raw data belongs to</param> 
    /// <param name="nodeData">DataSet containing raw data</param>
    void SetRawData(Node node, System.Data.DataSet nodeData);

    /// <summary>
    ///  Accessor for getting the raw data for a given node
    ///  The DataSet must already have been created by the memento classes of LoadableElement. 
    /// </summary>
    /// <param name="node">Node</param>
    /// <returns>nodeData</returns>
    System.Data.DataSet GetRawData(INode node);

    /// <summary>
    /// Log method for printing the raw data contained in the model
    /// </summary>
    /// <param name="node">node</param>
    /// <param name="tracer"></param>
    /// <param name="level"></param>
    void TraceRawData(Node node, KnownTracer tracer = KnownTracer.NetworkConfigurator,
      TracingLevel level = TracingLevel.Debug);

    #region Key retrieval methods
    /// <summary>
    /// Get Id for a particular external Lan object
    /// </summary>
    /// <param name="node">Node for which to look up</param>
    /// <param name="extLan">Looked up External Lan object</param>
    /// <returns></returns>
    int GetIdForExtLan(Node node, ExternalLan extLan);

    /// <summary>
    /// Looks up port object given specific port number
    /// If port is not present, nullref is returned.
    /// </summary>
    /// <param name="lapNumber">physical port number</param>
    /// <returns>port</returns>
    INCPort GetPortByPortNumber(int lapNumber);

    /// <summary>
    /// Looks an External Lan with a particular GUID
    /// </summary>
    /// <param name="guid">Guid of External Lan</param>
    /// <returns>External Lan with specified guid</returns>
    ExternalLan GetExternalLan(System.Guid guid);

    /// <summary>
    /// Looks up protocol having a particular guid
    /// </summary>
    /// <param name="guid">Guid of protocol</param>
    /// <returns>INCProtocol</returns>
    INCProtocol GetProtocol(System.Guid guid);

    /// <summary>
    /// Fetch list of network elements
    /// </summary>
    List<IElementNc> AllNetworkElements { get; }

    /// <summary>
    /// Fetch list of ports
    /// </summary>
    List<INCPort> PortList { get; }

    /// <summary>
    /// Fetch list of external lans
    /// </summary>
    List<ExternalLan> ExternalLanList { get; }

    /// <summary>
    /// Finds PDE with given id in this model
    /// </summary>
    /// <param name="pdeId">Pde id to find</param>
    /// <returns>found pde or null, if it isn't present in the model</returns>
    IProtocolDependentElement FindPde(int pdeId);

    /// <summary>
    /// Finds PDE with given address in this model
    /// </summary>
    /// <param name="elementAddress">Pde address to find</param>
    /// <returns>found pde or null, if it isn't present in the model</returns>
    IProtocolDependentElement FindPde(Address elementAddress);

    #endregion
  }
}
