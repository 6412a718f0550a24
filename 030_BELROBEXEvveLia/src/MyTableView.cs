/*
 * Extends the DevExpress TableView so that selection is cleared in two situations. On Loaded it
 * empties the grid's selected items and best-fits the columns. Any change of the bool
 * MyClearSelection property also clears the selection; setting the value it already has does not.
 */
using System.Windows;
using DevExpress.Xpf.Grid;


namespace BELROBEX.EvveLia
{
    public class MyTableView : TableView
    {
        /// <summary>
        /// Default value is false, so the first assignment of true raises the changed callback and
        /// clears the selection.
        /// </summary>
        public static readonly DependencyProperty MyClearSelectionProperty = DependencyProperty.Register("MyClearSelection", typeof(bool), typeof(MyTableView),
            new FrameworkPropertyMetadata(OnClearSelectionChanged));

        public bool MyClearSelection
        {
            get
            {
                return (bool)GetValue(MyClearSelectionProperty);
            }

            set
            {
                SetValue(MyClearSelectionProperty, value);
            }
        }

        public MyTableView()
        {
            Loaded += MyTableView_Loaded;
        }

        void MyTableView_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            MyTableView tableView = sender as MyTableView;
            // Both the clear and the column sizing are skipped unless the sender is a MyTableView
            // whose SelectedItems is not null.
            if (tableView != null && tableView.DataControl.SelectedItems != null)
            {
                tableView.DataControl.SelectedItems.Clear();
                tableView.BestFitColumns();
            }
        }

        private static void OnClearSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyTableView).Test();
        }

        private void Test()
        {
                DataControl.SelectedItems.Clear();
        }
    }
}
