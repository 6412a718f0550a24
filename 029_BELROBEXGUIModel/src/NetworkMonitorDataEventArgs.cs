using System;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The alarm severity the network monitor reports for one element.
    /// </summary>
    public class NetworkMonitorDataEventArgs : EventArgs
    {
        public NetworkMonitorDataEventArgs(AlarmSeverity alarmSeverity, IModelElement modelElement, MethodResult result)
        {
            AlarmSeverity = alarmSeverity;
            ModelElement = modelElement;
            Result = result;
        }

        public AlarmSeverity AlarmSeverity { get; private set; }
        public IModelElement ModelElement { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
