using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Interface
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Resolves every address or none: on the first address that finds no element the list is
        /// cleared, one error is added for that address and the search stops, so callers get either
        /// a full match or an empty list.
        /// </summary>
        public static List<U> FindElements<U>(this INetworkElementContainer container, ICollection<Address> addressList, ref MethodResult result)
            where U : class, IElementNc
        {
            var elementList = new List<U>();

            foreach (Address address in addressList)
            {
                var element = container.FindElement<U>(address);

                if (element != null)
                {
                    elementList.Add(element);
                }
                else
                {
                    // Clearing drops partial matches, so an empty result with an error added means
                    // at least one address was missing.
                    elementList.Clear();
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address.ToString()));
                    break;
                }
            }

            return elementList;
        }

        /// <summary>
        /// Same all-or-nothing rule as the address overload, but looks elements up by guid; the
        /// error code added is the same one the address overload uses.
        /// </summary>
        public static List<U> FindElements<U>(this INetworkElementContainer container, ICollection<Guid> guidList, ref MethodResult result)
            where U : class, IElementNc
        {
            var elementList = new List<U>();

            foreach (Guid guid in guidList)
            {
                var element = container.FindNetworkElement<U>(guid);

                if (element != null)
                {
                    elementList.Add(element);
                }
                else
                {
                    // An empty list returned here means a guid was not found, not that the input
                    // was empty.
                    elementList.Clear();
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, guid.ToString()));
                    break;
                }
            }

            return elementList;
        }
    }

    /// <summary>
    /// Nethworkconfigurator Startup Parameters
    /// </summary>
    public class NetworkConfiguratorStartupParameters
    {
        /// <summary>
        ///  Gets or sets the ElementManagers
        /// </summary>
        /// <value>The element managers.</value>
        public Dictionary<int, IWCFElementManager> ElementManagers
        {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the UserManager
        /// </summary>
        public IWCFUserManagement UserManager
        {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the AlarmServer
        /// </summary>
        public IWCFAlarmServer AlarmServer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the log server.
        /// </summary>
        /// <value>The log server.</value>
        public IWCFLogServer LogServer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the inventory manager.
        /// </summary>
        /// <value>The inventory manager.</value>
        public IWCFInventoryManager InventoryManager
        {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the NetworkMonitors
        /// </summary>
        public Dictionary<int, IWCFNetworkMonitor> NetworkMonitors
        {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the Database
        /// </summary>
        public ConfigurationDatabaseAccess.IConfigDbAccess Database
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExtLan Access factory.
        /// </summary>
        /// <value>The ExtLan access factory.</value>
        public IExtLanAccessFactory ExtLanAccessFactory
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Service factory.
        /// </summary>
        /// <value>The Service factory.</value>
        public IServiceFactory ServiceFactory
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Link factory.
        /// </summary>
        /// <value>The Link factory.</value>
        public ILinkFactory LinkFactory
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Shared resource manager
        /// </summary>
        public BELROBEX.NetworkConfigurator.SharedResourceManager.ISharedResourceManager SharedResourceManager
        {
            get;
            set;
        }

        public NCElementNotificationHandlerCompositionChanges NotificationHandler
        {
            get;
            set;
        }
    }


    /// <summary>
    /// A dummy verification module that passes verification.
    /// </summary>
    class EmptyVerification : IVerification
    {
        /// <summary>
        /// The configurator argument is accepted but not kept, so no check here depends on network
        /// state.
        /// </summary>
        public EmptyVerification(INetworkConfigurator nc)
        {

        }
        /// <summary>
        /// Always reports the network as valid and adds nothing to the result.
        /// </summary>
        public bool ValidateNetwork(ref MethodResult result)
        {
            return true;
        }

        /// <summary>
        /// Always accepts the new elements, whatever they are.
        /// </summary>
        public bool VerifyNetwork(IEnumerable<IElementNc> newElements, ref MethodResult result)
        {
            return true;
        }
    }
}
