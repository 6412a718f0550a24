/*
 * Models a switch family: the N70xx base class sets the start indexes for virtual ports, VLANs and
 * LAGs on top of Nx0xx, and three model classes change only their front-port count and VLAN start.
 * Each model has two static helpers. One turns a logical port number into a display name. The
 * other turns it into a hardware port number, and the model's GetHardwarePortNumber override
 * passes its argument straight to that helper. Neither helper keeps state, so calls can come in
 * any order.
 */
namespace BELROBEX.NetworkConfigurator.Nx0
{
	using System.Xml.Serialization;
	using BELROBEX.Common;
	using BELROBEX.Common.Model;
	using BELROBEX.ConfigurationDatabaseAccess;
	using BELROBEX.NetworkConfigurator;
	using BELROBEX.NetworkConfigurator.Interface;
	using BELROBEX.NetworkConfigurator.LinkAggregation;
	using BELROBEX.NetworkConfigurator.Port;
	using BELROBEX.NetworkConfigurator.PropertyContainer;

	/// <summary>
	/// Defaults shared by the three models. Virtual-port and LAG start indexes come from the N70
	/// constants, the VLAN start is 0, and every port maps to hardware number 0 until a subclass
	/// overrides it.
	/// </summary>
	public class N70xx : Nx0xx
	{
		public N70xx(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent) :
			base(owner, networkElementData, parent)
		{
		}

		protected override int VirtualPort0Index
		{
			get
			{
				return N70_VIRTUALPORT0INDEX;
			}
		}

		protected override int Vlan0Index
		{
			get
			{
				return 0;
			}
		}

		protected override int Lag0Index
		{
			get
			{
				return N70_LAG0INDEX;
			}
		}

		/// <summary>
		/// Returns 0 for any portNumber; only the model classes below supply a real mapping.
		/// </summary>
		public override int GetHardwarePortNumber(int portNumber)
		{
			return 0;
		}
	}

	public class N7024C : N70xx
	{
		/// <summary>
		/// All three models use 87 as their VLAN start index, in place of the 0 that N70xx returns.
		/// </summary>
		private static readonly int N7024C_VLAN0INDEX = 87;
		public static readonly int N7024C_NUM_FRONT_PORTS = 24;

		public N7024C(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent) :
			base(owner, networkElementData, parent)
		{
		}

		/// <summary>
		/// Front ports get "GE" plus their number, and the next N70_NUM_SLAN_PORTS numbers get
		/// "SLAN" counted from 1; zero, negatives and anything past that range give null. For
		/// example, 3 gives "GE3", and 26 gives "SLAN2" when at least two SLAN ports exist.
		/// </summary>
		internal static string PortNameForPortNumber(int portNumber)
		{
			string portName = null;
			if (portNumber > 0)
			{
				if (portNumber <= N7024C_NUM_FRONT_PORTS)
				{
					portName = "GE" + portNumber;
				}
				else if (portNumber <= N7024C_NUM_FRONT_PORTS + N70_NUM_SLAN_PORTS)
				{
					int sLanPort = portNumber - N7024C_NUM_FRONT_PORTS;
					portName = "SLAN" + sLanPort;

				}
			}
			return portName;
		}

