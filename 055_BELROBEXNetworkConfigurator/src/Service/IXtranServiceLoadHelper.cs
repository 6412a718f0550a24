/*
 * Builds scenarios that load, unload and modify Xtran services on a network element; modifying
 * takes both the configured and the measured service.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;

using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IXtranServiceLoadHelper
    {
        Scenario ModifyXtranService(IElementNc element, IService configuredService,
            IService measuredService);
        Scenario LoadService(IElementNc element, IService service, ref MethodResult result);
        Scenario UnloadService(IElementNc measuredElement, IService service, INetworkConfigurator nc);

        /// <summary>
        /// Lists the loadable elements involved when the given service is loaded or unloaded.
        /// </summary>
        List<ILoadableElementNC> GetInvolvedElementsToLoadForService(IService service);
        IEnumerable<IService> FilterRelatedServices(List<IService> services);
    }
}
