using System.Windows;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph view model that shows groups.
    /// </summary>
    public interface IMyGroupGraphBase : IMyGraphBase
    {
        GroupNode Group { get; }
        IGroupedGraph ItsGroupedGraph { get; }
        string LayoutName { get; set; }
        bool SelectionIsChecked { get; set; }
        double? ZoomFactor { get; set; }
        Point? CenterPoint { get; set; }
        bool HasBackgroundData { get; }
        byte[] CurrentBackgroundImageByteArray { get; }
        double BackgroundOpacity { get; set; }
        int BackgroundScale { get; set; }
        void SetBackground(byte[] backgroundBytes);
        bool Redrawgraph();
        void UpdateElementLabels(IElement element, string labelText);
        void DisconnectGraphControl();
        void ConnectGraphModel(AutomatableGraphControl graphControl);
        void LayoutAndSaveNewElements();
        bool AddGroupAndItsLinksToGraph(GroupNode group);
        bool DeleteGroupAndItsLinksFromGraph(GroupNode group);
        bool AddNodeAndItsLinksToGraph(IElement node);
        bool DeleteNodeAndItsLinksFromGraph(IElement node);
    }
}
