using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A protocol list of its own that a protocol type's DllInfo gives, shown in the protocol list instead of the table.
    /// </summary>
    public interface ICustomProtocolControl
    {
        Protocol SelectedProtocol { get; set; }
        ProtocolListMode Mode { get; set; }
        ICommand SelectedProtocolRowTagCommand { get; set; }
        ICommand CreateCommand { get; set; }
        ICommand ModifyCommand { get; set; }
        ICommand DeleteCommand { get; set; }
        ICommand ShowTypeGraphCommand { get; set; }
        void UpdateProtocols(IList<ProtocolRowTag> protocolRowTags);
        void UpdateElement(Protocol protocol);
        void RetrieveGraph(IMyGraphBase graphBase);
        void RemoveGraphEvents();
        void ResetProtocolSelection();
        BaseControl GetPropertiesControl();
        IElementMonitor GetMonitoringControl();
    }
}
