using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The node addresses each element manager (by its id) owns.
    /// </summary>
    public class GetElementManagerNodeAssignmentEventArgs : EventArgs
    {
        public GetElementManagerNodeAssignmentEventArgs(Dictionary<int, List<Address>> nodesPerEm, MethodResult result)
        {
            NodesPerEm = nodesPerEm;
            Result = result;
        }

        public Dictionary<int, List<Address>> NodesPerEm { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
