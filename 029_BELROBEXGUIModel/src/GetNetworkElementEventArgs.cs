using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A network element with its children, as the inventory manager returned it.
    /// </summary>
    public class GetNetworkElementEventArgs : EventArgs
    {
        public GetNetworkElementEventArgs(NetworkElementData networkElementData, MethodResult result)
        {
            NetworkElementData = networkElementData;
            Result = result;
        }

        public NetworkElementData NetworkElementData { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
