/*
 * Serializable counter record, keyed by a full property identifier, with an optional database id
 * and free-form extra data. It carries both DataContract and protobuf member attributes, so it can
 * be sent through WCF or serialized with protobuf-net under the same member numbers. Equality and
 * hash code depend only on the identifier, so instances with different database ids or extra data
 * compare equal.
 */
using BELROBEX.Common;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoContract]
    public class CounterData
    {
        /// <summary>
        /// Nullable so an unsaved record has no id. Of the constructors, only the three-argument
        /// one sets it.
        /// </summary>
        [DataMember]
        [ProtoMember(1)]       
        public int? DatabaseId { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public FullPropertyIdentifier FullPropertyIdentifier { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string ExtraData { get; set; }

        public CounterData(FullPropertyIdentifier fullPropertyIdentifier)
        {
            FullPropertyIdentifier = fullPropertyIdentifier;
        }

        public CounterData(FullPropertyIdentifier fullPropertyIdentifier, string extraData)
        {
            FullPropertyIdentifier = fullPropertyIdentifier;
            ExtraData = extraData;
        }

        public CounterData(int databaseId, FullPropertyIdentifier fullPropertyIdentifier, string extraData)
        {
            this.DatabaseId = databaseId;
            FullPropertyIdentifier = fullPropertyIdentifier;
            ExtraData = extraData;
        }

        public override string ToString()
        {
            return $"{FullPropertyIdentifier} (Database Id {DatabaseId}){System.Environment.NewLine}{ExtraData}";
        }

        public override bool Equals(object obj)
        {
            var item = obj as CounterData;

            if(item == null)
            {
                return false;
            }

            return FullPropertyIdentifier.Equals(item.FullPropertyIdentifier);
        }

        /// <summary>
        /// Hashes the same identifier Equals compares, so equal records land in the same bucket
        /// when used as dictionary keys or in sets.
        /// </summary>
        public override int GetHashCode()
        {
            return FullPropertyIdentifier.GetHashCode();
        }
    }
}
