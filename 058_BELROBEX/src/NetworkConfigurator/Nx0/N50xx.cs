using System.Linq;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    using BELROBEX.NetworkConfigurator.Interface;

    /// <summary>
    /// Common base for the N50 models. It holds the LAG and virtual port bases that all of them
    /// share, while each model supplies its own VLAN base and port mapping.
    /// </summary>
    public class N50xx : Nx0xx
    {
        #region Constructor

        public N50xx(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }
        #endregion Constructor

        #region N50xx local data and Properties

        protected override int VirtualPort0Index
        {
            get
            {
                // Shared by all N50 models. The model port mappings pass numbers in this range
                // through unchanged.
                return Nx0xx.N50_VIRTUALPORT0INDEX;
            }

        }
        protected override int Vlan0Index
        {
            get
            {
                return 0; // not possible in SB, will be overridden
            }
        }
        protected override int Lag0Index
        {
            get
            {
                // Shared by all N50 models. The model port mappings pass numbers from here up to
                // N50_MAX_LAG entries through unchanged.
                return Nx0xx.N50_LAG0INDEX;
            }

        }

        #endregion local data and Properties

        #region special overwrites for N50xx

        /// <summary>
        /// resolves the hardware port number (in some cases different from portnumber)
        /// </summary>
        /// <param name="portNumber">given portnumber</param>
        /// <returns>hardware port number</returns>
        public override int GetHardwarePortNumber(int portNumber)
        {
            // this method's behaviour in derived classes is different
            // hence it cannot be implemented centrally in this class
            int hwPortNumber = 0;
            return hwPortNumber;

        }




        #endregion special overwrites

    }

    /// <summary>
    /// 24-port model: 24 gigaports followed by the SLAN ports.
    /// </summary>
    public class N5024C : N50xx
    {
        #region Constructor
        public N5024C(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }
        // port count general
        public static readonly int N5024C_NUM_FRONT_PORTS = 24;
        #endregion Constructor

        /// <summary>
        /// Returns the name suffix for a port. 1..24 give "GE1".."GE24", and 25 up give "SLAN1",
        /// "SLAN2" and so on, e.g. 30 -&gt; "SLAN6". SLAN numbering is continuous here; the split
        /// after SLAN 10 exists only in the hardware numbering.
        /// </summary>
        internal static string PortNameForPortNumber(int portNumber)
        {
            // this is a bit costly, however needed to establish the GUIModel correctly
            string postfix = null;

            if (portNumber > 0)
            {
                if (portNumber <= N5024C_NUM_FRONT_PORTS)
                {
                    // Gigabit Ethernet port
                    postfix = "GE" + portNumber.ToString();
                }
                else if (portNumber <= (N5024C_NUM_FRONT_PORTS + N50_NUM_SLAN_PORTS))
                {
                    // SLAN port
                    int localSlanPortNumber = portNumber - N5024C_NUM_FRONT_PORTS;
                    postfix = "SLAN" + localSlanPortNumber.ToString();
                }
            }

            // Null for 0, negatives and anything past the last SLAN port, so LAG and virtual ports
            // get no name here.
            return postfix;
        }




        /// <summary>
        /// Maps a logical port number to the port number used in management OIDs. Gigaports 1..24
        /// become 25..48. SLAN 1..10 (logical 25..34) become 11..20. SLAN 11 onward (logical 35 up)
        /// starts at 49, right after the gigaports. LAG and virtual port numbers pass through
        /// unchanged.
        /// </summary>
        internal static int GetHardwarePortNumberFromLogicalPortNumberSB(int logicalPortNumber)
        {
            #region N5024C logical -> OID port number translation

            // !!! consists of gigaports followed by slanports. SLAN is not like N502E !!!
            int HwPortNumber = -1;
            // The ranges are tested in this order, so a number that falls both in the port range
            // and in the LAG or virtual range is treated as a port.
            if (logicalPortNumber >= 1 && logicalPortNumber <= N5024C_NUM_FRONT_PORTS)
            {
                // its a gigaport
                HwPortNumber = 24 + logicalPortNumber;
            }
            else if (logicalPortNumber > N5024C_NUM_FRONT_PORTS && (logicalPortNumber - N5024C_NUM_FRONT_PORTS <= 10))
            {
                // its a first series slan port
                HwPortNumber = (logicalPortNumber - N5024C_NUM_FRONT_PORTS) + 10;
            }
            else if (logicalPortNumber - N5024C_NUM_FRONT_PORTS > 10 && (logicalPortNumber - N5024C_NUM_FRONT_PORTS <= N50_NUM_SLAN_PORTS))
            {
                // its a second series slan port
                HwPortNumber = (logicalPortNumber - N5024C_NUM_FRONT_PORTS) - 10 + 48;
            }
            else if ((logicalPortNumber - N50_LAG0INDEX) >= 0 && (logicalPortNumber - N50_LAG0INDEX) < Nx0xx.N50_MAX_LAG)
            {
                // its a lag port
                HwPortNumber = logicalPortNumber;
            }
            else if ((logicalPortNumber >= Nx0xx.N50_VIRTUALPORT0INDEX) && (logicalPortNumber - N50_VIRTUALPORT0INDEX) < Nx0xx.N50_VIRTUALPORTMAX)
            {
                // its a virtual port (e.g. MLAG)
                HwPortNumber = logicalPortNumber;
            }
            // Stays -1 for any number that none of the five ranges accepts, and no exception is
            // thrown.
            return HwPortNumber;
            #endregion N5024C logical -> OID port number translation
        }




        #region N5024C local data and Properties

        /// <summary>
        /// All three models use the same VLAN base.
        /// </summary>
        private static readonly int N5024C_VLAN0INDEX = 87;

        protected override int Vlan0Index
        {
            get
            {
                return N5024C_VLAN0INDEX;
            }
        }

        #endregion local data and Properties

        #region special overwrites for N5024C

        /// <summary>
        /// resolves the hardware port number (in some cases different from portnumber)
        /// </summary>
        /// <param name="portNumber">given portnumber</param>
        /// <returns>hardware port number</returns>
        public override int GetHardwarePortNumber(int portNumber)
        {

            // Replaces the N50xx implementation, which returns 0 for every port.
            return GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);

        }

        #endregion special overwrites


    }

    /// <summary>
    /// 48-port model. The layout is the same as N5024C, but the 48 gigaports shift the logical SLAN
    /// numbers and the hardware base of the second SLAN block.
    /// </summary>
    public class N5048C : N50xx
    {
        #region Constructor
        public N5048C(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }
        // port count general
        public static readonly int N5048C_NUM_FRONT_POE_PORTS = 48;
        /// <summary>
        /// Sets the upper end of the GE range for both naming and mapping.
        /// </summary>
        public static readonly int N5048C_NUM_FRONT_PORTS = 48;
        #endregion Constructor


        /// <summary>
        /// Same scheme as N5024C with 48 GE ports, so 49 -&gt; "SLAN1" and 50 -&gt; "SLAN2".
        /// </summary>
        internal static string PortNameForPortNumber(int portNumber)
        {
            // this is a bit costly, however needed to establish the GUIModel correctly
            string postfix = null;

            if (portNumber > 0)
            {
                if (portNumber <= N5048C_NUM_FRONT_PORTS)
                {
                    // Gigabit Ethernet port
                    postfix = "GE" + portNumber.ToString();
                }
                else if (portNumber <= (N5048C_NUM_FRONT_PORTS + N50_NUM_SLAN_PORTS))
                {
                    // SLAN port
                    int localSlanPortNumber = portNumber - N5048C_NUM_FRONT_PORTS;
                    postfix = "SLAN" + localSlanPortNumber.ToString();
                }
            }

            // Null for 0, negatives and anything past the last SLAN port.
            return postfix;
        }




        /// <summary>
        /// Gigaports 1..48 become 25..72. Logical 49..58 (SLAN 1..10) become 11..20. Logical 59 up
        /// (SLAN 11 onward) start at 73. The gigaport offset is 24 here too, not the front port
        /// count, so 59 -&gt; (59 - 48) - 10 + 72 = 73.
        /// </summary>
        internal static int GetHardwarePortNumberFromLogicalPortNumberSB(int logicalPortNumber)
        {
            #region N5048C logical -> OID port number translation

            // !!! consists of gigaports followed by slanports. SLAN is not like N502E !!!
            int HwPortNumber = -1;
            // The ranges are tested in this order, so a number that falls both in the port range
            // and in the LAG or virtual range is treated as a port.
            if (logicalPortNumber >= 1 && logicalPortNumber <= N5048C_NUM_FRONT_PORTS)
            {
                // its a gigaport
                HwPortNumber = 24 + logicalPortNumber;
            }
            else if (logicalPortNumber > N5048C_NUM_FRONT_PORTS && (logicalPortNumber - N5048C_NUM_FRONT_PORTS <= 10))
            {
                // its a first series slan port
                HwPortNumber = (logicalPortNumber - N5048C_NUM_FRONT_PORTS) + 10;
            }
            else if (logicalPortNumber - N5048C_NUM_FRONT_PORTS > 10 && (logicalPortNumber - N5048C_NUM_FRONT_PORTS <= N50_NUM_SLAN_PORTS))
            {
                // its a second series slan port
                HwPortNumber = (logicalPortNumber - N5048C_NUM_FRONT_PORTS) - 10 + 72;
            }
            else if ((logicalPortNumber - N50_LAG0INDEX) >= 0 && (logicalPortNumber - N50_LAG0INDEX) < Nx0xx.N50_MAX_LAG)
            {
                // its a lag port
                HwPortNumber = logicalPortNumber;
            }
            else if ((logicalPortNumber >= Nx0xx.N50_VIRTUALPORT0INDEX) && (logicalPortNumber - N50_VIRTUALPORT0INDEX) < Nx0xx.N50_VIRTUALPORTMAX)
            {
                // its a virtual port (e.g. MLAG)
                HwPortNumber = logicalPortNumber;
            }
            return HwPortNumber;
            #endregion N5048C logical -> OID port number translation
        }




        #region N5048C local data and Properties

        private static readonly int N5048C_VLAN0INDEX = 87;

        protected override int Vlan0Index
        {
            get
            {
                return N5048C_VLAN0INDEX;
            }
        }

        #endregion local data and Properties

        #region special overwrites for N5048C

        /// <summary>
        /// resolves the hardware port number (in some cases different from portnumber)
        /// </summary>
        /// <param name="portNumber">given portnumber</param>
        /// <returns>hardware port number</returns>
        public override int GetHardwarePortNumber(int portNumber)
        {

            // Replaces the N50xx implementation, which returns 0 for every port.
            return GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);

        }

        #endregion special overwrites


    }
    /// <summary>
    /// Port naming and mapping are identical to N5024C.
    /// </summary>
    public class N5024CF : N50xx
    {
        #region Constructor
        public N5024CF(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }
        // port count general
        public static readonly int N5024CF_NUM_FRONT_PORTS = 24;
        #endregion Constructor

        internal static string PortNameForPortNumber(int portNumber)
        {
            // this is a bit costly, however needed to establish the GUIModel correctly
            string postfix = null;

            if (portNumber > 0)
            {
                if (portNumber <= N5024CF_NUM_FRONT_PORTS)
                {
                    // Gigabit Ethernet port
                    postfix = "GE" + portNumber.ToString();
                }
                else if (portNumber <= (N5024CF_NUM_FRONT_PORTS + N50_NUM_SLAN_PORTS))
                {
                    // SLAN port
                    int localSlanPortNumber = portNumber - N5024CF_NUM_FRONT_PORTS;
                    postfix = "SLAN" + localSlanPortNumber.ToString();
                }
            }

            return postfix;
        }




        internal static int GetHardwarePortNumberFromLogicalPortNumberSB(int logicalPortNumber)
        {
            #region N5024CF logical -> OID port number translation

            // !!! consists of gigaports followed by slanports. SLAN is not like N502E !!!
            int HwPortNumber = -1;
            if (logicalPortNumber >= 1 && logicalPortNumber <= N5024CF_NUM_FRONT_PORTS)
            {
                // its a gigaport
                HwPortNumber = 24 + logicalPortNumber;
            }
            else if (logicalPortNumber > N5024CF_NUM_FRONT_PORTS && (logicalPortNumber - N5024CF_NUM_FRONT_PORTS <= 10))
            {
                // its a first series slan port
                HwPortNumber = (logicalPortNumber - N5024CF_NUM_FRONT_PORTS) + 10;
            }
            else if (logicalPortNumber - N5024CF_NUM_FRONT_PORTS > 10 && (logicalPortNumber - N5024CF_NUM_FRONT_PORTS <= N50_NUM_SLAN_PORTS))
            {
                // its a second series slan port
                HwPortNumber = (logicalPortNumber - N5024CF_NUM_FRONT_PORTS) - 10 + 48;
            }
            else if ((logicalPortNumber - N50_LAG0INDEX) >= 0 && (logicalPortNumber - N50_LAG0INDEX) < Nx0xx.N50_MAX_LAG)
            {
                // its a lag port
                HwPortNumber = logicalPortNumber;
            }
            else if ((logicalPortNumber >= Nx0xx.N50_VIRTUALPORT0INDEX) && (logicalPortNumber - N50_VIRTUALPORT0INDEX) < Nx0xx.N50_VIRTUALPORTMAX)
            {
                // its a virtual port (e.g. MLAG)
                HwPortNumber = logicalPortNumber;
            }
            return HwPortNumber;
            #endregion N5024CF logical -> OID port number translation
        }




        #region N5024CF local data and Properties

        private static readonly int N5024CF_VLAN0INDEX = 87;

        protected override int Vlan0Index
        {
            get
            {
                return N5024CF_VLAN0INDEX;
            }
        }

        #endregion local data and Properties

        #region special overwrites for N5024CF

        /// <summary>
        /// resolves the hardware port number (in some cases different from portnumber)
        /// </summary>
        /// <param name="portNumber">given portnumber</param>
        /// <returns>hardware port number</returns>
        public override int GetHardwarePortNumber(int portNumber)
        {
            // Replaces the N50xx implementation, which returns 0 for every port.
            return GetHardwarePortNumberFromLogicalPortNumberSB(portNumber);

        }
        #endregion special overwrites
    }
}
