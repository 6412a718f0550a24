namespace BELROBEX.NetworkConfigurator.Nx0
{
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using BELROBEX.Common.Model;
	using BELROBEX.ConfigurationDatabaseAccess;
	using BELROBEX.NetworkConfigurator;
	using BELROBEX.NetworkConfigurator.Interface;
	using BELROBEX.NetworkConfigurator.Layer2;
	using BELROBEX.NetworkConfigurator.LinkAggregation;
	using BELROBEX.NetworkConfigurator.MACACL;
	using BELROBEX.NetworkConfigurator.PIM;
	using BELROBEX.NetworkConfigurator.Port;

	public class Nx0xxFrontEndPort : N50xxPort, IAggregatablePort
	{
		public Nx0xxFrontEndPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
			: base(nc, networkElementData, parent)
		{ }

		/// <summary>
		/// Defers to the base rules but never allows a virtual-port connection on a front-end port.
		/// </summary>
		public override bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType)
		{
			bool ret = base.IsCompatibleWith(externallanType);
			if (externallanType == NCDefinitions.ConnectionTypes.SLan)
				ret = false;
			return ret;
		}
		
		#region Protected Properties

		public override string PortType
		{
			get
			{
				return "N50 Front-end Port";
			}
		}
		
		#endregion
	}

	/// <summary>
	/// Port class representing the L2 PoE Front End Ports specificaly.
	/// This was created to allow the keysweitch icons to be overlaid on the PoE only ports.
	/// </summary>
	public class Nx0xxFrontEndPowerOverEthernetPort : N50xxPort, IAggregatablePort
	{
		public Nx0xxFrontEndPowerOverEthernetPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
			: base(nc, networkElementData, parent)
		{ }

		/// <summary>
		/// Same rule as the plain front-end port: virtual-port connections are always refused.
		/// </summary>
		public override bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType)
		{
			bool ret = base.IsCompatibleWith(externallanType);
			if (externallanType == NCDefinitions.ConnectionTypes.SLan)
				ret = false;
			return ret;
		}

		#region Protected Properties

		public override string PortType
		{
			get
			{
				return "N50 PowerOverEthernet Front-end Port";
			}
		}

		#endregion
	}

	public class Nx0xxComboFrontEndPort : N50xxPort, IAggregatablePort
	{
		public Nx0xxComboFrontEndPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
			: base(nc, networkElementData, parent)
		{ }

		/// <summary>
		/// Same rule as the other front-end ports: virtual-port connections are always refused.
		/// </summary>
		public override bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType)
		{
			bool ret = base.IsCompatibleWith(externallanType);
			if (externallanType == NCDefinitions.ConnectionTypes.SLan)
				ret = false;
			return ret;
		}

		#region Protected Properties

		public override string PortType
		{
			get
			{
				return "N50 Combo Front-end Port";
			}
		}

		#endregion
	}
	
	/// <summary>
	/// The back-end (IWCF) port for a N50 BladeOrCB. This port cannot route packets.
	/// </summary>
	public class Nx0xxSLanPort : N50xxPort
	{
		public Nx0xxSLanPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
			: base(nc, networkElementData, parent)
		{ }

		#region Protected Properties

		public override string PortType
		{
			get
			{
				return "N50 Back-end Port";
			}
		}

		/// <summary>
		/// This is the reverse of the front-end ports. Only a virtual-port connection can pass, and
		/// only if the base rules also allow it.
		/// </summary>
		public override bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType)
		{
			bool ret = base.IsCompatibleWith(externallanType);
			if (externallanType != NCDefinitions.ConnectionTypes.SLan)
				ret = false;
			return ret;
		}

		public override bool IsVirtualLanEndPort
		{
			// Back-end ports are never treated as virtual LAN end ports.
			get { return false; }
		}
		
		#endregion

		/// <summary>
		/// Back-end ports on a BladeOrStandby module (i.e M30 SLAN port or Serial port)
		/// are usually destination-only because they can only be used as a destination port
		/// in a routing cluster. 
		/// </summary>
		public override bool IsDestinationPort()
		{
			// Always true for this port type, whatever its connections.
			return true;
		}
	}
	
	/// <summary>
	/// The virtual port model of a N50.
	/// </summary>
	public class Nx0xxVirtualPort : N50xxPort, IAggregatablePort, IVirtualFrontPort
	{       
		#region Public Properties

		public override bool IsVirtualLanEndPort
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns an empty list of Ports since virtualports cannot be aggregated
		/// </summary>
		public override List<INCPort> AggregatedPorts
		{
			get
			{
				// A fresh empty list is built on every call, so anything a caller adds to it is
				// not kept by the port.
				return new List<INCPort>();
			}
		}

		#endregion Public Properties
		
		public Nx0xxVirtualPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
			: base(nc, networkElementData, parent)
		{ }

		/// <summary>
		/// Refuses every connection type without consulting the base rules.
		/// </summary>
		public override bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType)
		{
			//External L3 interfaces are not supported on a L3 virtual port
			//You must use a VLAN in the connection to specify the VLAN caps.
			return false;
		}

		#region Protected Properties

		public override string PortType
		{
			get
			{
				return "N50 Virtual Port";
			}
		}
		
		#endregion
	}
}
