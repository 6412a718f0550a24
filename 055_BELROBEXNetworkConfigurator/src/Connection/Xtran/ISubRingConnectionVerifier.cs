/*
 * Declares two subring checks against a master: one over LSPs and nodes, and one over the node
 * selection alone.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface ISubRingConnectionVerifier
    {
        /// <summary>
        /// Here result is passed by value, so the caller sees changes made to that object but not a
        /// replacement of it.
        /// </summary>
        void VerifyCorrectSubRingConnection(ICollection<ILSP> lsps, ICollection<INode> nodeList, IRingXtranConnection master, MethodResult result);
       
        void VerifyNodeSelection(ICollection<INode> nodeList, IRingXtranConnection master, ref MethodResult result);
    }
}
