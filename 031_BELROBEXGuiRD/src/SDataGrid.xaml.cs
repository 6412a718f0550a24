/*
 * Code-behind for a data grid control that takes its view model from DataContext on load, opens a
 * polygon's context menu on left click, and clears the busy mouse cursor. The isLoaded flag links
 * the grid's Loaded and ScrollChanged handlers, so scrolling clears the cursor only after the grid
 * has loaded.
 */
using BELROBEX.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
    public partial class SDataGrid : UserControl
    {
        private SDataGridVM itsViewModel = null;
        private string uuidFromVM = "";
        private bool initDone = false;
        private bool isLoaded = false;
        public SDataGrid()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Logs when the garbage collector finalizes this view, tagged with uuidFromVM.
        /// </summary>
        ~SDataGrid()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "{0} ({1}) ViewFinalized", this.GetType().Name, this.uuidFromVM);
        }
        private void OnLoaded(object sender, EventArgs e)
        {

            // The view model is read from the sender's DataContext only while none is held, so
            // later loads keep the first one.
            if (this.itsViewModel == null)
            {
                SDataGrid itsVSearch = sender as SDataGrid;
                this.itsViewModel = itsVSearch.DataContext as SDataGridVM;
            }
            if (this.itsViewModel != null && initDone == false)
            {
                initDone = true;
            }
        }

        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Shapes.Polygon p = sender as System.Windows.Shapes.Polygon;
            // Anchoring the menu to this control places it relative to the whole grid rather than
            // the polygon.
            p.ContextMenu.PlacementTarget = this;
            p.ContextMenu.IsOpen = true;
        }
        private void Test(object sender, DataGridRowDetailsEventArgs e)
        {
            DataGrid itsDataGrid = sender as DataGrid;
            // Forces a layout pass when the row details event fires.
            itsDataGrid.UpdateLayout();
        }

        private void MySDataGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (isLoaded == true)
            {
                // Remove the busy cursor
                Mouse.OverrideCursor = null;
            }
        }
        private void MySDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Remove the busy cursor
            Mouse.OverrideCursor = null;
            isLoaded = true;
        }

    }

}
