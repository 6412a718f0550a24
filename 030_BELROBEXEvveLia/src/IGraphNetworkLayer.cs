using System.Windows.Input;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph of the network layer.
    /// </summary>
    public interface IGraphNetworkLayer : IMyGraphBase
    {
        ICommand GroupCommand { get; set; }
        void ShowDeviceInGraph(IElement element, bool withLinkStatus = true);
        void NoShowDeviceInGraph(IElement element);
        void ShowLinkInGraph(ConfiguredLink link);
        void NoShowLinkInGraph(ConfiguredLink link);
        void ShowConnectionInGraph(Connection conn);
        void NoShowConnectionInGraph(Connection conn);
        void ShowServiceInGraph(Service service);
        void NoShowServiceInGraph(Service service);
        void ShowServicePortsInGraph(Service service);
        void FollowServicePortsInGraph(Service service);
        void RemoveAllServicePorts();
        void ShowProtocolInGraph(Protocol protocol);
        void NoShowProtocolInGraph(Protocol protocol);
        void OpenPortNodeGroup(IElement groupElement);
        void ClosePortNodeGroup(IElement groupElement);
        void CollapseAll();
        void ExpandAll();
        void GoToFootprint();
        void GoToNormalView();
    }
}
