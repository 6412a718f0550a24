using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The group graph of the configuration views.
    /// </summary>
    public interface IConfigGroupGraphVM : ICommonGroupGraphVM
    {
        bool GraphLayoutChanged { get; }
        bool GraphCompositionChanged { get; }
        void AutoSaveView();
        void SetBackground(byte[] backgroundImageByteArray);
        void SetDefaultBackgroundOpacity();
        void GraphAddElement(IElement element);
        void GraphRemoveElement(IElement element);
        void AddGroupAndItsLinksToGraph(GroupNode group);
        void DeleteGroupAndItsLinksFromGraph(GroupNode group);
        void AddNodeAndItsLinksToGraph(IElement node);
        void DeleteNodeAndItsLinksFromGraph(IElement node);
    }
}
