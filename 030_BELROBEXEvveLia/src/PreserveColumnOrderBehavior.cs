/*
 * Keeps the column order of a DevExpress GridControl fixed. Each change to ChangeDetector either
 * records the columns' VisibleIndex values or restores them. The first change that sees any
 * columns takes the snapshot; every later change puts each column back to its recorded position.
 */
using DevExpress.Xpf.Grid;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;

namespace BELROBEX.EvveLia
{
    public class PreserveColumnOrderBehavior : Behavior<GridControl>
    {
        public object ChangeDetector
        {
            get { return GetValue(ChangeDetectorProperty); }
            set { SetValue(ChangeDetectorProperty, value); }
        }
        /// <summary>
        /// WPF calls ChangeDetected only when the bound value actually changes, so the restore runs
        /// only when the source value differs from the previous one.
        /// </summary>
        public static readonly DependencyProperty ChangeDetectorProperty =
            DependencyProperty.Register("ChangeDetector", typeof(object), typeof(PreserveColumnOrderBehavior),
            new PropertyMetadata(null, ChangeDetected));

        public static void ChangeDetected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PreserveColumnOrderBehavior behavior = d as PreserveColumnOrderBehavior;
            if (behavior == null) return;
            GridControl grid = behavior.AssociatedObject;
            if (grid == null || grid.Columns.Count == 0) return;

            // The snapshot is taken once and never refreshed, so any column reordering done after
            // it is undone on the next change. Example: snapshot [0,1,2]; the user swaps the first
            // two columns to [1,0,2]; the next change sets them back to [0,1,2].
            if (behavior.visibilities == null)
            {
                behavior.visibilities = grid.Columns.Select(x => x.VisibleIndex).ToArray();
            }
            else
            {
                // Columns are matched to the snapshot by their position in Columns, not by field
                // name.
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    if (grid.Columns[i].VisibleIndex != behavior.visibilities[i])
                        grid.Columns[i].VisibleIndex = behavior.visibilities[i];
                }
            }
        }

        int[] visibilities;


    }
}
