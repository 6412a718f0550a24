/*
 * Shows the handler's table through a filtered DataView and expands or collapses hierarchical row
 * and column headers. The constructor has the handler build columns, rows and the table, then
 * turns the handler's initial list of row tags into a RowFilter. Row expansion toggles header
 * flags, edits that tag list and rebuilds the filter. Column expansion only toggles header flags
 * and raises change notifications. Headers, table and relations live in the handler, so this class
 * keeps little state of its own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// VIEWMODEL - builds dataGrid of differentials
    /// </summary>
    public class SDataGridVM : BaseContentControl
    {
        #region Members

        /// <summary>
        /// Created on the first read of the matching command property and reused afterwards.
        /// </summary>
        private ICommand expandRowCommand;
        private ICommand expandColumnCommand;
        private bool visibleColumn;
        #endregion

        #region Properties

        /// <summary>
        /// Each read returns the handler table's DefaultView, so a RowFilter set here stays on that
        /// shared view.
        /// </summary>
        public DataView TableView
        {
            get
            {               
                //filtering for rows
                return DataGridHandler.TableHandler.DefaultView;
            }
        }      

        public bool VisibleColumn
        {
            get
            {
                return visibleColumn;
            }
            set
            {
                // The assigned value is ignored. Each set inverts the flag and raises
                // VisibleColumn, and the column methods rely on this to push a refresh to the
                // view.
                visibleColumn = !visibleColumn;
                OnPropertyChanged("VisibleColumn");
            }
        }

        public Dictionary<int, SDatatGridHeader> RowHeaders
        {
            get
            {
                return DataGridHandler.RowHeaders;
            }
            set
            {
            }
        }

        public Dictionary<int, SDatatGridHeader> ColumnHeaders
        {
            get { return DataGridHandler.ColumnHeaders; }
        }

        public Dictionary<int, BaseContentControl> RowContentControl
        {
            get
            {
                return DataGridHandler.RowContentControl;
            }
        }

        /// <summary>
        /// Same list object as the handler's RowFilterDef, so ExpandRow and CollapseRows also
        /// change the handler's list. It holds the row tags that pass the filter.
        /// </summary>
        public List<int> RowFilterList { get; private set; }

        public SDataGridHandler DataGridHandler { get; private set; }

        #endregion Properties

        #region Life Cycle

        public SDataGridVM(SDataGridHandler handler)
        {
            // The three handler calls below run in this order before TableView is read, because
            // the filter is applied to the table that InitTable builds.
            DataGridHandler = handler;

            //create columns -> headers + exp collap
            DataGridHandler.CreateColumns();

            //create rows -> add headers + content             
            DataGridHandler.CreateRows();

            //createTable
            DataGridHandler.InitTable();                                 

            RowFilterList = DataGridHandler.RowFilterDef;

            // Example: RowFilterDef [1, 4] gives the filter "tag = 1 OR tag = 4".
            TableView.RowFilter = this.GetFilterString(RowFilterList);
        }

        public void IsTableEnabled(bool enabled)
        {
            DataGridHandler.HandleTableEnabled(enabled);           
        }


        #endregion Life Cycle

        #region Methods

        protected override void OnDispose()
        {
            
        }

        public override void ClearContent()
        {
            DataGridHandler.ResetTable();
        }
        #endregion

        #region ICommands

        public ICommand ExpandRowCommand
        {
            get
            {
                if (expandRowCommand == null)
                {
                    expandRowCommand = new RelayCommand<object>(param =>
                    {
                        ExpandRow(param);
                    });
                }
                return expandRowCommand;
            }
        }

        public void ExpandRow(object item)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            List<int> children;
            // item is the row key as a boxed int. Rows for which GetRowChildren fails reset the
            // cursor and return unchanged.
            if (!DataGridHandler.GetRowChildren((int)item, out children)) { Mouse.OverrideCursor = null; return; }

            // The loop below reads the new expanded state to decide whether each child tag is
            // added to or removed from the filter list.
            RowHeaders[(int)item].IsExpand = !RowHeaders[(int)item].IsExpand;

            bool isCollapse = false;

            foreach (var child in children)
            {
                if (RowHeaders.ContainsKey(child))
                {
                    RowHeaders[child].IsRowColumnVisible = !RowHeaders[child].IsRowColumnVisible;
                    isCollapse = !RowHeaders[child].IsRowColumnVisible;
                }
                // A child that has just been hidden also has its own descendants collapsed.
                if(isCollapse)
                    CollapseRows(child);

                // The Contains checks keep each tag in the list at most once.
                if (RowFilterList.Contains(child) && !RowHeaders[(int)item].IsExpand)
                    RowFilterList.Remove(child);
                else if (!RowFilterList.Contains(child) && RowHeaders[(int)item].IsExpand)
                    RowFilterList.Add(child);
            }           

            string filter = GetFilterString(RowFilterList);

            TableView.RowFilter = filter;
        }

        /// <summary>
        /// Joins tags with OR in list order. An empty list yields an empty string, which leaves the
        /// DataView unfiltered.
        /// </summary>
        private string GetFilterString(List<int> rowIndex)
        {
            string filter = "";
            int counter = 0;          
           
            foreach (var t in rowIndex)
            {
                counter++;
                if (counter == rowIndex.Count)
                    filter += String.Format("tag = {0}", t);
                  else
                    filter += String.Format("tag = {0} OR ", t);
            }
            
            return filter;
        }

        /// <summary>
        /// Walks descendants depth first, marking each as not expanded and hidden and dropping its
        /// tag from RowFilterList. Recursion stops at rows for which GetRowChildren returns false.
        /// </summary>
        private void CollapseRows(int child)
        {
            List<int> children;
            if (!DataGridHandler.GetRowChildren(child, out children)) return;
            
            RowHeaders[child].IsExpand = false;

            foreach (var ch in children)
            {
                if(RowHeaders.ContainsKey(ch))
                    RowHeaders[ch].IsRowColumnVisible = false;

                if(RowFilterList.Contains(ch))
                    RowFilterList.Remove(ch);
                CollapseRows(ch);
            }
        }
        
        public ICommand ExpandColumnCommand
        {
            get
            {
                if(expandColumnCommand == null)

                {
                    expandColumnCommand = new RelayCommand<object>(param =>
                      {
                          ExpandColumn(param);
                      });
                }
                return expandColumnCommand;
            }
        }

        public void ExpandAllColumns()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // For each parent key, its IsExpand and each listed child's visibility are inverted,
            // so two calls restore the earlier state.
            foreach (KeyValuePair<int, List<int>> relations in DataGridHandler.ColumnRelations)
            {
                ColumnHeaders[relations.Key].IsExpand = !ColumnHeaders[relations.Key].IsExpand;

                foreach (int child in relations.Value)
                {
                    if(ColumnHeaders.ContainsKey(child))
                    {
                        ColumnHeaders[child].IsRowColumnVisible = !ColumnHeaders[child].IsRowColumnVisible;
                    }                  
                }
            }
            OnPropertyChanged("ColumnHeaders");
            // Assigning the flag to itself still inverts it and raises VisibleColumn, so bound
            // columns re-evaluate.
            VisibleColumn = visibleColumn;
        }

        public void ExpandColumn(object item)
        {
            //state busy
            Mouse.OverrideCursor = Cursors.Wait;

            // The command parameter is treated as a DataGridTextColumn, and its DisplayIndex is
            // the key into ColumnRelations and ColumnHeaders.
            var column = (item as DataGridTextColumn);

            // Columns without child relations reset the cursor and leave every header unchanged.
            if(!DataGridHandler.ColumnRelations.ContainsKey(column.DisplayIndex)) { Mouse.OverrideCursor = null; return; }

            ColumnHeaders[column.DisplayIndex].IsExpand = !ColumnHeaders[column.DisplayIndex].IsExpand;

            foreach (int child in DataGridHandler.ColumnRelations[column.DisplayIndex])
            {
                if(ColumnHeaders.ContainsKey(child))
                {
                    ColumnHeaders[child].IsRowColumnVisible = !ColumnHeaders[child].IsRowColumnVisible;
                }
                
            }
            //workaround
            OnPropertyChanged("ColumnHeaders");
            VisibleColumn = visibleColumn;
        }
        #endregion
    }
}
