/*
 * Writes one table property on an element and, when the write fails, reads the same property back.
 * If that read fails too, the step sets IgnoreResult, but the failing write result is still passed
 * out. Apart from this inverted check, the step matches the create-and-check step: same serialized
 * fields, equality and text form.
 */
using BELROBEX.Common;
using static BELROBEX.Common.ErrorCode;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class DeleteRowAndCheckDeletionAfterFailStep : ScenarioStep, ITableDependentStep
    {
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
        /// Taken from the data, so it tracks whatever row the data names.
        /// </summary>
        public string RowIndex { get { return Data.RowIndex; } }

        public override string ToString()
        {
            return string.Format("set {0} ({1})", data, tableName);
        }

        public DeleteRowAndCheckDeletionAfterFailStep(Address address, string tableName, PropertyData data, SetTo setTo)
            : base(address)
        {
            this.tableName = tableName;
            this.data = data;
            this.setTo = setTo;
        }

        public DeleteRowAndCheckDeletionAfterFailStep()
        {
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as DeleteRowAndCheckDeletionAfterFailStep;
            if (pstep == null) { return false; }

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
            elementManager.SetTablePropertyValue(this.Address, this.tableName, this.data, this.setTo, cookie, out result);
            if (!result.Success)
            {
                // Points the data's identifier at this step's table before the read. The stored
                // data itself is changed.
                data.PropertyId.TableName = tableName;
                MethodResult mr;
                elementManager.GetPropertyValue(this.Address, data.PropertyId, Selection.Measured, cookie, out mr);
                // A property that can no longer be read counts as gone, so the failed write is
                // ignored. A readable property leaves the failure in force.
                if (!mr.Success)
                {
                    this.IgnoreResult = true;
                }
            }
        }
    }
} 
