using BELROBEX.Common;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.Interface
{
  using BELROBEX.NetworkConfigurator.Connection;
  using System.Collections.Generic;

  /// <summary>
  ///   Link interface for wan and chain links
  /// </summary>
  public interface ILink : IElementNc
  {
    #region Properties

    /// <summary>
    ///   the from port on the link
    /// </summary>
    /// <returns></returns>
    IFrontPort FromPort { get; }

    /// <summary>
    ///   the to port on the link
    /// </summary>
    /// <returns></returns>
    IFrontPort ToPort { get; }

    /// <summary>
    ///   the from node
    /// </summary>
    /// <returns></returns>
    INode FromNode { get; }

    /// <summary>
    ///   the to node
    /// </summary>
    /// <returns></returns>
    INode ToNode { get; }

    /// <summary>
    ///   List of ports
    /// </summary>
    /// <returns></returns>
    List<IFrontPort> Ports { get; }

    /// <summary>
    ///   List of nodes
    /// </summary>
    /// <returns></returns>
    List<INode> Nodes { get; }

    /// <summary>
    ///   Address of the link
    /// </summary>
    LinkAddress LinkAddress { get; }

    /// <summary>
    ///   Name of the link
    /// </summary>
    string LinkName { get; set; }

    /// <summary>
    ///   Link type specifier
    /// </summary>
    /// <returns></returns>
    string LinkType { get; }

    /// <summary>
    ///   Gets the source node's ID of this link.
    /// </summary>
    /// <value>The source node id.</value>
    int SourceNodeId { get; }

    /// <summary>
    ///   Gets the destination node's ID of this link.
    /// </summary>
    /// <value>The destination node id.</value>
    int DestinationNodeId { get; }

    /// <summary>
    ///   returns true if this link is adjacent with the other
    /// </summary>
    /// <param name = "otherLink"></param>
    /// <returns></returns>
    bool IsAdjacentTo(ILink otherLink);

    /// <summary>
    ///   Get's the port associated with this link depending on the node.
    /// </summary>
    /// <param name = "node">The node to get the port from and check</param>
    /// <returns>The port the link is using on this node, or null if the link is not connected to this node. </returns>
    IFrontPort GetPortInNode(INode node);

    /// <summary>
    ///   Transform link to the LinkData.
    /// </summary>
    /// <returns>new <see cref = "LinkData" />.</returns>
    LinkData ToLinkData();

    #endregion

      /// <summary>
      /// Gets a value indicating whether this instance create connection on create when the svc or vcs is made.
      /// </summary>
      /// <value>
      ///   <c>true</c> if [create connection on create]; otherwise, <c>false</c>.
      /// </value>
      bool CreateConnectionOnCreate { get; }

      /// <summary>
      /// The auto create connection is done and sets the property.
      /// </summary>
      /// <param name="result">The result.</param>
      /// <returns></returns>
      IConnection AutoCreateConnection(ref MethodResult result);

      /// <summary>
      /// Registers the created connection for auto connection created.
      /// </summary>
      /// <param name="connection">The connection.</param>
      /// <returns></returns>
      bool RegisterAutoCreatedConnection (IConnection connection);

      /// <summary>
      /// Gets he connection created when the links is created.
      /// </summary>
      /// <value>
      /// The auto connection.
      /// </value>
      IConnection AutoConnection { get; set; }

      /// <summary>
      /// Gets the name of the auto connection.
      /// </summary>
      /// <value>
      /// The name of the auto connection.
      /// </value>
      string AutoConnectionName { get; }
  }
}
