/*
 * Wraps wizard data for the VLAN routing wizard and gives typed access to it: the current step,
 * the routing protocol's address, and a configuration table with one row per node, a
 * routing-enabled column and one column per VLAN named by its address. The list properties and the
 * get/set methods derive nodes and VLANs from that table's rows and columns, finding rows by node
 * address. The static methods check an "address/suffix" string and turn it into an IP address and
 * a subnet mask.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VLANRouting;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Net;

    public class VLANRoutingDataHandler : WizardDataHandler, IVLANRoutingDataHandler, IWizardDataHandler
    {
        #region Constructors

        public VLANRoutingDataHandler() : base() { }

        public VLANRoutingDataHandler(WCFWizardData data) : base(data) { }

        public VLANRoutingDataHandler(string wizardType) : base(wizardType) { }

        #endregion

        /// <summary>
        /// The steps of the vlan routing wizard.
        /// </summary>
        public enum VLANRoutingWizardStep
        {

            /// <summary>
            /// First step - loads the current vlan routing configuration
            /// </summary>
            retrieveCurrentConfiguration,

            changeConfiguration
        }

        /// <summary>
        /// The current vlan routing wizard step
        /// </summary>
        public VLANRoutingWizardStep WizardStep
        {
            // Step is stored as an int; the enum order fixes the values,
            // retrieveCurrentConfiguration 0 and changeConfiguration 1.
            get { return (VLANRoutingWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        /// <summary>
        /// Return the resulting address of the created or modified module as a string.
        /// </summary>
        public override Address ResultingAddress
        {
            get
            {
                Address result = null;
                // Returns the first address stored under the protocol key, or null when none is
                // stored.
                List<Address> involved = WizardData.GetInvolvedElements<Address>("Created VLAN Routing Protocol");
                if (involved.Count > 0)
                    result = involved[0];
                return result;
            }
        }

        public override string FinishedReport
        {
            // A null address adds nothing to the text.
            get { return "created or modified vlan routing: " + ResultingAddress; }
        }

        /// <summary>
        /// Address of the created VLAN Routing protocol
        /// </summary>
        public Address CreatedProtocol
        {
            get
            {
                return ResultingAddress;
            }
            set
            {
                // Clearing first keeps at most one address under the key, the one ResultingAddress
                // returns.
                WizardData.ClearInvolvedElementList("Created VLAN Routing Protocol");
                WizardData.AddInvolvedElement("Created VLAN Routing Protocol", value);
            }
        }


        /// <summary>
        /// Configuration data with one row per node, keyed by the node address.
        /// </summary>
        public DataTable ConfigurationData
        {
            get
            {
                // The primary key is set on the node address column on every read, which lets
                // Rows.Find look rows up by node address string.
                var table = WizardData.GetDataTable("ConfigurationData");
                DataColumn idColumn = table.Columns[AddressType.NodeAddress.ToString()];
                table.PrimaryKey = new DataColumn[] { idColumn };
                return table;
            }
            set
            {
                // Renames the passed table in place to the fixed name the getter reads.
                value.TableName = "ConfigurationData";
                WizardData.AddDataTable(value);
            }
        }








        /// <summary>
        /// Returns a list of virtual LAN addresses.
        /// </summary>
        public List<Address> VirtualLanList
        {
            get
            {
                var retValue = new List<Address>();
                var ct = ConfigurationData;
                if (ct != null)
                {

                    // Every column except the node address and routing-enabled columns is a VLAN
                    // whose name parses back to an address; e.g. those two columns plus two VLAN
                    // columns give two addresses, in column order.
                    foreach (DataColumn column in ct.Columns)
                    {
                        string colname = column.ColumnName;
                        if (colname == AddressType.NodeAddress.ToString() || colname == typeof(VlanRouting.RoutingEnabledProperty).Name) continue;
                        retValue.Add(Address.FromString(colname));
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// Returns a list of node addresses.
        /// </summary>
        public List<Address> NodeList
        {
            get
            {
                var retValue = new List<Address>();
                var ct = ConfigurationData;
                if (ct != null)
                {

                    // One address per row, read from its node address cell.
                    foreach (DataRow row in ct.Rows)
                    {
                        string nodeaddress = row[AddressType.NodeAddress.ToString()].ToString();
                        retValue.Add(Address.FromString(nodeaddress));
                    }
                }
                return retValue;
            }
        }

        public void SetRoutingEnabled(Address node,bool newValue)
        {
            // Rows.Find returns null for a node with no row, so the node must be in the table
            // before any of these accessors are used.
            var row = ConfigurationData.Rows.Find(node.ToString());
            row[typeof(VlanRouting.RoutingEnabledProperty).Name] = newValue;
        }

        public bool GetRoutingEnabled(Address node)
        {
            var row = ConfigurationData.Rows.Find(node.ToString());
            // The cell is cast straight to bool, so it must hold a boolean value.
            return (bool)row[typeof(VlanRouting.RoutingEnabledProperty).Name];
        }

        public void SetIPAddress(Address node, Address virtualLan, string newValue)
        {
            var row = ConfigurationData.Rows.Find(node.ToString());
            row[virtualLan.ToString()] = newValue;
        }

        public string GetIPAddress(Address node, Address virtualLan)
        {
            var row = ConfigurationData.Rows.Find(node.ToString());
            // A DBNull cell yields an empty string.
            return row[virtualLan.ToString()].ToString();
        }
        

        public static void CheckIpAddressAndSubnetMask(string ipAddress, ref MethodResult result)
        {
            // These two inputs return at once, leaving result as it came in.
            if (ipAddress == ".../" || ipAddress == "") return;

            // The mask is checked only if the address part passed.
            ParseIpAddress(ipAddress, ref result);
            if (result.Success)
            {
                ParseSubnetMask(ipAddress, ref result);
            }
        }

        public static IPAddress ParseIpAddress(string ipAddress, ref MethodResult result)
        {
            IPAddress ip = null;
            // Only input with exactly one '/' is checked; anything else returns null without
            // adding an error.
            String[] parts = ipAddress.Split('/');
            if (parts.Length == 2)
            {
                try
                {
                    String check = parts[0];
                    String[] split = check.Split('.');
                    // Four dot-separated parts are converted byte by byte; Convert.ToByte throws
                    // on text outside 0 to 255, which the catch turns into an error. Other forms
                    // go to IPAddress.Parse.
                    if (split.Length == 4)
                    {
                        byte[] param = new byte[4];
                        for (int i = 0; i < split.Length; i++)
                        {
                            param[i] = Convert.ToByte(split[i]);
                        }
                        ip = new IPAddress(param);
                    }
                    else
                    {
                        ip = IPAddress.Parse(check);
                    }

                    byte[] address = ip.GetAddressBytes();

                    if (address[0] > 223 || address[0] == 0)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress, ipAddress));
                    }
                }
                catch (Exception)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress, ipAddress));
                }
            }

            return ip;
        }
        public static IPAddress ParseSubnetMask(string ipAddress, ref MethodResult result)
        {
            IPAddress mask = null;
            var split = ipAddress.Split('/');
            // The error is added first and replaced by OK only when a mask is built, so a
            // non-numeric suffix or one of 31 or more leaves the error in result.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress, ipAddress));
            if (split.Length == 2)
            {
                try
                {
                    var suffix = Convert.ToInt32(split[1]);
                    if (suffix < 31)
                    {
                        // Suffix 24 on a little-endian machine: GetMaskBitsFromSuffix gives
                        // 0xFFFFFF00, BitConverter yields bytes 00 FF FF FF, ReverseBytes turns
                        // them into FF FF FF 00, so the mask is 255.255.255.0.
                        mask = new IPAddress(ReverseBytes(BitConverter.GetBytes((uint)GetMaskBitsFromSuffix(suffix))));
                        result = MethodResult.OK;
                    }
                }
                catch (Exception)
                { }
            }

            return mask;
        }

        private static byte[] ReverseBytes(byte[] inArray)
        {
            // Swaps bytes from both ends toward the middle in place and returns the same array.
            int highCtr = inArray.Length - 1;

            for (int i = 0; i < inArray.Length / 2; i++)
            {
                byte temp = inArray[i];
                inArray[i] = inArray[highCtr];
                inArray[highCtr] = temp;
                highCtr -= 1;
            }
            return inArray;
        }
        private static Int64 GetMaskBitsFromSuffix(int suffix)
        {
            // Builds suffix one-bits, then shifts them to the top of 32 bits; e.g. suffix 3 builds
            // 0b111 and shifts it by 29, giving 0xE0000000.
            Int64 bits = 1;

            for (int i = 0; i < suffix - 1; i++)
            {
                bits = (bits << 1) + 1;
            }
            bits <<= 32 - suffix;

            return bits;
        }
    }
}
