/*
 * Holds the rows, column definitions and selection state behind a data grid view. Rows are
 * DataGridLine objects whose cells are subscribed to CellBaseRequestChange. An edit in one
 * selected row is then copied into the same column of every other selected row, and Selection
 * keeps the list of selected rows in step with the view. Each column that can hide gets a
 * checkable context-menu command, and toggling it flips that column's visibility. Setting
 * TableViewCreated raises TableRequestInit so an owner can fill the table, and IsTableValid checks
 * every cell's validation result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public class DDataGridVM : BaseControl
    {

        /// <summary>
        /// Raised through OnTableRequestInit when TableViewCreated is set to true.
        /// </summary>
        public event EventHandler TableRequestInit;

        #region Properties
        public ObservableCollection<DataGridLine> Lines { get; set; }

        public List<DataGridLine> SelectedRowItems { get; private set; }

        public int NumColumns
        {
            get
            {
                return columnDef.Count;
            }
        }

        /// <summary>
        /// Each read flips the stored flag and returns the new value, so two reads in a row give
        /// different results; the value does not count columns. HideOrUnHideColumn raises a change
        /// for this property whenever a column's visibility changes.
        /// </summary>
        public bool NumVisibleColumns
        {
            get
            {
                toggleNumVisibleColumns = !toggleNumVisibleColumns;
                return toggleNumVisibleColumns;
            }
        }

        private List<DataGridColumn> columnDef = new List<DataGridColumn>();

        /// <summary>
        /// Replacing the list raises change notifications for NumColumns and ColumnContextVisible
        /// but does not rebuild ColumnContextCommands. The DataGridColumn overload of InitColumns
        /// builds those commands before it assigns here.
        /// </summary>
        public List<DataGridColumn> MyColumns
        {
            get
            {
                return columnDef;
            }

            set
            {
                columnDef = value;
                OnPropertyChanged("NumColumns");
                OnPropertyChanged("ColumnContextVisible");
            }
        }

        public ObservableCollection<CommandViewModel> ColumnContextCommands
        {
            get { return columnContextCommands; }
        }

        /// <summary>
        /// True once at least one hideable column has been passed to InitColumns, since only such
        /// columns get a menu command.
        /// </summary>
        public bool ColumnContextVisible
        {
            get { return columnContextCommands.Count > 0; }
        }

        public string ColumnContextMenuToolTip
        {
            get { return GuiTranslation.Translate("DataGridColumnContextMenuToolTip"); }
        }

        public string SelectAllToolTip
        {
            get { return GuiTranslation.Translate("DataGridSelectAllToolTip"); }
        }

        private readonly ObservableCollection<CommandViewModel> columnContextCommands = new ObservableCollection<CommandViewModel>();


        /// <summary>
        /// Setting the flag pushes it into every cell that already exists; lines added later pick
        /// it up in AddLine. Lines must already be assigned, which every constructor does before it
        /// calls InitColumns.
        /// </summary>
        public bool TableEnabled
        {
            get { return tableEnabled; }
            set
            {
                tableEnabled = value;
                foreach (DataGridLine rowLine in this.Lines)
                {
                    foreach (BaseXContentControl cellContent in rowLine.CellContent)
                    {
                        cellContent.CellEnable = value;
                    }
                }
            }
        }

        /// <summary>
        /// Write-only: assigning true raises TableRequestInit, and assigning false does nothing.
        /// </summary>
        public bool TableViewCreated
        {
            set
            {
                if (value)
                {
                    OnTableRequestInit();
                }
            }
        }


        public int SelectedRowItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                this.OnPropertyChanged("SelectedRowItem");
            }
        }

        #endregion Properties

        #region private members
        private bool tableEnabled = true;
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int selectedItem = -1;
        #endregion

        #region Constructors

        /// <summary>
        /// Starts with no columns, so AddEmptyLine produces an empty line until InitColumns has
        /// been called.
        /// </summary>
        public DDataGridVM(bool tableEnabled = true)
            : base()
        {
            Lines = new ObservableCollection<DataGridLine>();
            SelectedRowItems = new List<DataGridLine>();
            this.tableEnabled = tableEnabled;
        }

        /// <summary>
        /// The names are turned into DataGridColumn objects inside columnDef. That same list is
        /// then passed to InitColumns, which builds menu entries for hideable columns and assigns
        /// the list back to MyColumns.
        /// </summary>
        public DDataGridVM(IEnumerable<string> listColumns, bool tableEnabled = true)
            : base()
        {
            Lines = new ObservableCollection<DataGridLine>();
            SelectedRowItems = new List<DataGridLine>();
            foreach (string colString in listColumns)
            {
                columnDef.Add(new DataGridColumn(colString));
            }
            InitColumns(columnDef, tableEnabled);
        }

        public DDataGridVM(List<DataGridColumn> listColumns, bool tableEnabled = true)
            : base()
        {
            Lines = new ObservableCollection<DataGridLine>();
            SelectedRowItems = new List<DataGridLine>();
            InitColumns(listColumns, tableEnabled);
        }

        /// <summary>
        /// Detaches this grid's handler from every cell, so cells no longer push edits into other
        /// rows. Clear calls this before it empties Lines.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var line in Lines)
            {
                foreach (var content in line.CellContent)
                {
                    content.BaseRequestChange -= this.CellBaseRequestChange;
                }
            }
        }

        #endregion Constructors

        #region Methods


        public void Clear()
        {
            OnDispose();
            Lines.Clear();
        }

        /// <summary>
        /// Appends to the existing column list instead of replacing it, and creates no context-menu
        /// commands, unlike the DataGridColumn overload.
        /// </summary>
        public void InitColumns(List<string> listColumns, bool tableEnabled = true)
        {
            TableEnabled = tableEnabled;
            foreach (string colString in listColumns)
            {
                columnDef.Add(new DataGridColumn(colString));
            }

            OnPropertyChanged("NumColumns");

        }

        /// <summary>
        /// Each hideable column gets a checkable menu entry whose check mark starts as the column's
        /// visibility. The list is then assigned to MyColumns, which raises the column
        /// notifications. Calling this twice adds the menu entries again.
        /// </summary>
        public void InitColumns(List<DataGridColumn> listColumns, bool tableEnabled = true)
        {
            TableEnabled = tableEnabled;

            foreach (DataGridColumn colCont in listColumns)
            {
                if (colCont.ColumnCanHide)
                {
                    var newNode = new CommandViewModel(colCont.ColumnInfoHeader, ColumnContextCommand, true);
                    newNode.MenuIsChecked = colCont.ColumnVisible;
                    ColumnContextCommands.Add(newNode);
                }
            }
            MyColumns = listColumns;
        }


        /// <summary>
        /// Each cell is subscribed for multi-row editing and given the current TableEnabled state.
        /// It is also told which row owns it, because CellBaseRequestChange needs ParentRow to find
        /// the column index.
        /// </summary>
        public DataGridLine AddLine(string rowHeader, List<BaseXContentControl> columnObjects, object itsTag = null)
        {
            DataGridLine newLine = new DataGridLine(rowHeader, columnObjects, itsTag);
            Lines.Add(newLine);
            foreach (var content in newLine.CellContent)
            {
                content.BaseRequestChange += this.CellBaseRequestChange;
                content.ParentRow = newLine;
                content.CellEnable = TableEnabled;
            }

            return newLine;

        }


        /// <summary>
        /// One ContentSimpleVM instance fills every column, so all cells of the new line share a
        /// single object. These cells are not subscribed to edits and get no ParentRow.
        /// </summary>
        public void AddEmptyLine()
        {
            ContentSimpleVM content = new ContentSimpleVM();
            List<BaseXContentControl> columnObjects = new List<BaseXContentControl>();

            foreach (DataGridColumn col in MyColumns)
            {
                columnObjects.Add(content);
            }
            DataGridLine newLine = new DataGridLine("", columnObjects, null);
            Lines.Add(newLine);
        }

        /// <summary>
        /// Removes only the first line whose tag equals itsTag. A null tag or no match leaves Lines
        /// unchanged.
        /// </summary>
        public void RemoveLineWithTag(object itsTag)
        {
            if (itsTag == null)
            {
                return;
            }

            DataGridLine delLine = null;
            if (GetLine(itsTag, ref delLine))
            {
                Lines.Remove(delLine);
            }
        }

        /// <summary>
        /// Returns true and sets theLine for the first line whose tag Equals itsTag. On a null tag
        /// or no match, theLine keeps the value passed in. Lines with a null tag never match.
        /// </summary>
        public bool GetLine(object itsTag, ref DataGridLine theLine)
        {
            bool result = false;
            if (itsTag == null)
            {
                return result;
            }

            foreach (DataGridLine dataLine in Lines)
            {
                if ((dataLine.ItsTag != null) && dataLine.ItsTag.Equals(itsTag))
                {
                    result = true;
                    theLine = dataLine;
                    break;
                }

            }
            return result;
        }
        #endregion Methods

        #region Multicell entry
        /// <summary>
        /// Set while an edit is being copied to other rows. It stops CellBaseRequestChange from
        /// re-entering and makes Selection ignore selection changes during that time.
        /// </summary>
        private bool selectedRowsInUse = false;

        /// <summary>
        /// When a cell changes in a row that belongs to a multi-row selection, its StringValue and
        /// IntValue are copied into the cell at the same index in every other selected row. For
        /// example, with rows A, B and C selected, editing column 2 of B writes B's values into
        /// column 2 of A and C. Each target is unsubscribed while its OnRequestChange runs, so that
        /// call does not start another copy.
        /// </summary>
        private void CellBaseRequestChange(object sender, EventArgs e)
        {

            var changedContent = sender as BaseXContentControl;
            if (selectedRowsInUse || (changedContent == null))
            {
                return;
            }

            DataGridLine changedLine = changedContent.ParentRow;
            // The edited cell's position in its own row is used as the index in the other rows, so
            // each of them needs at least that many cells.
            int contentIndex = changedLine.CellContent.IndexOf(changedContent);

            selectedRowsInUse = true;
            // Nothing is copied when one row or none is selected, or when the edited row is not
            // among the selected ones.
            if (SelectedRowItems.Contains(changedLine) && (SelectedRowItems.Count > 1))
            {
                foreach (DataGridLine line in SelectedRowItems)
                {
                    if (line != changedLine)
                    {
                        line.CellContent[contentIndex].ItsContent.StringValue = changedContent.ItsContent.StringValue;
                        line.CellContent[contentIndex].ItsContent.IntValue = changedContent.ItsContent.IntValue;
                        line.CellContent[contentIndex].BaseRequestChange -= this.CellBaseRequestChange;
                        line.CellContent[contentIndex].OnRequestChange();
                        line.CellContent[contentIndex].BaseRequestChange += this.CellBaseRequestChange;
                    }
                }
            }
            selectedRowsInUse = false;


        }


        private ICommand selectionChangedCommand;
        /// <summary>
        /// Created on first use and reused afterwards; the view passes its selected items as the
        /// parameter.
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (selectionChangedCommand == null)
                {
                    selectionChangedCommand = new RelayCommand<object>(param =>
                    {
                        Selection(param);
                    });
                }
                return selectionChangedCommand;
            }
        }

        /// <summary>
        /// Replaces SelectedRowItems with the rows in param only when param is an
        /// ObservableCollection&lt;object&gt;; any other argument leaves the selection unchanged.
        /// Each item is cast to DataGridLine, so an item of another type throws
        /// InvalidCastException.
        /// </summary>
        public void Selection(object param)
        {
            if (selectedRowsInUse)
            {
                return;
            }

            ObservableCollection<object> rows = param as ObservableCollection<object>;
            if (rows != null)
            {
                SelectedRowItems.Clear();

                foreach (DataGridLine line in rows)
                {
                    SelectedRowItems.Add(line);
                }
            }
        }
        #endregion Multicell entry

        #region Column toggle visibiliy
        private ICommand columnContextCommand;
        public ICommand ColumnContextCommand
        {
            get
            {
                if (columnContextCommand == null)
                {
                    columnContextCommand = new RelayCommand<object>(param =>
                    {
                        ColumnHide(param);
                    });
                }
                return columnContextCommand;
            }
        }

        /// <summary>
        /// A checked menu entry means the column is visible, so clicking a checked entry hides the
        /// column. The check mark is then flipped to match.
        /// </summary>
        public void ColumnHide(object param)
        {
            CommandViewModel context = param as CommandViewModel;
            if (context == null)
            {
                return;
            }

            HideOrUnHideColumn(context.MenuIsChecked, context.DisplayName);
            context.MenuIsChecked = !context.MenuIsChecked;

        }

        /// <summary>
        /// Compares each column's ColumnInfoHeader with the menu entry's DisplayName, and every
        /// column whose header matches is changed.
        /// </summary>
        private void HideOrUnHideColumn(bool hideColumn, string columnName)
        {
            foreach (DataGridColumn dataGridColumn in MyColumns)
            {
                if (dataGridColumn.ColumnInfoHeader == columnName)
                {
                    dataGridColumn.ColumnVisible = !hideColumn;

                    OnPropertyChanged("NumVisibleColumns");
                    OnPropertyChanged("NumVisibleColumns");
                }
            }
        }

        private bool toggleNumVisibleColumns = false;

        #endregion Column toggle visibiliy

        #region Table Init

        /// <summary>
        /// The handler is copied to a local variable so the null check and the call use the same
        /// delegate. The time spent in all handlers is logged in milliseconds at debug level.
        /// </summary>
        void OnTableRequestInit()
        {
            var handler = TableRequestInit;
            if (handler != null)
            {
                var stopwatch = Stopwatch.StartNew();
                handler.Invoke(this, EventArgs.Empty);
                stopwatch.Stop();
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "TableInit: time {0}", stopwatch.ElapsedMilliseconds);
            }
        }
        #endregion Table Init

        /// <summary>
        /// Returns false as soon as a cell reports a non-empty ValidateResult, but only for cells
        /// whose content has validation enabled and a validation reference. Cells without content
        /// or validation are skipped, and an empty table counts as valid.
        /// </summary>
        public bool IsTableValid()
        {

            foreach (DataGridLine line in Lines)
            {
                foreach (BaseXContentControl content in line.CellContent)
                {
                    var cont = content.ItsContent;
                    if (cont != null)
                    {
                        if (cont.DoValidation && (cont.ValidationRef != null))
                        {
                            if (!String.IsNullOrEmpty(cont.ValidationRef.ValidateResult))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

    }
}
