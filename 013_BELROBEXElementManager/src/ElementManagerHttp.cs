/*
 * Exposes five element manager operations over the HTTP service contract by forwarding each call,
 * with its cookie and out result, unchanged to the ElementManager instance given to the
 * constructor.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Holds no state beyond elementManager, so every return value and error comes from the wrapped
    /// ElementManager.
    /// </summary>
    public class ElementManagerHttp : IWCFElementManagerHttpServer
    {
        /// <summary>
        /// Set once by the constructor; a null value is not checked here and would throw on the
        /// first forwarded call.
        /// </summary>
        private ElementManager elementManager;
        public ElementManagerHttp(ElementManager elementManager)
        {
            this.elementManager = elementManager;
        }

        public override List<string> GetNodeNames(Cookie cookie, out MethodResult result)
        {
            return elementManager.GetNodeNames(cookie, out result);
        }
        public override PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result)
        {
            return elementManager.GetPropertyValue(address, property, select, cookie, out result);
        }
        public override void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            elementManager.ConnectNodes(addresses, cookie, out result);
        }
        public override void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            elementManager.DisconnectNodes(addresses, cookie, out result);
        }
        public override List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            return elementManager.GetChildren(addresses, cookie, out result);
        }

    }
}
