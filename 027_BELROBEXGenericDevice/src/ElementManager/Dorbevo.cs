/*
 * Models a device element that exposes one ring-monitoring table over SNMP, choosing the table
 * layout from the monitoring family passed to the constructor. The Dorbevo constructor adds a
 * database-backed row index property and then either the Classic or the HiOS PropertyTable, never
 * both. Each table's CreateRowInModel builds a row of eleven read-through integer properties. Each
 * property pairs a common implementation, which gives the property type and optional value labels,
 * with an SNMP implementation that holds the owning table. A column OID is the table's GetOid
 * result followed by a fixed column suffix, and the table OID is the node's MonitoringTableOid, or
 * a per-family default when that is blank.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;

namespace BELROBEX.GenericDevice.ElementManager
{
	/// <summary>
	/// Device element whose monitoring layout is fixed at construction: MonitoringFamily has only a
	/// getter and is assigned once in the constructor, and the matching table is added in the same
	/// place.
	/// </summary>
	public class Dorbevo : GenericDevice
	{
		/// <summary>
		/// MonitoringFamily to be used to decide if HiOS or Classic MRP tables are to be used.
		/// </summary>
		public DorbevoMonitoringFamily MonitoringFamily { get; }

		/// <summary>
		/// The base GenericDevice constructor runs before this body, so the element exists before
		/// any property or table is attached to it. If the default branch throws, AddProperty has
		/// already run, and its effect is not undone.
		/// </summary>
		public Dorbevo(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent,
			DorbevoMonitoringFamily monitoringFamily)
			: base(elementManager, data, parent)
		{
			// Assigned before any property or table is added, so the family is set for every step
			// that follows in this constructor.
			MonitoringFamily = monitoringFamily;

			// The row index property takes its behaviour from MonitoringTableRowIndex, whose
			// default is the fixed dotted string declared there.
			AddProperty(new DatabaseProperty<string>(this, new MonitoringTableRowIndex()));
			// Exactly one table is added per device. Classic and HiOS use different column
			// classes, different column suffixes and different default OIDs, so a row from one
			// layout cannot be read with the other.
			switch(monitoringFamily)
			{
				case DorbevoMonitoringFamily.Classic:
					AddPropertyTable(new DorbevoClassicMonitoringTable(this));
					break;
				case DorbevoMonitoringFamily.HiOS:
					AddPropertyTable(new DorbevoHiOSMonitoringTable(this));
					break;
				default:
					// Any value that is neither Classic nor HiOS ends up here, for example an
					// integer cast to the enum. A new family therefore needs its own case and
					// table class before devices of that family can be built.
					throw new ArgumentException("New or unknown monitoring family.", nameof(monitoringFamily));
			}
		}

		/// <summary>
		/// The license type does not depend on MonitoringFamily, so both the Classic and the HiOS
		/// devices report the same value.
		/// </summary>
		public override LicenseType GetNodeLicenseType()
		{
			return LicenseType.DorbevoDevice;
		}

		#region MonitoringTableRowIndex

		/// <summary>
		/// Common implementation for the device's row index property. It declares the property as a
		/// DatabaseProperty and supplies a fixed default value.
		/// </summary>
		public class MonitoringTableRowIndex : IPropertyImplementationCommon<string>
		{
			/// <summary>
			/// Static and readonly, so every device shares this single default string, and no
			/// instance can replace it.
			/// </summary>
			private static readonly string monitoringTableRowIndex =
					"255.255.255.255.255.255.255.255.255.255.255.255.255.255.255.255";

			public override PropertyType GetPropertyType()
			{
				return PropertyType.DatabaseProperty;
			}

			/// <summary>
			/// Returns the shared constant, so the default is identical for every Dorbevo instance
			/// whatever its monitoring family.
			/// </summary>
			public override string GetDefaultValue()
			{
				return monitoringTableRowIndex;
			}
		}

		#endregion MonitoringTableRowIndex

		#region DorbevoClassicMonitoringTable

		/// <summary>
		/// Table for the Classic layout, whose eleven columns are the Hm-prefixed property classes
		/// that follow. Its constructor accepts any IElement as parent.
		/// </summary>
		public class DorbevoClassicMonitoringTable : PropertyTable
		{
			public DorbevoClassicMonitoringTable(IElement parent)
				: base(parent)
			{
			}

			/// <summary>
			/// Builds a new row for the given index on each call. Every property receives this
			/// table as its parent and the same rowIndex, and the property constructors pass the
			/// table on as the SNMP Owner. A column's OID comes from the suffix in its SNMP class,
			/// not from its position in this list.
			/// </summary>
			public override PropertyTableRow CreateRowInModel(string rowIndex)
			{
				var row = new PropertyTableRow();
				row.AddProperty(new HmMrpRingport1IfIndexProperty(this, rowIndex));
				row.AddProperty(new HmMrpRingport2IfIndexProperty(this, rowIndex));
				row.AddProperty(new HmMrpRingport1OperStateProperty(this, rowIndex));
				row.AddProperty(new HmMrpRingport2OperStateProperty(this, rowIndex));
				row.AddProperty(new HmMrpVlanIDProperty(this, rowIndex));
				row.AddProperty(new HmMrpExpectedRoleProperty(this, rowIndex));
				row.AddProperty(new HmMrpMRMRealRoleProperty(this, rowIndex));
				row.AddProperty(new HmMrpMRMRealRingStateProperty(this, rowIndex));
				row.AddProperty(new HmMrpRedOperStateProperty(this, rowIndex));
				row.AddProperty(new HmMrpConfigOperStateProperty(this, rowIndex));
				row.AddProperty(new HmMrpMRMRecoveryDelayProperty(this, rowIndex));
				return row;
			}

			/// <summary>
			/// Resolves the base OID for the table. Each column's SNMP GetOid puts this value in
			/// front of its own suffix.
			/// </summary>
			public override string GetOid()
			{
				var node = ParentElement as Dorbevo;
				// If the parent is not a Dorbevo element there is no base OID. A column then
				// builds its OID from null plus its suffix, and C# concatenation turns that into
				// just the suffix, for example ".1.3.".
				if (node == null)
				{
					return null;
				}
				// A null, empty or whitespace-only MonitoringTableOid falls back to the Classic
				// default. Any other value is used unchanged, so a value that already ends with a
				// dot yields a double dot in column OIDs. Example: with a blank value,
				// HmMrpRingport1IfIndexSNMP returns "1.3.6.1.4.1.248.14.5.3.1.3.".
				return string.IsNullOrWhiteSpace(node.MonitoringTableOid) ? "1.3.6.1.4.1.248.14.5.3" : node.MonitoringTableOid;
			}
		}

		#endregion DorbevoClassicMonitoringTable

		#region HmMrpRingport1IfIndex

		/// <summary>
		/// Read-through column for the first ring port's interface index. The base constructor
		/// receives a new common implementation and a new SNMP implementation, and the body then
		/// links the SNMP object to its table.
		/// </summary>
		public class HmMrpRingport1IfIndexProperty : ReadThrough<int>
		{
			public HmMrpRingport1IfIndexProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpRingport1IfIndex(), new HmMrpRingport1IfIndexSNMP())
			{
				// Stores the constructor's row index on the property, so the property carries the
				// row it was created for.
				RowIndex = rowIndex;
				// The type check guards the cast, so Owner is set only when
				// PropertyImplementationSNMP holds this column's SNMP class. If Owner stayed null,
				// GetOid would dereference null and throw a NullReferenceException.
				if (PropertyImplementationSNMP is HmMrpRingport1IfIndexSNMP)
				{
					((HmMrpRingport1IfIndexSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		/// <summary>
		/// The common side only declares the property as ReadThrough. It does not override
		/// GetEnums, so this column supplies no value labels.
		/// </summary>
		public class HmMrpRingport1IfIndex : IPropertyImplementationCommon<int>
		{
			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}
		}

		/// <summary>
		/// Owner is public and settable. It stays null until the property constructor assigns the
		/// table, and GetOid needs it to be set.
		/// </summary>
		public class HmMrpRingport1IfIndexSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// With a table OID of T the result is T followed by ".1.3.", so the column OID
				// always ends with a dot.
				return Owner.GetOid() + ".1.3.";
			}

			/// <summary>
			/// Values in this column are read as SNMP integers, which matches the int type argument
			/// of the ReadThrough property.
			/// </summary>
			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpRingport1IfIndex

		#region HmMrpRingport2IfIndex

		/// <summary>
		/// Second ring port's interface index. Its wiring is the same as for the first port, but it
		/// uses its own SNMP class and suffix.
		/// </summary>
		public class HmMrpRingport2IfIndexProperty : ReadThrough<int>
		{
			public HmMrpRingport2IfIndexProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpRingport2IfIndex(), new HmMrpRingport2IfIndexSNMP())
			{
				RowIndex = rowIndex;
				// Links this column's SNMP object to the table. Without that link, GetOid would
				// fail on the null Owner.
				if (PropertyImplementationSNMP is HmMrpRingport2IfIndexSNMP)
				{
					((HmMrpRingport2IfIndexSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpRingport2IfIndex : IPropertyImplementationCommon<int>
		{
			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}
		}

		public class HmMrpRingport2IfIndexSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Classic suffix for the second port's interface index. The HiOS layout uses
				// ".1.7." for the same kind of column.
				return Owner.GetOid() + ".1.6.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpRingport2IfIndex

		#region HmMrpRingport1OperState

		/// <summary>
		/// Operational state of the first ring port. The raw integer read from the device is
		/// labelled through HmMrpRingport1OperState.
		/// </summary>
		public class HmMrpRingport1OperStateProperty : ReadThrough<int>
		{
			public HmMrpRingport1OperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpRingport1OperState(), new HmMrpRingport1OperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpRingport1OperStateSNMP)
				{
					((HmMrpRingport1OperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpRingport1OperState : IPropertyImplementationCommon<int>
		{
			/// <summary>
			/// Raw device values 1 to 4. These enum numbers, cast to int, are the keys of
			/// EnumToString.
			/// </summary>
			public enum Values
			{
				Disabled = 1,
				Blocked = 2,
				Forwarding = 3,
				NotConnected = 4
			}

			/// <summary>
			/// Built once, when the type is first initialised, so GuiTranslation.Translate runs
			/// once per entry and not on each GetEnums call. A raw value outside 1 to 4, including
			/// 0, has no key in this map.
			/// </summary>
			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Disabled, GuiTranslation.Translate("Disabled")}, 
				{(int)Values.Blocked, GuiTranslation.Translate("Blocked")},
				{(int)Values.Forwarding, GuiTranslation.Translate("Forwarding")},
				{(int)Values.NotConnected, GuiTranslation.Translate("NotConnected") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			/// <summary>
			/// Returns the shared static dictionary itself, not a copy. A change made through the
			/// returned reference is seen by every property of this type.
			/// </summary>
			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpRingport1OperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// The Classic first-port state uses ".1.4.", while the HiOS first-port state
				// column uses ".1.5.". Suffixes for similar data differ between the two layouts.
				return Owner.GetOid() + ".1.4.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpRingport1OperState

		#region HmMrpRingport2OperState

		/// <summary>
		/// Operational state of the second ring port, linked to its table in the same way as the
		/// first port.
		/// </summary>
		public class HmMrpRingport2OperStateProperty : ReadThrough<int>
		{
			public HmMrpRingport2OperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpRingport2OperState(), new HmMrpRingport2OperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpRingport2OperStateSNMP)
				{
					((HmMrpRingport2OperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		/// <summary>
		/// Repeats the values and labels of HmMrpRingport1OperState in a separate class, so each
		/// column type has its own static map.
		/// </summary>
		public class HmMrpRingport2OperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Disabled = 1,
				Blocked = 2,
				Forwarding = 3,
				NotConnected = 4
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Disabled, GuiTranslation.Translate("Disabled") }, 
				{(int)Values.Blocked, GuiTranslation.Translate("Blocked") }, 
				{(int)Values.Forwarding, GuiTranslation.Translate("Forwarding") }, 
				{(int)Values.NotConnected, GuiTranslation.Translate("NotConnected") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpRingport2OperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// The Classic suffix for the second port's state is ".1.7."; with table OID T the
				// column OID is T followed by ".1.7.".
				return Owner.GetOid() + ".1.7.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpRingport2OperState

		#region HmMrpVlanID

		/// <summary>
		/// VLAN column, a plain integer with no value labels.
		/// </summary>
		public class HmMrpVlanIDProperty : ReadThrough<int>
		{
			public HmMrpVlanIDProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpVlanID(), new HmMrpVlanIDSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpVlanIDSNMP)
				{
					((HmMrpVlanIDSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpVlanID : IPropertyImplementationCommon<int>
		{
			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}
		}

		public class HmMrpVlanIDSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// The Classic VLAN suffix is ".1.8.", while the HiOS VLAN column uses ".1.13.".
				return Owner.GetOid() + ".1.8.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpVlanID

		#region HmMrpExpectedRole

		/// <summary>
		/// Configured role column, whose two values are labelled through HmMrpExpectedRole.
		/// </summary>
		public class HmMrpExpectedRoleProperty : ReadThrough<int>
		{
			public HmMrpExpectedRoleProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpExpectedRole(), new HmMrpExpectedRoleSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpExpectedRoleSNMP)
				{
					((HmMrpExpectedRoleSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpExpectedRole : IPropertyImplementationCommon<int>
		{
			/// <summary>
			/// Only 1 and 2 are defined here. Unlike HmMrpMRMRealRole, this enum has no Undefined
			/// value, so a raw 3 gets no label.
			/// </summary>
			public enum Values
			{
				Client = 1,
				Manager = 2
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Client, GuiTranslation.Translate("Client") }, 
				{(int)Values.Manager, GuiTranslation.Translate("Manager") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpExpectedRoleSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.9.". The Classic suffixes that follow are not consecutive, so each
				// column's number is set on its own rather than derived from its place in the row.
				return Owner.GetOid() + ".1.9.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpExpectedRole

		#region HmMrpMRMRealRole

		/// <summary>
		/// Role the device actually reports. Its labels add Undefined (3) to the two values of the
		/// expected role.
		/// </summary>
		public class HmMrpMRMRealRoleProperty : ReadThrough<int>
		{
			public HmMrpMRMRealRoleProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpMRMRealRole(), new HmMrpMRMRealRoleSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpMRMRealRoleSNMP)
				{
					((HmMrpMRMRealRoleSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpMRMRealRole : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Client = 1,
				Manager = 2,
				Undefined = 3
			}

			/// <summary>
			/// Three entries, keyed 1 to 3. The map is static, so its translation runs once per
			/// process, like the other maps in this class.
			/// </summary>
			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Client, GuiTranslation.Translate("Client") }, 
				{(int)Values.Manager, GuiTranslation.Translate("Manager") }, 
				{(int)Values.Undefined, GuiTranslation.Translate("Undefined") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpMRMRealRoleSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// The suffix jumps from ".1.9." to ".1.24.". With table OID T this column reads T
				// followed by ".1.24.".
				return Owner.GetOid() + ".1.24.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpMRMRealRole

		#region HmMrpMRMRealRingState

		/// <summary>
		/// Ring state column with the labels Open, Closed and Undefined for the values 1 to 3.
		/// </summary>
		public class HmMrpMRMRealRingStateProperty : ReadThrough<int>
		{
			public HmMrpMRMRealRingStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpMRMRealRingState(), new HmMrpMRMRealRingStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpMRMRealRingStateSNMP)
				{
					((HmMrpMRMRealRingStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpMRMRealRingState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Open = 1,
				Closed = 2,
				Undefined = 3
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Open, GuiTranslation.Translate("Open") }, 
				{(int)Values.Closed, GuiTranslation.Translate("Closed") }, 
				{(int)Values.Undefined, GuiTranslation.Translate("Undefined") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpMRMRealRingStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Classic ring state suffix ".1.25."; the HiOS ring state column uses ".1.23.".
				return Owner.GetOid() + ".1.25.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpMRMRealRingState

		#region HmMrpRedOperState

		/// <summary>
		/// Classic redundancy state column with two labelled values.
		/// </summary>
		public class HmMrpRedOperStateProperty : ReadThrough<int>
		{
			public HmMrpRedOperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpRedOperState(), new HmMrpRedOperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpRedOperStateSNMP)
				{
					((HmMrpRedOperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpRedOperState : IPropertyImplementationCommon<int>
		{
			/// <summary>
			/// Two values, Guaranteed and NotGuaranteed. The HiOS redundancy column labels its
			/// values 1 and 2 with Available and NotAvailable instead.
			/// </summary>
			public enum Values
			{
				Guaranteed = 1,
				NotGuaranteed = 2
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Guaranteed, GuiTranslation.Translate("Guaranteed") }, 
				{(int)Values.NotGuaranteed, GuiTranslation.Translate("NotGuaranteed") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpRedOperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.27.", appended to whatever GetOid returns for the Classic table.
				return Owner.GetOid() + ".1.27.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpRedOperState

		#region HmMrpConfigOperState

		/// <summary>
		/// Configuration state column. Its two values, NoError and RingPortLinkError, are labelled
		/// through HmMrpConfigOperState.
		/// </summary>
		public class HmMrpConfigOperStateProperty : ReadThrough<int>
		{
			public HmMrpConfigOperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpConfigOperState(), new HmMrpConfigOperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpConfigOperStateSNMP)
				{
					((HmMrpConfigOperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpConfigOperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				NoError = 1,
				RingPortLinkError = 2
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.NoError, GuiTranslation.Translate("NoError") }, 
				{(int)Values.RingPortLinkError,GuiTranslation.Translate("RingPortLinkError") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpConfigOperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.28.", so this column's OID is T followed by ".1.28." when the table
				// OID is T.
				return Owner.GetOid() + ".1.28.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpConfigOperState

		#region HmMrpMRMRecoveryDelay

		/// <summary>
		/// Recovery delay column in the Classic layout, limited to the two values in
		/// HmMrpMRMRecoveryDelay.
		/// </summary>
		public class HmMrpMRMRecoveryDelayProperty : ReadThrough<int>
		{
			public HmMrpMRMRecoveryDelayProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new HmMrpMRMRecoveryDelay(), new HmMrpMRMRecoveryDelaySNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is HmMrpMRMRecoveryDelaySNMP)
				{
					((HmMrpMRMRecoveryDelaySNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class HmMrpMRMRecoveryDelay : IPropertyImplementationCommon<int>
		{
			/// <summary>
			/// Only values 1 and 2 exist here. The HiOS recovery delay also defines 3 and 4, so a
			/// raw 3 or 4 has no Classic label.
			/// </summary>
			public enum Values
			{
				Delay500 = 1,
				Delay200 = 2
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Delay500, GuiTranslation.Translate("Delay500") }, 
				{(int)Values.Delay200, GuiTranslation.Translate("Delay200") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class HmMrpMRMRecoveryDelaySNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// The last Classic column, with suffix ".1.30.".
				return Owner.GetOid() + ".1.30.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion HmMrpMRMRecoveryDelay

		#region DorbevoHiOSMonitoringTable

		/// <summary>
		/// Table for the HiOS layout, with eleven Hm2-prefixed columns. Apart from its column
		/// classes and its default OID, it follows the Classic table.
		/// </summary>
		public class DorbevoHiOSMonitoringTable : PropertyTable
		{
			/// <summary>
			/// Unlike the Classic table, this constructor only accepts a Dorbevo parent.
			/// </summary>
			public DorbevoHiOSMonitoringTable(Dorbevo parent)
				: base(parent)
			{
			}

			/// <summary>
			/// Same row-building pattern as the Classic table. Every column gets this table as its
			/// parent and the same rowIndex, and two of the columns come from the Hm2Srm classes
			/// rather than the Hm2Mrp classes.
			/// </summary>
			public override PropertyTableRow CreateRowInModel(string rowIndex)
			{
				var row = new PropertyTableRow();
				row.AddProperty(new Hm2MrpRingport1IfIndexProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRingport2IfIndexProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRingport1OperStateProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRingport2OperStateProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpVlanIDProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRoleAdminStateProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRoleOperStateProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRingOperStateProperty(this, rowIndex));
				row.AddProperty(new Hm2SrmRedundancyOperStateProperty(this, rowIndex));
				row.AddProperty(new Hm2SrmConfigOperStateProperty(this, rowIndex));
				row.AddProperty(new Hm2MrpRecoveryDelayProperty(this, rowIndex));
				return row;
			}

			public override string GetOid()
			{
				// The null branch is kept for symmetry with the Classic table. A parent that is
				// not a Dorbevo cannot reach it through this constructor.
				var node = ParentElement as Dorbevo;
				if (node == null)
				{
					return null;
				}
				// Falls back to the HiOS default when MonitoringTableOid is blank, so the same
				// node value overrides the default for either family. Example: with a blank value,
				// Hm2MrpRingport1IfIndexSNMP returns "1.3.6.1.4.1.248.11.40.1.1.1.1.4.".
				return string.IsNullOrWhiteSpace(node.MonitoringTableOid) ? "1.3.6.1.4.1.248.11.40.1.1.1" : node.MonitoringTableOid;
			}
		}

		#endregion DorbevoHiOSMonitoringTable

		#region Hm2MrpRingport1IfIndex

		/// <summary>
		/// HiOS column for the first ring port's interface index, linked to its table in the same
		/// way as the Classic columns.
		/// </summary>
		public class Hm2MrpRingport1IfIndexProperty : ReadThrough<int>
		{
			public Hm2MrpRingport1IfIndexProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRingport1IfIndex(), new Hm2MrpRingport1IfIndexSNMP())
			{
				RowIndex = rowIndex;
				// Sets Owner only when the stored SNMP object has the expected type. GetOid
				// depends on this link.
				if (PropertyImplementationSNMP is Hm2MrpRingport1IfIndexSNMP)
				{
					((Hm2MrpRingport1IfIndexSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		/// <summary>
		/// The common side only declares the property as ReadThrough and supplies no value labels.
		/// </summary>
		public class Hm2MrpRingport1IfIndex : IPropertyImplementationCommon<int>
		{
			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}
		}

		public class Hm2MrpRingport1IfIndexSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// The HiOS suffix is ".1.4.", where the Classic equivalent uses ".1.3.".
				return Owner.GetOid() + ".1.4.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRingport1IfIndex

		#region Hm2MrpRingport2IfIndex

		/// <summary>
		/// HiOS column for the second ring port's interface index.
		/// </summary>
		public class Hm2MrpRingport2IfIndexProperty : ReadThrough<int>
		{
			public Hm2MrpRingport2IfIndexProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRingport2IfIndex(), new Hm2MrpRingport2IfIndexSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRingport2IfIndexSNMP)
				{
					((Hm2MrpRingport2IfIndexSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRingport2IfIndex : IPropertyImplementationCommon<int>
		{
			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}
		}

		public class Hm2MrpRingport2IfIndexSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.7.", compared with ".1.6." for the Classic second-port interface
				// index.
				return Owner.GetOid() + ".1.7.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRingport2IfIndex

		#region Hm2MrpRingport1OperState

		/// <summary>
		/// HiOS operational state of the first ring port. Its labels match those of the Classic
		/// column, but it lives in its own classes.
		/// </summary>
		public class Hm2MrpRingport1OperStateProperty : ReadThrough<int>
		{
			public Hm2MrpRingport1OperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRingport1OperState(), new Hm2MrpRingport1OperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRingport1OperStateSNMP)
				{
					((Hm2MrpRingport1OperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRingport1OperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Disabled = 1,
				Blocked = 2,
				Forwarding = 3,
				NotConnected = 4
			}

			/// <summary>
			/// Static map built once with four translated labels keyed 1 to 4. Any other raw value
			/// has no entry.
			/// </summary>
			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Disabled, GuiTranslation.Translate("Disabled") }, 
				{(int)Values.Blocked, GuiTranslation.Translate("Blocked") }, 
				{(int)Values.Forwarding, GuiTranslation.Translate("Forwarding") }, 
				{(int)Values.NotConnected, GuiTranslation.Translate("NotConnected") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2MrpRingport1OperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.5.", one higher than the Classic first-port state suffix.
				return Owner.GetOid() + ".1.5.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRingport1OperState

		#region Hm2MrpRingport2OperState

		/// <summary>
		/// HiOS operational state of the second ring port.
		/// </summary>
		public class Hm2MrpRingport2OperStateProperty : ReadThrough<int>
		{
			public Hm2MrpRingport2OperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRingport2OperState(), new Hm2MrpRingport2OperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRingport2OperStateSNMP)
				{
					((Hm2MrpRingport2OperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRingport2OperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Disabled = 1,
				Blocked = 2,
				Forwarding = 3,
				NotConnected = 4
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Disabled, GuiTranslation.Translate("Disabled") }, 
				{(int)Values.Blocked, GuiTranslation.Translate("Blocked") }, 
				{(int)Values.Forwarding, GuiTranslation.Translate("Forwarding") }, 
				{(int)Values.NotConnected, GuiTranslation.Translate("NotConnected") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2MrpRingport2OperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.8."; in the Classic table, ".1.8." belongs to the VLAN column, so the
				// suffixes of the two layouts cannot be mixed.
				return Owner.GetOid() + ".1.8.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRingport2OperState

		#region Hm2MrpVlanID

		/// <summary>
		/// HiOS VLAN column, a plain integer with no labels.
		/// </summary>
		public class Hm2MrpVlanIDProperty : ReadThrough<int>
		{
			public Hm2MrpVlanIDProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpVlanID(), new Hm2MrpVlanIDSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpVlanIDSNMP)
				{
					((Hm2MrpVlanIDSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpVlanID : IPropertyImplementationCommon<int>
		{
			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}
		}

		public class Hm2MrpVlanIDSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// HiOS VLAN suffix ".1.13.", appended to the HiOS table OID.
				return Owner.GetOid() + ".1.13.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpVlanID

		#region Hm2MrpRoleAdminState

		/// <summary>
		/// Administratively set role, labelled with the same two values as the Classic expected
		/// role.
		/// </summary>
		public class Hm2MrpRoleAdminStateProperty : ReadThrough<int>
		{
			public Hm2MrpRoleAdminStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRoleAdminState(), new Hm2MrpRoleAdminStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRoleAdminStateSNMP)
				{
					((Hm2MrpRoleAdminStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRoleAdminState : IPropertyImplementationCommon<int>
		{
			/// <summary>
			/// Only 1 (Client) and 2 (Manager) are defined; there is no Undefined value.
			/// </summary>
			public enum Values
			{
				Client = 1,
				Manager = 2
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Client, GuiTranslation.Translate("Client") }, 
				{(int)Values.Manager, GuiTranslation.Translate("Manager") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2MrpRoleAdminStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.9.", the same number the Classic expected-role column uses, but under
				// a different table OID.
				return Owner.GetOid() + ".1.9.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRoleAdminState

		#region Hm2MrpRoleOperState

		/// <summary>
		/// Role the device is operating in, with an Undefined value (3) in addition to the
		/// administrative values.
		/// </summary>
		public class Hm2MrpRoleOperStateProperty : ReadThrough<int>
		{
			public Hm2MrpRoleOperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRoleOperState(), new Hm2MrpRoleOperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRoleOperStateSNMP)
				{
					((Hm2MrpRoleOperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRoleOperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Client = 1,
				Manager = 2,
				Undefined = 3
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Client, GuiTranslation.Translate("Client") }, 
				{(int)Values.Manager, GuiTranslation.Translate("Manager") }, 
				{(int)Values.Undefined, GuiTranslation.Translate("Undefined") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2MrpRoleOperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.10.".
				return Owner.GetOid() + ".1.10.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRoleOperState

		#region Hm2MrpRingOperState

		/// <summary>
		/// HiOS ring state column, with the labels Open, Closed and Undefined for 1 to 3.
		/// </summary>
		public class Hm2MrpRingOperStateProperty : ReadThrough<int>
		{
			public Hm2MrpRingOperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRingOperState(), new Hm2MrpRingOperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRingOperStateSNMP)
				{
					((Hm2MrpRingOperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRingOperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				Open = 1,
				Closed = 2,
				Undefined = 3
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Open, GuiTranslation.Translate("Open") }, 
				{(int)Values.Closed, GuiTranslation.Translate("Closed") }, 
				{(int)Values.Undefined, GuiTranslation.Translate("Undefined") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2MrpRingOperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.23.", compared with ".1.25." for the Classic ring state.
				return Owner.GetOid() + ".1.23.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRingOperState

		#region Hm2SrmRedundancyOperState

		/// <summary>
		/// Redundancy state taken from an Hm2Srm class rather than an Hm2Mrp class, though it sits
		/// in the same HiOS row.
		/// </summary>
		public class Hm2SrmRedundancyOperStateProperty : ReadThrough<int>
		{
			public Hm2SrmRedundancyOperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2SrmRedundancyOperState(), new Hm2SrmRedundancyOperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2SrmRedundancyOperStateSNMP)
				{
					((Hm2SrmRedundancyOperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2SrmRedundancyOperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				/// <summary>
				/// Values 1 and 2 carry the labels Available and NotAvailable. The Classic
				/// counterpart uses Guaranteed and NotGuaranteed for the same numbers.
				/// </summary>
				Available = 1,
				NotAvailable = 2
			}

			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Available, GuiTranslation.Translate("Available") }, 
				{(int)Values.NotAvailable, GuiTranslation.Translate("NotAvailable") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2SrmRedundancyOperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.12.".
				return Owner.GetOid() + ".1.12.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2SrmRedundancyOperState

		#region Hm2SrmConfigOperState

		/// <summary>
		/// Configuration state column from the Hm2Srm classes. Its two values match those of the
		/// Classic config state.
		/// </summary>
		public class Hm2SrmConfigOperStateProperty : ReadThrough<int>
		{
			public Hm2SrmConfigOperStateProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2SrmConfigOperState(), new Hm2SrmConfigOperStateSNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2SrmConfigOperStateSNMP)
				{
					((Hm2SrmConfigOperStateSNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2SrmConfigOperState : IPropertyImplementationCommon<int>
		{
			public enum Values
			{
				NoError = 1,
				RingPortLinkError = 2
			}

			/// <summary>
			/// A static map with two translated entries. A raw value of 3 or higher, or of 0, has
			/// no label.
			/// </summary>
			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.NoError, GuiTranslation.Translate("NoError") }, 
				{(int)Values.RingPortLinkError, GuiTranslation.Translate("RingPortLinkError") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2SrmConfigOperStateSNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.13.", appended to the HiOS table OID like every other column in this
				// table.
				return Owner.GetOid() + ".1.13.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2SrmConfigOperState

		#region Hm2MrpRecoveryDelay

		/// <summary>
		/// HiOS recovery delay column, the last column added to each HiOS row.
		/// </summary>
		public class Hm2MrpRecoveryDelayProperty : ReadThrough<int>
		{
			public Hm2MrpRecoveryDelayProperty(PropertyTable parent, string rowIndex)
				: base(parent, rowIndex, new Hm2MrpRecoveryDelay(), new Hm2MrpRecoveryDelaySNMP())
			{
				RowIndex = rowIndex;
				if (PropertyImplementationSNMP is Hm2MrpRecoveryDelaySNMP)
				{
					((Hm2MrpRecoveryDelaySNMP)PropertyImplementationSNMP).Owner = parent;
				}
			}
		}

		public class Hm2MrpRecoveryDelay : IPropertyImplementationCommon<int>
		{
			/// <summary>
			/// Four values instead of the Classic two. Keys 3 and 4 exist only in this map, so the
			/// Classic and HiOS recovery delay maps cannot stand in for each other.
			/// </summary>
			public enum Values
			{
				Delay500 = 1,
				Delay200 = 2,
				Delay30 = 3,
				Delay10 = 4
			}

			/// <summary>
			/// Four translated labels, built once when the type is initialised and then shared by
			/// every property of this column.
			/// </summary>
			public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
			{
				{(int)Values.Delay500, GuiTranslation.Translate("Delay500") }, 
				{(int)Values.Delay200, GuiTranslation.Translate("Delay200") }, 
				{(int)Values.Delay30, GuiTranslation.Translate("Delay30") }, 
				{(int)Values.Delay10, GuiTranslation.Translate("Delay10") }
			};

			public override PropertyType GetPropertyType()
			{
				return PropertyType.ReadThrough;
			}

			public override Dictionary<int, string> GetEnums()
			{
				return EnumToString;
			}
		}

		public class Hm2MrpRecoveryDelaySNMP : IPropertyImplementationSNMP
		{
			public PropertyTable Owner { get; set; }

			public override string GetOid()
			{
				// Suffix ".1.11."; with a blank MonitoringTableOid the column OID is
				// "1.3.6.1.4.1.248.11.40.1.1.1.1.11.".
				return Owner.GetOid() + ".1.11.";
			}

			public override SNMPType GetSNMPType()
			{
				return SNMPType.Integer;
			}
		}

		#endregion Hm2MrpRecoveryDelay
	}
}
