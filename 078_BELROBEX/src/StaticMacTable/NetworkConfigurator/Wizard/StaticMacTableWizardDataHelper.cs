/*
 * Defines the serializable MAC entry stored in the wizard data, plus a VFI and port key type. It
 * also holds list helpers that split a MAC table by its MarkForDeletion source type and merge
 * newly found MACs into it. Deleted entries stay in the table with that source type, and both
 * merge helpers keep them. List.Remove relies on entry equality, which rests on MacData alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard
{
    [Serializable]
    [DataContract]
    [DebuggerDisplay("MAC = {MacData}, Source = {SourceType}")]
    public class StaticMacAddress : IStaticMacAddress
    {
        [DataMember]
        public string MacData { get; set; }
        [DataMember]
        public StaticMacSourcetype SourceType { get; set; }
        /// <summary>
        /// Casts the int without a range check, so any number becomes a source type value.
        /// </summary>
        public StaticMacAddress(string mac, int sourceType)
            : this(mac, (StaticMacSourcetype) sourceType)
        {
        }
        public StaticMacAddress(string mac, StaticMacSourcetype sourceType)
        {
            MacData = mac;
            SourceType = sourceType;
        }
        /// <summary>
        /// Copies both fields from any IStaticMacAddress, such as a GUI row, into a standalone
        /// entry.
        /// </summary>
        public StaticMacAddress(IStaticMacAddress mac)
        {
            MacData = mac.MacData;
            SourceType = mac.SourceType;
        }
        public override bool Equals(object obj)
        {
            var other = obj as StaticMacAddress;
            if (other == null) return false;
            return Equals(other);
        }
        /// <summary>
        /// Compares only MacData, ordinally and case-sensitively. "AA:BB:CC:DD:EE:FF" as Manual
        /// equals the same text marked for deletion, but not "aa:bb:cc:dd:ee:ff".
        /// </summary>
        protected bool Equals(StaticMacAddress other)
        {
            return string.Equals(MacData, other.MacData);
        }
        public override int GetHashCode()
        {
            // Hashes MacData alone to match Equals. A null MAC hashes to 0.
            return (MacData != null ? MacData.GetHashCode() : 0);
        }
    }
    [DebuggerDisplay("VfiId = {VfiId}, HwPort = {PortNumber}")]
    public class HardwarePortVfiCombination
    {
        public const int IgnoreVfiId = 0;
        public const int IgnorePortNumber = 0;

        public HardwarePortVfiCombination()
        {
            this.VfiId = IgnoreVfiId;
            this.PortNumber = IgnorePortNumber;
        }
        public int VfiId { get; set; }
        public int PortNumber { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as HardwarePortVfiCombination;
            if (other == null) return false;
            return Equals(other);
        }
        private bool Equals(HardwarePortVfiCombination other)
        {
            return VfiId == other.VfiId && PortNumber == other.PortNumber;
        }
        public override int GetHashCode()
        {
            // For VfiId 1 and PortNumber 2, this gives 397 ^ 2 = 399.
            return (VfiId*397) ^ PortNumber;
        }
    }
    public static class StaticMacAddressListExtensions
    {
        public static List<StaticMacAddress> GetDeleted(this List<StaticMacAddress> macTable)
        {
            return macTable.Where(m => m.SourceType == StaticMacSourcetype.MarkForDeletion).ToList();
        }
        public static List<StaticMacAddress> GetNonDeleted(this List<StaticMacAddress> macTable)
        {
            return macTable.Where(m => m.SourceType != StaticMacSourcetype.MarkForDeletion).ToList();
        }
        public static List<IStaticMacAddress> GetNonEmpty(this IEnumerable<IStaticMacAddress> macTable)
        {
            // Drops null or empty MACs, then keeps the first entry of each group that the comparer
            // treats as equal, in input order.
            return macTable.Where(m => !string.IsNullOrEmpty(m.MacData)).Distinct(new IStaticMacAddressEqualityComparer()).ToList();
        }
        
        public static List<string> ToMacList(this List<StaticMacAddress> macTable)
        {
            return macTable.Select(m => m.MacData).ToList();
        }
        public static List<StaticMacAddress> ToStaticMacAddressList(this IEnumerable<IStaticMacAddress> macTable)
        {
            // Each element becomes a new StaticMacAddress, so the result holds its own entry
            // objects.
            return macTable.Select(m => new StaticMacAddress(m)).ToList();
        }

        public static void MergeWithExistingDeleted(this List<StaticMacAddress> macTable, IEnumerable<IStaticMacAddress> newStaticMacs)
        {
            // Deleted entries are captured before Clear, or they would be lost. The table ends as
            // the non-empty, de-duplicated new MACs, followed by the earlier deleted entries that
            // AddRangeIfNotInList adds.
            var existingMarkedForDeletion = macTable.GetDeleted();
            macTable.Clear();
            macTable.AddRange(newStaticMacs.GetNonEmpty().ToStaticMacAddressList());
            macTable.AddRangeIfNotInList(existingMarkedForDeletion);
        }


        /// <summary>
        /// Appends the addresses not among the non-deleted entries and drops the deletion mark of each one appended.
        /// Table {A, B marked, D marked} merged with {A, B, C} returns {B, C} and leaves {A, D
        /// marked, B, C}.
        /// </summary>
        public static List<StaticMacAddress> Merge(this List<StaticMacAddress> macTable, 
            IEnumerable<StaticMacAddress> newStaticMacs)
        {
            var comparer = new IStaticMacAddressEqualityComparer();
            var existingMarkedForDeletion = macTable.GetDeleted();
            var existing = macTable.GetNonDeleted();
            // Except also removes duplicates among the new MACs.
            var newMacs = newStaticMacs.Except(existing, comparer).ToStaticMacAddressList();
            var marked = newMacs.Intersect(existingMarkedForDeletion, comparer).ToStaticMacAddressList();

            marked.ForEach(m =>
            {
                // Remove uses StaticMacAddress.Equals, so it drops the first entry whose MacData
                // matches. The copy appended below carries the new source type.
                macTable.Remove(m);
                return;
            });

            macTable.AddRange(newMacs);
            return newMacs;
        }
        public static StaticMacAddress Single(this List<StaticMacAddress> macTable, IStaticMacAddress needle)
        {
            // Throws InvalidOperationException if no entry, or more than one entry, has the same
            // MAC text.
            return macTable.Single(m => needle.MacData == m.MacData);
        }

    }
}
