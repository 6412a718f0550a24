/*
 * Adds one SNMP-read table of ring status values to the generic device and reports its own license
 * type. Each table row is built from nine read-through properties. Each property pairs a common
 * implementation, which gives the property type and for two columns an int-to-text map, with an
 * SNMP implementation that reads the table OID from its owner table and appends a fixed column
 * suffix. The table OID is the device's MonitoringTableOid, or SystemOid plus ".5.4.2" when that
 * is blank. Three port-list columns swap in a reader that turns the returned bit string into the
 * position of its first set bit.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;

namespace BELROBEX.GenericDevice.ElementManager
{
    /// <summary>
    /// Device type that inherits the generic device behaviour and adds the ring status table.
    /// </summary>
    public class ETS : GenericDevice
    {
        public ETS(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            // The table is registered in the constructor, so every ETS instance carries it from
            // creation on.
            AddPropertyTable(new RedundantGigabitEthernetRingStatusTable(this));
        }

        /// <summary>
        /// Reports the ETS-specific license kind instead of the one the base class would give.
        /// </summary>
        public override LicenseType GetNodeLicenseType()
        {
            return LicenseType.EtsDevice;
        }

        /// <summary>
        /// Table whose OID is taken from the owning ETS and whose rows are built by
        /// CreateRowInModel.
        /// </summary>
        public class RedundantGigabitEthernetRingStatusTable : PropertyTable
        {
            public RedundantGigabitEthernetRingStatusTable(ETS parent)
                : base(parent)
            {
            }

            /// <summary>
            /// Builds one row for the given index; each property gets this table as parent and the
            /// same rowIndex, so all nine columns address the same table row.
            /// </summary>
            public override PropertyTableRow CreateRowInModel(string rowIndex)
            {
                var row = new PropertyTableRow();
                row.AddProperty(new RingStatusIdProperty(this, rowIndex));
                row.AddProperty(new DeviceRoleProperty(this, rowIndex));
                row.AddProperty(new RingPortList1Property(this, rowIndex));
                row.AddProperty(new RingPortList2Property(this, rowIndex));
                row.AddProperty(new RingStatusProperty(this, rowIndex));
                row.AddProperty(new RmMacProperty(this, rowIndex));
                row.AddProperty(new BlockedPortProperty(this, rowIndex));
                row.AddProperty(new RoleTransitionCountProperty(this, rowIndex));
                row.AddProperty(new RingStateTransitionCountProperty(this, rowIndex));
                return row;
            }

            public override string GetOid()
            {
                // Only an ETS parent can supply the OID fields; any other parent yields null, and
                // the column OIDs then start with the bare suffix because C# concatenates null as
                // an empty string.
                if (!(ParentElement is ETS baseElement))
                {
                    return null;
                }

                // Whitespace-only counts as unset, so for SystemOid "S" and a blank
                // MonitoringTableOid the table OID becomes "S.5.4.2"; any non-blank
                // MonitoringTableOid is used unchanged.
                if (string.IsNullOrWhiteSpace(baseElement.MonitoringTableOid))
                {
                    return baseElement.SystemOid + ".5.4.2";
                }

                return baseElement.MonitoringTableOid;
            }
        }

        /// <summary>
        /// Measured value that reads the raw string from the base class and reduces it to a single
        /// port number given as text.
        /// </summary>
        public class PortBitStringToIntegerMeasuredValue : MeasuredValue<string>
        {
            public PortBitStringToIntegerMeasuredValue(IPropertyEM property)
                : base(property)
            {
            }

            public override string Read(ref MethodResult result)
            {
                // The base read fills result; the conversion below runs only when that read
                // succeeded.
                var portString = base.Read(ref result);
                if (result.Success)
                {
                    // Scans left to right and returns the 1-based position of the first '1'
                    // character, so "0010" gives "3" and "1000" gives "1"; later set bits are
                    // ignored.
                    for (var i = 1; i <= portString.Length; i++)
                    {
                        if (portString[i - 1] == '1')
                        {
                            return i.ToString();
                        }
                    }
                }

                // Reached when the read failed or the string holds no '1', so both cases give an
                // empty string rather than a port number.
                return string.Empty;
            }
        }

        /// <summary>
        /// Column 1 property; the same constructor pattern is repeated for every column below.
        /// </summary>
        public class RingStatusIdProperty : ReadThrough<int>
        {
            public RingStatusIdProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RingStatusId(), new RingStatusIdSNMP())
            {
                RowIndex = rowIndex;
                // The SNMP part needs Owner before any GetOid call, since its GetOid calls
                // Owner.GetOid(); without this assignment that call would dereference a null
                // Owner.
                if (PropertyImplementationSNMP is RingStatusIdSNMP snmp) snmp.Owner = parent;
            }
        }

        public class RingStatusId : IPropertyImplementationCommon<int>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class RingStatusIdSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            /// <summary>
            /// Column suffix ".1.1." is appended to the table OID; each column class uses its own
            /// suffix, running ".1.1.", ".1.3." and then ".1.4." through ".1.10.".
            /// </summary>
            public override string GetOid()
            {
                return Owner.GetOid() + ".1.1.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.Integer;
            }
        }

        public class DeviceRoleProperty : ReadThrough<int>
        {
            public DeviceRoleProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new DeviceRole(), new DeviceRoleSNMP())
            {
                RowIndex = rowIndex;
                if (PropertyImplementationSNMP is DeviceRoleSNMP snmp) snmp.Owner = parent;
            }
        }

        public class DeviceRole : IPropertyImplementationCommon<int>
        {
            /// <summary>
            /// Numeric values the device reports for its role; the map below gives each one a
            /// display text.
            /// </summary>
            public enum Values
            {
                Disabled = 1,
                RedundancyManager = 2,
                NonRedundancyManager = 3
            }

            /// <summary>
            /// Built once when the type is first used, so the texts are translated at that moment;
            /// "Disabled" is looked up in the MainApp module, the other two in the Default module.
            /// </summary>
            public static readonly Dictionary<int, string> EnumToString
                = new Dictionary<int, string>
                {
                    { (int)Values.Disabled, GuiTranslation.Translate("Disabled", ModuleType.MainApp) },
                    { (int)Values.RedundancyManager, GuiTranslation.Translate("RedundancyManager", ModuleType.Default) },
                    { (int)Values.NonRedundancyManager, GuiTranslation.Translate("NonRedundancyManager", ModuleType.Default) }
                };

            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }

            /// <summary>
            /// Gives the int-to-text map for displaying the role; a value not in the map has no
            /// entry.
            /// </summary>
            public override Dictionary<int, string> GetEnums()
            {
                return EnumToString;
            }
        }

        public class DeviceRoleSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.3."; no column in this table uses ".1.2.".
                return Owner.GetOid() + ".1.3.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.Integer;
            }
        }

        public class RingPortList1Property : ReadThrough<string>
        {
            public RingPortList1Property(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RingPortList1(), new RingPortList1SNMP())
            {
                RowIndex = rowIndex;
                // Replaces the default measured value so that a read returns the first set port
                // position instead of the raw octet string.
                MeasuredValue = new PortBitStringToIntegerMeasuredValue(this);
                if (PropertyImplementationSNMP is RingPortList1SNMP snmp) snmp.Owner = parent;
            }
        }

        public class RingPortList1 : IPropertyImplementationCommon<string>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class RingPortList1SNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.4." for the first port list.
                return Owner.GetOid() + ".1.4.";
            }

            public override SNMPType GetSNMPType()
            {
                // Read as an octet string, which the measured value set in the property
                // constructor then scans for its first '1'.
                return SNMPType.OctetString;
            }
        }

        public class RingPortList2Property : ReadThrough<string>
        {
            public RingPortList2Property(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RingPortList2(), new RingPortList2SNMP())
            {
                RowIndex = rowIndex;
                // Same conversion as the first port list, so both ring port columns show one port
                // number each.
                MeasuredValue = new PortBitStringToIntegerMeasuredValue(this);
                if (PropertyImplementationSNMP is RingPortList2SNMP snmp) snmp.Owner = parent;
            }
        }

        public class RingPortList2 : IPropertyImplementationCommon<string>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class RingPortList2SNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.5." for the second port list.
                return Owner.GetOid() + ".1.5.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.OctetString;
            }
        }

        public class RingStatusProperty : ReadThrough<int>
        {
            public RingStatusProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RingStatus(), new RingStatusSNMP())
            {
                RowIndex = rowIndex;
                if (PropertyImplementationSNMP is RingStatusSNMP snmp) snmp.Owner = parent;
            }
        }

        public class RingStatus : IPropertyImplementationCommon<int>
        {
            /// <summary>
            /// Status values 1 to 3; Disabled shares its text key and MainApp module with the
            /// device role map.
            /// </summary>
            public enum Values
            {
                Disabled = 1,
                Normal = 2,
                Abnormal = 3
            }

            /// <summary>
            /// Static and translated once at first use of the type, like the device role map.
            /// </summary>
            public static readonly Dictionary<int, string> EnumToString
                = new Dictionary<int, string>
                {
                    { (int)Values.Disabled, GuiTranslation.Translate("Disabled", ModuleType.MainApp) },
                    { (int)Values.Normal, GuiTranslation.Translate("Normal", ModuleType.Default) },
                    { (int)Values.Abnormal, GuiTranslation.Translate("Abnormal", ModuleType.Default) }
                };

            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }

            /// <summary>
            /// Gives the status map used to turn the numeric status into display text.
            /// </summary>
            public override Dictionary<int, string> GetEnums()
            {
                return EnumToString;
            }
        }

        public class RingStatusSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.6." for the ring status column.
                return Owner.GetOid() + ".1.6.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.Integer;
            }
        }

        /// <summary>
        /// Plain string column; unlike the port columns it keeps the default measured value.
        /// </summary>
        public class RmMacProperty : ReadThrough<string>
        {
            public RmMacProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RmMac(), new RmMacSNMP())
            {
                RowIndex = rowIndex;
                if (PropertyImplementationSNMP is RmMacSNMP snmp) snmp.Owner = parent;
            }
        }

        public class RmMac : IPropertyImplementationCommon<string>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class RmMacSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.7." for the MAC column.
                return Owner.GetOid() + ".1.7.";
            }

            public override SNMPType GetSNMPType()
            {
                // Requested as a MAC address type rather than an octet string, so the value is not
                // run through the bit string conversion.
                return SNMPType.MacAddress;
            }
        }

        public class BlockedPortProperty : ReadThrough<string>
        {
            public BlockedPortProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new BlockedPort(), new BlockedPortSNMP())
            {
                RowIndex = rowIndex;
                // The blocked port is also reduced to the first set bit position, giving an empty
                // string when no bit is set.
                MeasuredValue = new PortBitStringToIntegerMeasuredValue(this);
                if (PropertyImplementationSNMP is BlockedPortSNMP snmp) snmp.Owner = parent;
            }
        }

        public class BlockedPort : IPropertyImplementationCommon<string>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class BlockedPortSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.8." for the blocked port column.
                return Owner.GetOid() + ".1.8.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.OctetString;
            }
        }

        /// <summary>
        /// Integer counter column with no enum map, so its value is shown as a number.
        /// </summary>
        public class RoleTransitionCountProperty : ReadThrough<int>
        {
            public RoleTransitionCountProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RoleTransitionCount(), new RoleTransitionCountSNMP())
            {
                RowIndex = rowIndex;
                if (PropertyImplementationSNMP is RoleTransitionCountSNMP snmp) snmp.Owner = parent;
            }
        }

        public class RoleTransitionCount : IPropertyImplementationCommon<int>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class RoleTransitionCountSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.9." for the role transition count.
                return Owner.GetOid() + ".1.9.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.Integer;
            }
        }

        /// <summary>
        /// Last column added to each row, also a plain integer counter.
        /// </summary>
        public class RingStateTransitionCountProperty : ReadThrough<int>
        {
            public RingStateTransitionCountProperty(PropertyTable parent, string rowIndex)
                : base(parent, rowIndex, new RingStateTransitionCount(), new RingStateTransitionCountSNMP())
            {
                RowIndex = rowIndex;
                if (PropertyImplementationSNMP is RingStateTransitionCountSNMP snmp) snmp.Owner = parent;
            }
        }

        public class RingStateTransitionCount : IPropertyImplementationCommon<int>
        {
            public override PropertyType GetPropertyType()
            {
                return PropertyType.ReadThrough;
            }
        }

        public class RingStateTransitionCountSNMP : IPropertyImplementationSNMP
        {
            public PropertyTable Owner { get; set; }

            public override string GetOid()
            {
                // Suffix ".1.10.", the highest column suffix used in this table.
                return Owner.GetOid() + ".1.10.";
            }

            public override SNMPType GetSNMPType()
            {
                return SNMPType.Integer;
            }
        }
    }
}
