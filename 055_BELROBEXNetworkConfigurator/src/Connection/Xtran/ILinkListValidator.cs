/*
 * Declares a single check of an ordered WAN link list, answering by bool and ref MethodResult.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface ILinkListValidator
    {
        bool IsValidLinkList(IList<IWanLink> links, ref MethodResult result);
    }
}
