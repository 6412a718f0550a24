using System.Windows.Input;
using yWorks.yFiles.Layout;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph layout, as the graph view models use it.
    /// </summary>
    public interface ILayoutBase
    {
        ICommand ActionBeforeLayoutCommand { get; set; }
        ICommand ActionAfterLayoutCommand { get; set; }
        bool DoActionBeforeLayout { get; set; }
        bool FitGraphBoundsAfterLayout { get; set; }
        bool RerenderGraphAfterLayout { get; set; }
        bool DoActionAfterLayout { get; set; }
        void DoItsLayoutNetwork(int animationTime = 300, bool saveAfterLayout = false);
        void DoCustomLayoutNetwork(ILayouter layout, int animationTime = 300, bool saveAfterLayout = false);
        void ClearLayouters();
    }
}
