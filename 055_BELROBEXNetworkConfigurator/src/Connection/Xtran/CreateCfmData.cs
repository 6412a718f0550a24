/*
 * Groups tunnel, BFD, VLAN and maintenance-domain settings into one object with no logic and no
 * validation. Every property keeps its default of 0, null or false until a caller sets it.
 */
using BELROBEX.NetworkConfigurator.Interface;
using System;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  public class CreateCfmData
  {
    public int MaintenanceDomainId { get; set; }
    public String MaintenanceDomainName { get; set; }
    public int MaintenanceDomainLevel { get; set; }
    public String MaintenanceDomainAssociationName { get; set; }
    public int MaintenanceEntityGroupId { get; set; }
    public String MaintenanceEntityGroupName { get; set; }
    public String MaintenanceEntityName { get; set; }
    public int PwIndexInMainTable { get; set; }
    public int BfdSessionId { get; set; }
    public int BfdSessionInterval { get; set; }
    public int TunnelId { get; set; }
    /// <summary>
    /// The tunnel ends are node references, while the other tunnel and session identifiers are
    /// plain integers.
    /// </summary>
    public INode TunnelStartNode { get; set; }
    public INode TunnelEndNode { get; set; }
    public int VlanId { get; set; }
    public bool EnableProtocols { get; set; }
    public int TunnelInstanceId { get; set; }
    public bool UseBfdOffload { get; set; }
  }
}
