/*
 * Holds the rows of one named property table for a model element, keyed by row index string.
 * Derived classes create rows through CreateRowInModel and may add extra properties per row
 * through GetAdditionalRowProperties. A row stays until neither its measured flag nor its
 * configured flag is set. Readers take a copy of the row map through GetRows, which fails when
 * Statics.ItsIModel is null. GetProperty, GetProperties and GetPropertyIds all go through that
 * copy.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{

    public abstract class PropertyTable
    {
        readonly IModelElement element;
        readonly string tableName;
        /// <summary>
        /// Live row store; readers go through GetRows and work on a new dictionary copied from it.
        /// </summary>
        private readonly ThreadsafeDictionary<string, PropertyTableRow> rows = new ThreadsafeDictionary<string, PropertyTableRow>();
        private string viewTableName = string.Empty;
        /// <summary>
        /// Stored and exposed only; nothing in this class reads it to decide behaviour.
        /// </summary>
        private bool usedInTableView;

        protected PropertyTable(IModelElement element, string name, bool usedInTableView = false)
        {
            this.element = element;
            tableName = name;
            this.usedInTableView = usedInTableView;
        }

        protected ThreadsafeDictionary<string, PropertyTableRow> Rows
        {
            get
            {
                return rows;
            }
        }
        public string ViewTableName
        {
            get
            {
                return viewTableName;
            }
            set
            {
                viewTableName = value;
            }
        }

        public bool UsedInTableView
        {
            get
            {
                return usedInTableView;
            }
            set
            {
                usedInTableView = value;
            }
        }
        public IModelElement ParentElement
        {
            get { return element; }
        }

        public string TableName
        {
            get { return tableName; }
        }

        /// <summary>
        /// Returns a new dictionary holding the same row objects, so adding or removing rows later
        /// does not affect the copy, but changes to a row do. Without a model it adds GuiNoModel to
        /// result and returns null.
        /// </summary>
        public Dictionary<string, PropertyTableRow> GetRows(ref MethodResult result)
        {
            if (Statics.ItsIModel != null)
            {
                return new Dictionary<string, PropertyTableRow>(rows);
            }
            result.AddErrorCode(new GuiMethodResult(GuiErrorCode.GuiNoModel));

            return null;
        }

        public abstract PropertyTableRow CreateRowInModel(string rowIndex);

        /// <summary>
        /// An existing row index is left untouched. The new row receives all its additional
        /// properties before it is inserted, so readers never see it half-filled. Neither flag is
        /// set here.
        /// </summary>
        public virtual void AddToRows(string rowIndex, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                if (!rows.ContainsKey(rowIndex))
                {
                    PropertyTableRow tableRow = CreateRowInModel(rowIndex);
                    foreach (IPropertyGui p in GetAdditionalRowProperties(rowIndex))
                    {
                        tableRow.AddProperty(p);
                    }
                    rows.Add(rowIndex, tableRow);
                }
            }

            catch (System.ArgumentException exp)
            {
                // An ArgumentException, for example from two additional properties with the same
                // network definition, is only logged. The row is not inserted and result stays OK.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "AddToRows failed : {0}", new object[] { exp.Message });
            }

        }

        /// <summary>
        /// Clears the measured flag for Selection.Measured and the configured flag for any other
        /// value. Example: a row with both flags set survives removing Measured and is deleted when
        /// Configured is removed. A row with neither flag set is deleted on the first call.
        /// </summary>
        public void RemoveFromRows(string rowIndex, Selection select, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                if (rows.ContainsKey(rowIndex))
                {
                    PropertyTableRow row = rows[rowIndex];
                    if (select == Selection.Measured)
                    {
                        row.IsMeasured = false;
                    }
                    else
                    {
                        row.IsConfigured = false;
                    }

                    // The entry is dropped only once both sources have let go of the row.
                    if (!row.IsMeasured && !row.IsConfigured)
                    {
                        rows.Remove(rowIndex);
                    }
                }
                else
                {
                    // An unknown index reports rowNotFound and changes nothing.
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.rowNotFound));
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "DeleteRowInModel: Row {0} not found.", new object[] { rowIndex });
                }
            }

            catch (System.ArgumentException exp)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "RemoveFromRows failed : {0}", new object[] { exp.Message });
            }

        }

        /// <summary>
        /// result.Success is checked on the caller's own object after GetRows has run, so a missing
        /// model gives null. A missing row adds rowNotFound and gives null.
        /// </summary>
        public IProperty GetProperty(string rowIndex, string propertyName, ref MethodResult result)
        {
            Dictionary<string, PropertyTableRow> allrows = GetRows(ref result);
            if (result.Success)
            {
                if (allrows.ContainsKey(rowIndex))
                {
                    // The row's lookup assigns result through its out parameter, which replaces
                    // the caller's result object with the row's own outcome.
                    return allrows[rowIndex].GetProperty(propertyName, out result);
                }
                result.AddErrorCode(new EMMethodResult(EMErrorCode.rowNotFound));
            }
            return null;
        }

        public List<IProperty> GetProperties(ref MethodResult result)
        {
            List<IProperty> retVal = new List<IProperty>();
            Dictionary<string, PropertyTableRow> allrows = GetRows(ref result);
            if (result.Success)
            {
                foreach (string rowIndex in allrows.Keys)
                {
                    retVal.AddRange(allrows[rowIndex].GetProperties());
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds one identifier per property from its table name, network definition and table
        /// row, row by row; without a model the list is empty.
        /// </summary>
        public List<PropertyIdentifier> GetPropertyIds(ref MethodResult result)
        {
            List<PropertyIdentifier> retVal = new List<PropertyIdentifier>();
            Dictionary<string, PropertyTableRow> allrows = GetRows(ref result);
            if (result.Success)
            {
                foreach (string rowIndex in allrows.Keys)
                {
                    foreach (IPropertyGui prop in allrows[rowIndex].GetProperties())
                    {
                        PropertyIdentifier propId = new PropertyIdentifier(prop.TableName, prop.GetNetworkDefinition(), prop.TableRow);
                        retVal.Add(propId);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Hook for derived tables; the default adds nothing to new rows.
        /// </summary>
        public virtual IEnumerable<IPropertyGui> GetAdditionalRowProperties(string rowIndex)
        {
            return new List<IPropertyGui>();
        }
    }
}