		/// <summary>
		/// Converts a logical port number to the hardware port number.
		/// </summary>
		/// <param name="logicalPortNumber">the port number of the logical port.</param>
		/// <returns>the hardware port number, or -1 if the port number is unknown.</returns>
		internal static int GetHardwarePortNumberFromLogicalPortNumberSB(int logicalPortNumber)
		{
			// Stays -1 when no branch matches, for example for 0 or a negative number.
			int hardwarePortNumber = -1;

			// The branches are tested in order and the first match wins, so the front-port and
			// back-port windows are claimed before the LAG and virtual-port windows.
			if (logicalPortNumber >= 1 && logicalPortNumber <= N7024C_NUM_FRONT_PORTS)
			{ // 10/100/1000Mb/switch ports on front of board
				// Front ports 1..24 map to 25..48; for example, logical 5 gives hardware 29.
				hardwarePortNumber = 24 + logicalPortNumber;
			}
			else if (logicalPortNumber > N7024C_NUM_FRONT_PORTS && (logicalPortNumber - N7024C_NUM_FRONT_PORTS) <= 10)
			{ // 10/100/1000 back/connector ports
				// The first 10 numbers after the front ports map to 11..20; for example, logical
				// 26 is offset 2 and gives hardware 12.
				hardwarePortNumber = logicalPortNumber - N7024C_NUM_FRONT_PORTS + 10;
			}
			else if ((logicalPortNumber - N7024C_NUM_FRONT_PORTS) > 10 && (logicalPortNumber - N7024C_NUM_FRONT_PORTS) <= N70_NUM_SLAN_PORTS)
			{ // SLAN ports on back of board
				// Offsets above 10, up to N70_NUM_SLAN_PORTS, map upward from 49; for example,
				// logical 36 is offset 12, so 36 - 24 - 10 + 48 = 50.
				hardwarePortNumber = logicalPortNumber - N7024C_NUM_FRONT_PORTS - 10 + 48;
			}
			else if ((logicalPortNumber - N70_LAG0INDEX) >= 0 && (logicalPortNumber - N70_LAG0INDEX) < N70_MAX_LAG)
			{ // LAG's
				hardwarePortNumber = logicalPortNumber;
			}
            else if (logicalPortNumber >= N70_VIRTUALPORT0INDEX && ((logicalPortNumber - N70_VIRTUALPORT0INDEX) < N70_VIRTUALPORTMAX))
            { // VIRTUALPORT's
                hardwarePortNumber = logicalPortNumber;
            }
			return hardwarePortNumber;
		}

		protected override int Vlan0Index
		{
			get
			{
				return N7024C_VLAN0INDEX;
			}
		}

		public override int GetHardwarePortNumber(int portNumber)
		{
			return GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
		}
	}

	public class N7048C : N70xx
	{
		private static readonly int N7048C_VLAN0INDEX = 87;
		public static readonly int N7048C_NUM_FRONT_POE_PORTS = 48;
		public static readonly int N7048C_NUM_FRONT_PORTS = 48;

		public N7048C(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent) :
			base(owner, networkElementData, parent)
		{
		}

		internal static string PortNameForPortNumber(int portNumber)
		{
			string portName = null;
			if (portNumber > 0)
			{
				if (portNumber <= N7048C_NUM_FRONT_PORTS)
				{
					portName = "GE" + portNumber;
				}
				else if (portNumber <= N7048C_NUM_FRONT_PORTS + N70_NUM_SLAN_PORTS)
				{
					int sLanPort = portNumber - N7048C_NUM_FRONT_PORTS;
					portName = "SLAN" + sLanPort;

				}
			}
			return portName;
		}

		/// <summary>
		/// Converts a logical port number to the hardware port number.
		/// </summary>
		/// <param name="logicalPortNumber">the port number of the logical port.</param>
		/// <returns>the hardware port number, or -1 if the port number is unknown.</returns>
		internal static int GetHardwarePortNumberFromLogicalPortNumberSB(int logicalPortNumber)
		{
			int hardwarePortNumber = -1;

			if (logicalPortNumber >= 1 && logicalPortNumber <= N7048C_NUM_FRONT_PORTS)
			{ // 10/100/1000Mb/switch ports on front of board
				// With 48 front ports, logical 1..48 map to hardware 25..72, so 48 gives 72.
				hardwarePortNumber = 24 + logicalPortNumber;
			}
			else if (logicalPortNumber > N7048C_NUM_FRONT_PORTS && (logicalPortNumber - N7048C_NUM_FRONT_PORTS) <= 10)
			{ // 10/100/1000 back/connector ports
				// Logical 49..58 map to hardware 11..20; for example, 50 gives 12.
				hardwarePortNumber = logicalPortNumber - N7048C_NUM_FRONT_PORTS + 10;
			}
			else if ((logicalPortNumber - N7048C_NUM_FRONT_PORTS) > 10 && (logicalPortNumber - N7048C_NUM_FRONT_PORTS) <= N70_NUM_SLAN_PORTS)
			{ // SLAN ports on back of board
				// The SLAN range starts at 73 here, after the larger front block; logical 59 is
				// offset 11 and gives 59 - 48 - 10 + 72 = 73.
				hardwarePortNumber = logicalPortNumber - N7048C_NUM_FRONT_PORTS - 10 + 72;
			}
			else if ((logicalPortNumber - N70_LAG0INDEX) >= 0 && (logicalPortNumber - N70_LAG0INDEX) < N70_MAX_LAG)
			{ // LAG's
				hardwarePortNumber = logicalPortNumber;
			}
			else if (logicalPortNumber >= N70_VIRTUALPORT0INDEX && ((logicalPortNumber - N70_VIRTUALPORT0INDEX) < N70_VIRTUALPORTMAX))
			{ // VIRTUALPORT's
				hardwarePortNumber = logicalPortNumber;
			}
			return hardwarePortNumber;
		}

