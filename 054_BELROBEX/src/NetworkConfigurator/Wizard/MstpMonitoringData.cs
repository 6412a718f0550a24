using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	/// <summary>
	/// Sent over WCF in the BELROBEX namespace; renaming members or the namespace breaks
	/// compatibility with the peer's contract.
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
	public class MstpMonitoringData : MonitoringData
	{
		/// <summary>
		/// Chains to the parameterless constructor so the three lists are never null after
		/// construction.
		/// </summary>
		public MstpMonitoringData(int instanceId, Address protocolAddress) : this()
		{
			InstanceId = instanceId;
			ProtocolAddress = protocolAddress;
		}
		/// <summary>
		/// Deserialization through DataContractSerializer does not run constructors, so lists
		/// absent from the incoming data stay null even though this constructor initialises them.
		/// </summary>
		public MstpMonitoringData()
		{
			Modules = new List<MstpMonitoringDataModule>();
			Ports = new List<MstpMonitoringDataPort>();
			VlanServices = new List<MstpMonitoringDataVlanService>();
		}
		[DataMember]
		public List<MstpMonitoringDataModule> Modules { get; set; }
		[DataMember]
		public List<MstpMonitoringDataPort> Ports { get; set; }
		[DataMember]
		public List<MstpMonitoringDataVlanService> VlanServices { get; set; }
		[DataMember]
		public Address ProtocolAddress { get; set; }
		[DataMember]
		public int InstanceId { get; set; }
		[DataMember]
		public string InstanceName { get; set; }
		[DataMember]
		public int RegionRevision { get; set; }
		[DataMember]
		public string RegionName { get; set; }
		/// <summary>
		/// Unlike the other lists, Services is not initialised here and is null until assigned.
		/// </summary>
		[DataMember]
		public List<Address> Services { get; set; }
	}

	/// <summary>
	/// The identifier needded to monitor
	/// a vlan service of the MST instance
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
	public class MstpMonitoringDataVlanService
	{
		// The vlanService address used as identifier.
		[DataMember]
		public Address VlanServiceAddress { get; set; }

		// Constructor
		public MstpMonitoringDataVlanService(Address vlanServiceAddress)
		{
			VlanServiceAddress = vlanServiceAddress;
		}
	}

	/// <summary>
	/// The property identifiers needded to monitor
	/// MST instance fields in a bridge module
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
	public class MstpMonitoringDataModule
	{
		// The bridge module address used as identifier.
		[DataMember]
		public Address CardAddress { get; set; }

		// Forward Time
		[DataMember]
		public FullPropertyIdentifier ForwardTimeProp  { get; set; }
		// Max Age
		[DataMember]
		public FullPropertyIdentifier MaxAgingProp { get; set; }
		// Configuration name
		[DataMember]
		public FullPropertyIdentifier RegionProp { get; set; }
		// Revision level
		[DataMember]
		public FullPropertyIdentifier RevisionProp { get; set; }
		// Bridge Priority
		[DataMember]
		public FullPropertyIdentifier BridgePrioProp { get; set; }
		// Mac Address
		[DataMember]
		public FullPropertyIdentifier MacAddressProp { get; set; }
		// Bridge Role
		[DataMember]
		public FullPropertyIdentifier BridgeRoleProp { get; set; }
		// CSTRootAddress
		[DataMember]
		public FullPropertyIdentifier CSTRootAddressProp { get; set; }
		// Constructor
		public MstpMonitoringDataModule(Address cardAddress,
		                          FullPropertyIdentifier forwardTimeProp,
		                          FullPropertyIdentifier maxAgingProp,
		                          FullPropertyIdentifier regionProp,
		                          FullPropertyIdentifier revisionProp,
		                          FullPropertyIdentifier bridgeprioProp,
		                          FullPropertyIdentifier macAddressProp,
		                          FullPropertyIdentifier bridgeRoleProp,
		                          FullPropertyIdentifier cstRootAddressProp)
		{
			// Each identifier names one monitored property on the card; none of the arguments is
			// checked for null.
			CardAddress = cardAddress;
			ForwardTimeProp = forwardTimeProp;
			MaxAgingProp = maxAgingProp;
			RegionProp = regionProp;
			RevisionProp = revisionProp;
			BridgePrioProp = bridgeprioProp;
			MacAddressProp = macAddressProp;
			BridgeRoleProp = bridgeRoleProp;
			CSTRootAddressProp = cstRootAddressProp;
		}
	}

	/// <summary>
	/// The property identifiers needded to monitor
	/// MST instance fields in a port
	/// </summary>
	[DataContract(Namespace = "BELROBEX")]
	public class MstpMonitoringDataPort
	{
		// The Port address used as identifier.
		[DataMember]
		public Address PortAddress { get; set; }

		// Port State
		[DataMember]
		public FullPropertyIdentifier PortStateProp { get; set; }
		// Port Role
		[DataMember]
		public FullPropertyIdentifier PortRoleProp { get; set; }
		// Path Cost
		[DataMember]
		public FullPropertyIdentifier PortPathCostProp { get; set; }
		// Priority
		[DataMember]
		public FullPropertyIdentifier PortPriorityProp { get; set; }
		// Link Type
		[DataMember]
		public FullPropertyIdentifier PortLinkTypeProp { get; set; }
		// Root Guard
		[DataMember]
		public FullPropertyIdentifier PortRootGuardProp { get; set; }
		// BpduGuard
		[DataMember]
		public FullPropertyIdentifier PortBpduGuardProp { get; set; }
		// BpduTransmit
		[DataMember]
		public FullPropertyIdentifier PortBpduTransmitProp { get; set; }
		// BpduReceive
		[DataMember]
		public FullPropertyIdentifier PortBpduReceiveProp { get; set; }
		// Hello Time
		[DataMember]
		public FullPropertyIdentifier PortHelloTimeprop { get; set; }
		// Port Fast
		[DataMember]
		public FullPropertyIdentifier PortFastprop { get; set; }
		// Constructor
		public MstpMonitoringDataPort(Address portAddress,
		                         FullPropertyIdentifier portStateProp,
		                         FullPropertyIdentifier portRoleProp,
		                         FullPropertyIdentifier portPathCostProp,
		                         FullPropertyIdentifier portPriorityProp,
		                         FullPropertyIdentifier portLinkTypeProp,
		                         FullPropertyIdentifier portRootGuardProp,
		                         FullPropertyIdentifier portBpduGuardProp,
		                         FullPropertyIdentifier portBpduTransmitProp,
		                         FullPropertyIdentifier portBpduReceiveProp,
		                         FullPropertyIdentifier portHelloTimeprop,
		                         FullPropertyIdentifier portFastprop)
		{
			// The argument order must match the property order listed above; the identifiers are
			// all the same type, so a swapped argument still compiles.
			PortAddress = portAddress;

			PortStateProp  = portStateProp ;
			PortRoleProp   = portRoleProp  ;
			PortPathCostProp = portPathCostProp;
			PortPriorityProp = portPriorityProp;
			PortLinkTypeProp = portLinkTypeProp;
			PortRootGuardProp  = portRootGuardProp;
			PortBpduGuardProp  = portBpduGuardProp;
			PortBpduTransmitProp  = portBpduTransmitProp;
			PortBpduReceiveProp  = portBpduReceiveProp;
			PortHelloTimeprop = portHelloTimeprop;
			PortFastprop = portFastprop;
		}
	}
}
