using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The panel layouts of the large network view (not in the sources; written from LargeNetworkView.SetSelectedPanel,
    /// which creates "BELROBEX.EvveLia." + the layout button's name less its first character). A layout shows the
    /// view model's group graphs GroupGraphOne to GroupGraphFour, one a pane. Its code, read left to right, splits
    /// one pane off the free space at a time: H puts it across the top, V down the left side; the last letter takes
    /// what is left. "G" is a grid of two by two.
    /// </summary>
    public abstract class LargeNetworkPanel : UserControl
    {
        private static readonly string[] GroupGraphs = { "GroupGraphOne", "GroupGraphTwo", "GroupGraphThree", "GroupGraphFour" };

        protected LargeNetworkPanel(string code)
        {
            Content = code == "G" ? Grid2x2() : Split(code.ToUpperInvariant(), 0);
        }

        private static UIElement Pane(int index)
        {
            var pane = new ContentControl();
            pane.SetBinding(ContentProperty, new Binding(GroupGraphs[index]));
            return pane;
        }

        private static UIElement Split(string code, int index)
        {
            if (code.Length <= 1)
            {
                return Pane(index);
            }

            var grid = new Grid();
            bool across = code[0] == 'H';
            if (across)
            {
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(code.Length - 1, GridUnitType.Star) });
            }
            else
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(code.Length - 1, GridUnitType.Star) });
            }

            UIElement first = Pane(index);
            UIElement rest = Split(code.Substring(1), index + 1);
            Grid.SetRow(rest, across ? 1 : 0);
            Grid.SetColumn(rest, across ? 0 : 1);
            grid.Children.Add(first);
            grid.Children.Add(rest);
            return grid;
        }

        private static UIElement Grid2x2()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int index = 0; index < GroupGraphs.Length; index++)
            {
                UIElement pane = Pane(index);
                Grid.SetRow(pane, index / 2);
                Grid.SetColumn(pane, index % 2);
                grid.Children.Add(pane);
            }
            return grid;
        }
    }

    public class Panels1 : LargeNetworkPanel { public Panels1() : base("H") { } }
    public class Panels2Hh : LargeNetworkPanel { public Panels2Hh() : base("Hh") { } }
    public class Panels2Vv : LargeNetworkPanel { public Panels2Vv() : base("Vv") { } }
    public class Panels3Hhh : LargeNetworkPanel { public Panels3Hhh() : base("Hhh") { } }
    public class Panels3Vvv : LargeNetworkPanel { public Panels3Vvv() : base("Vvv") { } }
    public class Panels3Hvv : LargeNetworkPanel { public Panels3Hvv() : base("Hvv") { } }
    public class Panels3Vvh : LargeNetworkPanel { public Panels3Vvh() : base("Vvh") { } }
    public class Panels3Vhh : LargeNetworkPanel { public Panels3Vhh() : base("Vhh") { } }
    public class Panels3Hhv : LargeNetworkPanel { public Panels3Hhv() : base("Hhv") { } }
    public class Panels4Hhhh : LargeNetworkPanel { public Panels4Hhhh() : base("Hhhh") { } }
    public class Panels4Vvvv : LargeNetworkPanel { public Panels4Vvvv() : base("Vvvv") { } }
    public class Panels4G : LargeNetworkPanel { public Panels4G() : base("G") { } }
    public class Panels4Hvvh : LargeNetworkPanel { public Panels4Hvvh() : base("Hvvh") { } }
    public class Panels4Vhhv : LargeNetworkPanel { public Panels4Vhhv() : base("Vhhv") { } }
    public class Panels4Hvvv : LargeNetworkPanel { public Panels4Hvvv() : base("Hvvv") { } }
}
