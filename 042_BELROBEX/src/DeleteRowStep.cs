/*
 * Deletes a row from an element's property table. An optional probe first lets an already absent
 * row count as success without a delete call. Unlike the create step, only two specific not-found
 * errors skip the delete; a successful probe or any other probe error goes on to delete. No check
 * follows the delete, so its result is the step's result.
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
    public class DeleteRowStep : ScenarioStep, ITableDependentStep
    {
        /// <summary>
        /// Error codes matched below together with their domains: the first in the Common domain,
        /// the second in the ElementManager domain.
        /// </summary>
        private const int RequestedEntryDoesNotExistCode = 16;
        private const int TableRowDoesNotExistCode = 12;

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
        private bool checkIfExistsBeforeDelete;
        [DataMember]
        [ProtoBuf.ProtoMember(5)] // serial number
        private Selection select;

        public DeleteRowStep(Address address, string tableName, string rowIndex, Selection select) : base(address)
        {
            this.tableName = tableName;
            this.rowIndex = rowIndex;
            this.select = select;
        }

        public DeleteRowStep()
        {
        }

        /// <summary>
        /// Full form. With the short form the check flag stays false, and Run always calls delete.
        /// </summary>
        public DeleteRowStep(Address address, string tableName, string rowIndex, Selection select, bool checkIfExistsBeforeDelete, string propertyNameToUseForCheck) : this(address, tableName, rowIndex, select)
        {
            this.checkIfExistsBeforeDelete = checkIfExistsBeforeDelete;
            this.propertyNameToUseForCheck = propertyNameToUseForCheck;
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as DeleteRowStep;
            if (pstep == null) { return false; }

            // The check flag and the check property are left out, so steps that differ only in
            // those are equal.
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
            if (this.checkIfExistsBeforeDelete)
            {
                MethodResult mr;
                elementManager.GetPropertyValue(this.Address, new PropertyIdentifier(this.tableName, this.propertyNameToUseForCheck, this.rowIndex), Selection.Measured, cookie, out mr);
                // Either code means the row is absent. For example, an ElementManager error with
                // TableRowDoesNotExistCode returns OK, while the same code under another domain
                // still leads to a delete.
                if (mr.Contains(ErrorDomain.Common, RequestedEntryDoesNotExistCode) || mr.Contains(ErrorDomain.ElementManager, TableRowDoesNotExistCode))
                {
                    result = MethodResult.OK;
                    return;
                }
            }
            elementManager.DeletePropertyTableRow(this.Address, this.tableName, this.rowIndex, this.select, cookie, out result);
        }

        public string TableName { get { return tableName; } }

        public string RowIndex { get { return rowIndex; } }

        public override string ToString()
        {
            return string.Format("Delete Row step: index '{0}' in table '{1}'", this.rowIndex, this.tableName);
        }
    }
} 
