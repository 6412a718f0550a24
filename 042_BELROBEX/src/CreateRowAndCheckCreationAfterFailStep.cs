/*
 * Writes one table property on an element and, when the write fails, reads the same property back
 * to decide whether to ignore the failure. If the measured read succeeds, the step sets
 * IgnoreResult, but the failing write result is still passed out. Equals and GetHashCode compare
 * the table name, the data and the write mode, which are also the serialized state.
 */
using BELROBEX.Common;
using static BELROBEX.Common.ErrorCode;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class CreateRowAndCheckCreationAfterFailStep : ScenarioStep, ITableDependentStep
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
        /// The row index comes from the data, not from a field of its own, so it follows any change
        /// to Data.
        /// </summary>
        public string RowIndex { get { return Data.RowIndex; } }

        public override string ToString()
        {
            return string.Format("set {0} ({1})", data, tableName);
        }

        public CreateRowAndCheckCreationAfterFailStep(Address address, string tableName, PropertyData data, SetTo setTo)
            : base(address)
        {
            this.tableName = tableName;
            this.data = data;
            this.setTo = setTo;
        }

        public CreateRowAndCheckCreationAfterFailStep()
        {
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as CreateRowAndCheckCreationAfterFailStep;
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
                // Copies the table name into the data's property identifier so the read-back
                // addresses the same table. This changes the stored data, not a copy.
                data.PropertyId.TableName = tableName;
                MethodResult mr;
                elementManager.GetPropertyValue(this.Address, data.PropertyId, Selection.Measured, cookie, out mr);
                if (mr.Success)
                {
                    // Run never clears this flag, so it stays set on later runs of the same step.
                    this.IgnoreResult = true;
                }
            }
        }
    }
} 
