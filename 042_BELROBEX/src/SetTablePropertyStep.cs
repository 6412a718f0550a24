/*
 * Writes one property of an element's table row in a single call and passes its result out
 * unchanged, with no probe or retry.
 */
using BELROBEX.Common;
using static BELROBEX.Common.ErrorCode;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class SetTablePropertyStep : ScenarioStep, ITableDependentStep
    {
        /// <summary>
        /// Member tags 1 to 3 identify these fields in protobuf data, so renumbering them stops
        /// older serialized steps from loading.
        /// </summary>
        [DataMember]
        [ProtoBuf.ProtoMember(1)] // serial number
        private string tableName;
        [DataMember]
        [ProtoBuf.ProtoMember(2)] // serial number
        private PropertyData data;
        [DataMember]
        [ProtoBuf.ProtoMember(3)] // serial number
        private SetTo setTo;

        public PropertyData Data { get { return data; } }
        public string TableName { get { return tableName; } }
        /// <summary>
        /// The row index is read from the data rather than stored separately.
        /// </summary>
        public string RowIndex { get { return Data.RowIndex; } }

        public override string ToString()
        {
            // The text form shows the data and, in parentheses, the table name.
            return string.Format("set {0} ({1})", data, tableName);
        }

        public SetTablePropertyStep(Address address, string tableName, PropertyData data, SetTo setTo)
            : base(address)
        {
            this.tableName = tableName;
            this.data = data;
            this.setTo = setTo;
        }

        /// <summary>
        /// Parameterless constructor for the serializers, which fill the fields by their member
        /// tags.
        /// </summary>
        public SetTablePropertyStep()
        {
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as SetTablePropertyStep;
            if (pstep == null) { return false; }

            // The table name, the data and the write mode must all match along with the base
            // fields. GetHashCode below sums the same parts.
            return base.Equals(pstep)
                && tableName.Equals(pstep.tableName)
                && data.Equals(pstep.data)
                && setTo.Equals(pstep.setTo);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                + tableName.GetHashCode()
                + data.GetHashCode()
                + setTo.GetHashCode();
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            elementManager.SetTablePropertyValue(Address, this.tableName, data, setTo, cookie, out result);
        }
    }
} 
