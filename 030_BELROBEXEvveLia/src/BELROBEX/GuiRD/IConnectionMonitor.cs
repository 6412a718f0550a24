using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.GUIModel;

namespace BELROBEX.GuiRD {
    public interface IConnectionMonitor : IElementMonitor
    {
        ICommand RefreshPropertyCommand { get; }
        /// <summary>
        /// Ids of passive LSPs for the monitored connection.
        /// </summary>
        List<int> PassiveLspIdList { get; }
        List<Port> RingBlockedPortList { get; }

        /// <summary>
        /// Command to send a refresh request to the GUIModel.
        /// </summary>
        ICommand RefreshGraphCommand { get; set; }
        /// <summary>
        /// Removes the property handlers the monitor has attached.
        /// </summary>
        void RemovePropertyHandlers();

    }
}
