/*
 * Creates a row in an element's property table. Optional probes treat an existing row as success,
 * and an optional write puts a state value into the new row. A probe reads one property of the
 * row, named by propertyNameToUseForCheck, as a measured value. Run can probe before creating,
 * probes again after a failed create, and writes the state only when the create call itself
 * succeeded. Equals and GetHashCode cover only the table, the row index and the selection.
 */
using BELROBEX.Common;
using static BELROBEX.Common.ErrorCode;
using ProtoBuf;
using System.Linq;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class CreateRowStep : ScenarioStep, ITableDependentStep
    {
        [DataMember]
        [ProtoBuf.ProtoMember(1)] // serial number
        private string tableName;
        [DataMember]
        [ProtoBuf.ProtoMember(2)] // serial number
        private string propertyNameToUseForCheck;
        [DataMember]
        [ProtoBuf.ProtoMember(3)] // serial number
        private string rowIndex;
        [DataMember]
        [ProtoBuf.ProtoMember(4)] // serial number
        private bool checkIfNotExistsBeforeCreate;
        [DataMember]
        [ProtoBuf.ProtoMember(5)] // serial number
        private bool setNewRowState;
        [DataMember]
        [ProtoBuf.ProtoMember(6)] // serial number
        private int newRowState;
        [DataMember]
        [ProtoBuf.ProtoMember(7)] // serial number
        private Selection select;

        public CreateRowStep(Address address, string tableName, string rowIndex, Selection select) : base(address)
        {
            this.tableName = tableName;
            this.rowIndex = rowIndex;
            this.select = select;
        }

        /// <summary>
        /// Parameterless constructor for the serializers, which fill the fields by their member
        /// tags.
        /// </summary>
        public CreateRowStep()
        {
        }

        /// <summary>
        /// Full form. Without it, the check flag and the state flag stay false, so Run only creates
        /// the row and reads it back after a failure.
        /// </summary>
        public CreateRowStep(Address address, string tableName, string rowIndex, Selection select, bool checkIfNotExistsBeforeCreate, string propertyNameToUseForCheck, bool setNewRowState, int newRowState) : this(address, tableName, rowIndex, select)
        {
            this.checkIfNotExistsBeforeCreate = checkIfNotExistsBeforeCreate;
            this.propertyNameToUseForCheck = propertyNameToUseForCheck;
            this.setNewRowState = setNewRowState;
            this.newRowState = newRowState;
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as CreateRowStep;
            if (pstep == null) { return false; }

            // The check property, the check flag and the row state options take no part, so steps
            // that differ only in those are equal.
            return base.Equals(pstep)
                && tableName.Equals(pstep.tableName)
                && rowIndex.Equals(pstep.rowIndex)
                && select.Equals(pstep.select);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                + tableName.GetHashCode()
                + rowIndex.GetHashCode()
                + select.GetHashCode();
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // Only a probe that reads the row is taken to mean the row exists; on any probe error
            // the row is created.
            if (this.checkIfNotExistsBeforeCreate)
            {
                MethodResult mr;
                elementManager.GetPropertyValue(this.Address, new PropertyIdentifier(this.tableName, this.propertyNameToUseForCheck, this.rowIndex), Selection.Measured, cookie, out mr);
                if (mr.Success)
                {
                    result = MethodResult.OK;
                    return;
                }
            }
            elementManager.CreatePropertyTableRow(this.Address, this.tableName, this.rowIndex, this.select, cookie, out result);

            // A failed create is turned into OK when the row turns out to exist (it is read back),
            // for example because it was already there.
            if (!result.Success)
            {
                MethodResult mr;
                elementManager.GetPropertyValue(this.Address, new PropertyIdentifier(this.tableName, this.propertyNameToUseForCheck, this.rowIndex), Selection.Measured, cookie, out mr);
                if (mr.Success)
                {
                    result = MethodResult.OK;
                    return;
                }
            }

            // Only a successful create gets here with Success true. Rows found by either probe
            // returned earlier, so their state is left as it was.
            if (result.Success && this.setNewRowState)
            {
                // The state is written as an int into the same column the probes read, and the
                // write's result replaces the create result. For example, with newRowState 2 a
                // created row gets 2 in that column, and a failed write makes the step fail even
                // though the row exists.
                GenericPropertyData<int> gpd = new GenericPropertyData<int>();
                gpd.PropertyName = this.propertyNameToUseForCheck;
                gpd.RowIndex = this.rowIndex;
                gpd.Value = this.newRowState;
                elementManager.SetTablePropertyValue(this.Address, this.tableName, gpd, SetTo.SuppliedValueAndWrite, cookie, out result);
            }

        }

        public string TableName { get { return tableName; } }

        public string RowIndex { get { return rowIndex; } }

        public override string ToString()
        {
            return string.Format("Create Row step: index '{0}' in table '{1}'", this.rowIndex, this.tableName);
        }
    }
} 
