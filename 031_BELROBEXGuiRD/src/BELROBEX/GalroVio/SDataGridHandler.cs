/*
 * Builds a System.Data.DataTable for a grid in which each row and column stands for an IElement.
 * Column 0, "tag", holds each row's integer counter, and every element column added afterwards is
 * a string column. A header object is kept for each row and column, keyed by its index, and
 * RowTags and ColumnTags map elements back to those indexes. Child rows and columns are recorded
 * in RowRelations and ColumnRelations under the parent's index and make the parent expandable;
 * child rows start hidden. Subclasses supply the display names, the header controls and the table
 * setup.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Header model for one row or column: its display text, expand state, nesting level and the
    /// element it stands for.
    /// </summary>
    public class SDatatGridHeader : BaseControl
    {

        public string ItsHeader
        {
            get { return itsHeader; }
            protected set { itsHeader = value; OnPropertyChanged("ItsHeader"); }
        }

        public bool CanExpand
        {
            get { return canExpand; }
            set { canExpand = value; OnPropertyChanged("CanExpand"); }
        }

        public bool IsExpand { get; set; }

        public bool IsRowColumnVisible
        {
            get { return isRowColumnVisible; }
            // Raises no change notification, unlike ItsHeader and CanExpand.
            set { isRowColumnVisible = value; }
        }

        /// <summary>
        /// Indents by 20 per level, so level 2 gives 40.
        /// </summary>
        public double LevelMargin
        {
            get { return ItsLevel * 20; }
        }
        public int ItsLevel { get; set; }

        public IElement ItsElement { get; set; }

        private string itsHeader = "";
        private bool canExpand = false;
        private bool isRowColumnVisible = false;

        /// <summary>
        /// CanExpand starts false; AddChildRow and AddChildColumn set it on the parent.
        /// </summary>
        public SDatatGridHeader(IElement element, string headerString, bool isRowColumnVisible = true)
        {
            ItsElement = element;
            ItsHeader = headerString;
            CanExpand = false;
            IsRowColumnVisible = isRowColumnVisible;
        }

        /// <summary>
        /// Leaves the header empty and IsRowColumnVisible false; the constructor uses it for the
        /// tag column.
        /// </summary>
        public SDatatGridHeader()
        {

        }
    }

    public abstract class SDataGridHandler
    {
        /// <summary>
        /// The tag column is added first so it takes index 0, and the header stored under key 0 is
        /// hidden.
        /// </summary>
        protected SDataGridHandler()
        {

            TableHandler = new System.Data.DataTable();
            RowContentControl = new Dictionary<int, BaseContentControl>();
            ColumnContentControl = new Dictionary<int, BaseContentControl>();
            TableHandler.Columns.Add("tag", typeof(int));

            RowHeaders = new Dictionary<int, SDatatGridHeader>();
            ColumnHeaders = new Dictionary<int, SDatatGridHeader>();
            RowRelations = new Dictionary<int, List<int>>();
            ColumnRelations = new Dictionary<int, List<int>>();
            ColumnHeaders = new Dictionary<int, SDatatGridHeader>();
            ColumnHeaders.Add(0, new SDatatGridHeader());
            ColumnHeaders[0].IsRowColumnVisible = false;

            RowFilterDef = new List<int>();
        }

        public abstract void CreateColumns();

        public abstract void CreateRows();

        public abstract void InitTable();

        public abstract void ResetTable();
        protected abstract void AddRowHeaderControl(int index);

        protected abstract void AddColumnHeaderControl(int index);

        protected abstract string GetDisplayName(IElement element);

        public abstract void HandleTableEnabled(bool enabled);


        #region properties

        public event EventHandler DataGridContentChanged;

        public System.Data.DataTable TableHandler { get; set; }

        public Dictionary<int, SDatatGridHeader> RowHeaders { get; private set; }

        public Dictionary<int, SDatatGridHeader> ColumnHeaders { get; private set; }

        public Dictionary<int, BaseContentControl> RowContentControl { get; set; }

        public Dictionary<int, BaseContentControl> ColumnContentControl { get; set; }

        public Dictionary<int, List<int>> RowRelations { get; private set; }

        public Dictionary<int, List<int>> ColumnRelations { get; private set; }

        /// <summary>
        /// Indexes of the rows currently shown; AddRow adds only visible rows.
        /// </summary>
        public List<int> RowFilterDef { get; set; }

        #endregion

        /// <summary>
        /// The last row index handed out. It starts at -1, so the first row gets 0.
        /// </summary>
        private int rowCounter = -1;

        public readonly Dictionary<IElement, int> RowTags = new Dictionary<IElement, int>();

        public readonly Dictionary<IElement, int> ColumnTags = new Dictionary<IElement, int>();



        public void AddColumns(List<IElement> elements)
        {
            foreach (var element in elements)
            {
                AddColumn(element);
            }
        }

        /// <summary>
        /// The column index is the column's position in the DataTable, so the first element column
        /// gets 1, after the tag column. An element that already has a column is not added again,
        /// and 0, the tag column's index, is returned.
        /// </summary>
        public int AddColumn(IElement element)
        {
            if (ColumnTags.ContainsKey(element))
            {
                return 0;
            }

            DataColumn myDataColumn = new DataColumn("", typeof(String));
            TableHandler.Columns.Add(myDataColumn);
            int addedColumn = TableHandler.Columns.IndexOf(myDataColumn);
            ColumnHeaders.Add(addedColumn, new SDatatGridHeader(element, GetDisplayName(element)));
            AddColumnHeaderControl(addedColumn);
            ColumnHeaders[addedColumn].IsRowColumnVisible = true;
            ColumnTags.Add(element, addedColumn);
            return addedColumn;
        }

        /// <summary>
        /// Does nothing if the parent has no column. Otherwise the child is added as a column,
        /// appended to the parent's relation list and given the level, and the parent becomes
        /// expandable.
        /// </summary>
        public void AddChildColumn(IElement parent, IElement child, int level)
        {
            if (!ColumnTags.ContainsKey(parent))
            {
                return;
            }
            int parentIndex = ColumnTags[parent];
            int childIndex = AddColumn(child);
            if (!ColumnRelations.ContainsKey(parentIndex))
            {
                ColumnRelations.Add(parentIndex, new List<int>());
            }
            ColumnRelations[parentIndex].Add(childIndex);
            ColumnHeaders[parentIndex].CanExpand = true;

            ColumnHeaders[childIndex].ItsLevel = level;
        }


        /// <summary>
        /// On a miss, index keeps the value passed in.
        /// </summary>
        public bool GetDataColumnIndex(IElement element, ref int index)
        {
            if (ColumnTags.ContainsKey(element))
            {
                index = ColumnTags[element];
                return true;
            }
            return false;
        }

        /// <summary>
        /// The base version does nothing and returns false.
        /// </summary>
        public virtual bool SetDataColumn<T>(IElement element, T setValue)
        {
            return false;
        }


        public void AddRows(List<IElement> elements)
        {
            foreach (var element in elements)
            {
                AddRow(element);
            }
        }


        /// <summary>
        /// Each row takes the next counter value, which is written into its tag column and used as
        /// its key in RowHeaders and RowTags. There is no duplicate check, so adding the same
        /// element twice makes RowTags.Add throw after the table row and header have been added.
        /// </summary>
        public int AddRow(IElement element, bool isRowVisible = true)
        {

            rowCounter++;
            System.Data.DataRow newRow = TableHandler.NewRow();
            newRow[0] = rowCounter;
            TableHandler.Rows.Add(newRow);
            RowHeaders.Add(rowCounter, new SDatatGridHeader(element, GetDisplayName(element), isRowVisible));
            AddRowHeaderControl(rowCounter);
            RowTags.Add(element, rowCounter);

            if (isRowVisible)
            {
                RowFilterDef.Add(rowCounter);
            }
            return rowCounter;
        }

        /// <summary>
        /// Returns 0 without adding anything when the parent has no row, and 0 is also the index of
        /// the first row added. Child rows are added hidden, so they stay out of RowFilterDef.
        /// </summary>
        public int AddChildRow(IElement parent, IElement child, int level)
        {
            if (!RowTags.ContainsKey(parent))
            {
                return 0;
            }
            int parentIndex = RowTags[parent];
            int childIndex = AddRow(child, false);
            if (!RowRelations.ContainsKey(parentIndex))
            {
                RowRelations.Add(parentIndex, new List<int>());
            }
            RowRelations[parentIndex].Add(childIndex);
            RowHeaders[parentIndex].CanExpand = true;
            RowHeaders[childIndex].ItsLevel = level;
            return childIndex;
        }

        public bool GetDataRowIndex(IElement element, ref int index)
        {
            if (RowTags.ContainsKey(element))
            {
                index = RowTags[element];
                return true;
            }
            return false;
        }

        public virtual bool SetDataRow<T>(IElement element, T setValue)
        {
            return false;
        }

        public virtual bool GetDataRow<T>(IElement element, ref T getValue)
        {
            return false;
        }

        /// <summary>
        /// When relations exist, the stored list itself is returned, so changing it changes
        /// RowRelations. Otherwise the result is an empty new list and false.
        /// </summary>
        public bool GetRowChildren(int rowIndex, out List<int> rowChildren)
        {
            rowChildren = new List<int>();
            if (!RowRelations.ContainsKey(rowIndex))
            {
                return false;
            }
            rowChildren = RowRelations[rowIndex];
            return true;
        }

        /// <summary>
        /// Same as GetRowChildren, but for columns and ColumnRelations.
        /// </summary>
        public bool GetColumnChildren(int columnIndex, out List<int> columnChildren)
        {
            columnChildren = new List<int>();
            if (!ColumnRelations.ContainsKey(columnIndex))
            {
                return false;
            }
            columnChildren = ColumnRelations[columnIndex];
            return true;
        }

        /// <summary>
        /// Raises DataGridContentChanged when it has listeners; subclasses call this.
        /// </summary>
        protected void OnDataGridContentChanged()
        {
            if (DataGridContentChanged != null)
            {
                DataGridContentChanged(this, EventArgs.Empty);
            }
        }
    }
}