		protected override int Vlan0Index
		{
			get
			{
				return N7048C_VLAN0INDEX;

			}
		}

		public override int GetHardwarePortNumber(int portNumber)
		{
			return GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
		}
	}

	public class N7024CF : N70xx
	{
		private static readonly int N7024CF_VLAN0INDEX = 87;
		public static readonly int N7024CF_NUM_FRONT_PORTS = 24;

		public N7024CF(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent) :
			base(owner, networkElementData, parent)
		{
		}

		internal static string PortNameForPortNumber(int portNumber)
		{
			string portName = null;
			if (portNumber > 0)
			{
				if (portNumber <= N7024CF_NUM_FRONT_PORTS)
				{
					portName = "GE" + portNumber;
				}
				else if (portNumber <= N7024CF_NUM_FRONT_PORTS + N70_NUM_SLAN_PORTS)
				{
					int sLanPort = portNumber - N7024CF_NUM_FRONT_PORTS;
					portName = "SLAN" + sLanPort;

				}
			}
			return portName;
		}

		/// <summary>
		/// Converts a logical port number to the hardware port number.
		/// </summary>
		/// <param name="logicalPortNumber">the port number of the logical port.</param>
		/// <returns>the hardware port number, or -1 if the port number is unknown.</returns>
		internal static int GetHardwarePortNumberFromLogicalPortNumberSB(int logicalPortNumber)
		{
			int hardwarePortNumber = -1;

			if (logicalPortNumber >= 1 && logicalPortNumber <= N7024CF_NUM_FRONT_PORTS)
			{ // 10/100/1000Mb/switch ports on front of board
				// The numbering is the same as N7024C: logical 1..24 map to 25..48.
				hardwarePortNumber = 24 + logicalPortNumber;
			}
			else if (logicalPortNumber > N7024CF_NUM_FRONT_PORTS && (logicalPortNumber - N7024CF_NUM_FRONT_PORTS) <= 10)
			{ // 10/100/1000 back/connector ports
				hardwarePortNumber = logicalPortNumber - N7024CF_NUM_FRONT_PORTS + 10;
			}
			else if ((logicalPortNumber - N7024CF_NUM_FRONT_PORTS) > 10 && (logicalPortNumber - N7024CF_NUM_FRONT_PORTS) <= N70_NUM_SLAN_PORTS)
			{ // SLAN ports on back of board
				// The SLAN start is 48 + 1, as on N7024C, because both have 24 front ports.
				hardwarePortNumber = logicalPortNumber - N7024CF_NUM_FRONT_PORTS - 10 + 48;
			}
			else if ((logicalPortNumber - N70_LAG0INDEX) >= 0 && (logicalPortNumber - N70_LAG0INDEX) < N70_MAX_LAG)
			{ // LAG's
				hardwarePortNumber = logicalPortNumber;
			}
			else if (logicalPortNumber >= N70_VIRTUALPORT0INDEX && ((logicalPortNumber - N70_VIRTUALPORT0INDEX) < N70_VIRTUALPORTMAX))
			{ // VIRTUALPORT's
				hardwarePortNumber = logicalPortNumber;
			}
			return hardwarePortNumber;
		}

		protected override int Vlan0Index
		{
			get
			{
				return N7024CF_VLAN0INDEX;
			}
		}

		public override int GetHardwarePortNumber(int portNumber)
		{
			return GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);
		}
	}
}
