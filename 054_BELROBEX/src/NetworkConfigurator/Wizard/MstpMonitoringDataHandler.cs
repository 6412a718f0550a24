/*
 * Wraps an MstpMonitoringData object for the monitoring side: it exposes its fields read-only and
 * fills its module, port and VLAN service lists. The Add methods wrap the given property
 * identifiers in entry objects and append them to the lists owned by the data object. Those lists
 * are created in its parameterless constructor, so reads and appends act on the same object.
 */
using System.Collections.Generic;

using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	public class MstpMonitoringDataHandler : BELROBEX.MonitoringDataHandler<MstpMonitoringData>
	{
		public MstpMonitoringDataHandler(MstpMonitoringData data) : base(data){}

		public int InstanceId
		{
			get { return this.Data.InstanceId; }
		}
		public Address ProtocolAddress
		{
			get { return this.Data.ProtocolAddress; }
		}
		public string InstanceName
		{
			get { return this.Data.InstanceName; }
		}
		public int RegionRevision
		{
			get { return this.Data.RegionRevision; }
		}
		public string RegionName
		{
			get { return this.Data.RegionName; }
		}

		public List<Address> Services
		{
			get { return this.Data.Services; }
		}

		public List<MstpMonitoringDataModule> Modules
		{
			get { return this.Data.Modules; }
		}
		/// <summary>
		/// Appends without checking for an existing entry for the card, so calling this twice for
		/// one card gives two modules.
		/// </summary>
		public void AddModule(Address nodeAddress,
		                      FullPropertyIdentifier forwardTimeProp,
		                      FullPropertyIdentifier maxAgingProp,
		                      FullPropertyIdentifier regionProp,
		                      FullPropertyIdentifier revisionProp,
		                      FullPropertyIdentifier bridgeprioProp,
		                      FullPropertyIdentifier macAddressProp,
		                      FullPropertyIdentifier bridgeRoleProp,
		                      FullPropertyIdentifier cstRootAddressProp)
		{
			// Arguments are passed by position. The order here must match the
			// MstpMonitoringDataModule constructor, or identifiers end up in the wrong fields.
			this.Modules.Add(new MstpMonitoringDataModule(nodeAddress,
			                                        forwardTimeProp,
			                                        maxAgingProp,
			                                        regionProp,
			                                        revisionProp,
			                                        bridgeprioProp,
			                                        macAddressProp,
			                                        bridgeRoleProp,
			                                        cstRootAddressProp));
		}
		public List<MstpMonitoringDataVlanService> VlanServices
		{
			get { return this.Data.VlanServices; }
		}
		/// <summary>
		/// Wraps only the address. Duplicate addresses are appended again.
		/// </summary>
		public void AddVlanService(Address vlanServiceAddress) 
		{
			this.VlanServices.Add(new MstpMonitoringDataVlanService(vlanServiceAddress));
		}
		public List<MstpMonitoringDataPort> Ports
		{
			get { return this.Data.Ports; }
		}
		/// <summary>
		/// Like AddModule, this appends without a duplicate check.
		/// </summary>
		public void AddPort(Address portAddress,
		                    FullPropertyIdentifier portStateProp,
		                    FullPropertyIdentifier portRoleProp,
		                    FullPropertyIdentifier portPathCostProp,
		                    FullPropertyIdentifier portPriorityProp,
		                    FullPropertyIdentifier portLinkypeProp,
		                    FullPropertyIdentifier portRootGuardProp,
		                    FullPropertyIdentifier portBpduGuardProp,
		                    FullPropertyIdentifier portBpduTransmitProp,
		                    FullPropertyIdentifier portBpduReceiveProp,
		                    FullPropertyIdentifier portHelloTimeprop,
		                    FullPropertyIdentifier portFastprop)
		{
			// The twelve identifiers are passed to MstpMonitoringDataPort by position, so their
			// order must stay in step with that constructor's parameter list.
			this.Ports.Add(new MstpMonitoringDataPort(portAddress, portStateProp, portRoleProp,
			                                      portPathCostProp, portPriorityProp, portLinkypeProp,portRootGuardProp,
			                                      portBpduGuardProp,portBpduTransmitProp,portBpduReceiveProp,
			                                      portHelloTimeprop,portFastprop));
		}
	}
}
