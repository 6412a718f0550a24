using System;
using System.Collections.Generic;
using System.Resources;
using BELROBEX.Common;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// The element types of the OMS proxy (found by RegisteredTypeCollection.LoadAssemblies): the
    /// OMS's nodes and their ports, joined by OMS links.
    /// </summary>
    public class OmsProxyRegisteredTypes : IRegisteredTypes
    {
        public Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.OmsProxyNode:
                    return new Dictionary<string, Type> { { NodeDefines.OMS_NODE, typeof(OmsNode) } };
                case TypeDestination.OmsProxyPort:
                    return new Dictionary<string, Type> { { NodeDefines.OMS_PORT, typeof(Port) } };
                default:
                    return new Dictionary<string, Type>();
            }
        }

        public Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>> { { NodeDefines.OMS_PORT, new List<string> { NodeDefines.OMS_LINK } } };
        }

        public Dictionary<string, ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, ResourceManager>();
        }
    }
}
