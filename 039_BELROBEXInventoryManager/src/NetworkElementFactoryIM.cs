/*
 * Builds part of the model tree from NetworkElementData by reflection. It handles only data with a
 * node address, creating a NodeConfiguredModel through its constructor that takes the data and the
 * parent, adding it to the parent and then building its children recursively under it.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.InventoryManager
{
    public class NetworkElementFactoryIM : NetworkElementFactory
    {
        /// <summary>
        /// Create network element based on data and parent provided.
        /// </summary>
        public override void CreateNetworkElement(NetworkElementData data, INetworkElement parent, ref MethodResult result)
        {
            // Data of any other address type is skipped without an error. A missing constructor, a
            // null instance or a null parent adds createNetworkElementFailed, and any exception is
            // logged and reported the same way.
            try
            {
                System.Type Type = null;
                if ( data.ElementAddress.AddressType == AddressType.NodeAddress )
                    Type = typeof(NodeConfiguredModel);

                if (Type != null)
                {
                    var constr = Type.GetConstructor(new[] { typeof(NetworkElementData), typeof(INetworkElement) });
                    if (constr != null)
                    {
                        var instance = constr.Invoke(new object[] { data, parent }) as INetworkElement;
                        if (instance != null && parent != null)
                        {
                            parent.AddToChildren(instance, ref result);
                            if (result.Success)
                            {
                                // Stops at the first child that fails. The method also returns
                                // here when AddToChildren failed, leaving that error in result.
                                foreach (var subdata in data.Children)
                                {
                                    CreateNetworkElement(subdata, instance, ref result);
                                    if(!result.Success)
                                    {
                                        break;
                                    }
                                }
                            }
                            return;
                        }
                    }
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.createNetworkElementFailed, new object[] { data.Type }));
                }
            }
            catch (System.Exception ex)
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Error, "CreateNetworkElement failed " + ex);
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.createNetworkElementFailed, new object[] { data.Type }));
            }
        }

    }
}
