/*
 * Builds the SNMP northbound element tree from network element data. It picks Node, Card or Port
 * by address type, skipping some named types, and builds the element by reflection. It then
 * registers the element with SNMP, attaches it to the parent and recurses into the child data. One
 * MethodResult is shared by the whole recursion, so the first child failure stops the walk.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using System;
using System.Reflection;

namespace BELROBEX.SNMPNorthbound
{
    public class NetworkElementFactorySN : NetworkElementFactory
    {
        public override void CreateNetworkElement(NetworkElementData data, INetworkElement parent, ref MethodResult result)
        {
            try
            {
                Type concreteType = null;
                // Listed type names get no element. For example, a PortAddress with Type "OMS
                // Port" leaves concreteType null, so nothing is built and no error is added.
                if (data.ElementAddress.AddressType == AddressType.NodeAddress)
                {
                    concreteType = typeof(Node);
                }
                else if (data.ElementAddress.AddressType == AddressType.CardAddress && data.Type != "CSM310-A-S")
                {
                    concreteType = typeof(Card);
                }
                else if (data.ElementAddress.AddressType == AddressType.PortAddress && data.Type != "OMS Port" &&
                   data.Type != "Node 1G BE Port" && data.Type != "Node 10G BE Port")
                {
                    concreteType = typeof(Port);
                }

                if (concreteType != null)
                {
                    // Each concrete type needs a public constructor taking (NetworkElementData,
                    // INetworkElement). Without one, control falls through to the
                    // unknownElementType error.
                    ConstructorInfo info =
                        concreteType.GetConstructor(new Type[] { typeof(NetworkElementData), typeof(INetworkElement) });
                    if (info != null)
                    {
                        IElement elem = info.Invoke(new object[] { data, parent }) as IElement;
                        // With no parent, the new element is dropped unregistered and the error
                        // below is reported.
                        if (elem != null && parent != null)
                        {
                            // SNMP registration happens before attaching to the parent and is not
                            // undone if AddToChildren fails.
                            elem.InitInSnmp();

                            parent.AddToChildren(elem, ref result);
                            if (result.Success)
                            {
                                foreach (var childData in data.Children)
                                {
                                    CreateNetworkElement(childData, elem, ref result);
                                    if (!result.Success)
                                    {
                                        break;
                                    }
                                }
                            }
                            // Returns without adding an error of its own, since success or failure
                            // is already in result.
                            return;
                        }
                    }

                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownElementType, new object[] { data.Type }));
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including ones thrown inside the invoked constructor, are logged and
                // reported as unknownElementType.
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "CreateNetworkElement failed " + ex);
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownElementType, new object[] { data.Type }));
            }
        }
    }
}
