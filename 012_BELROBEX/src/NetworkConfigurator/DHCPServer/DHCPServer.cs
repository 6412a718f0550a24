/*
 * Models a DHCP server protocol that keeps all of its settings as properties on the element that
 * owns it. Pools, excluded ranges and options are stored as three separate lists of JSON strings,
 * and ping, boot server, boot file and offer reuse timeout are stored as single values. Every
 * accessor reads and writes through LoadOwner, so an owner must be registered as a dependent
 * element before any property is touched. CreatePropertiesForDependentElement declares the seven
 * property slots these accessors use. The scenario methods look up the measured server with the
 * same Address and hand the work to the DHCP-enabled element.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.VRF;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    
    public class  DHCPServer : NCProtocol, IDHCPServer
    {
        /// <summary>
        /// Of these constants, only the DEFAULT_ values are read in this class, as property
        /// defaults; the MIN_ and MAX_ limits are not referenced here.
        /// </summary>
        public const int DEFAULT_LEASE_TIME = 3600;
        public const int DEFAULT_UTILIZATION_THRESHOLD = 75;
        public const int MAX_POOL_COUNT = 15;
        public const string DEFAULT_BOOT_SERVER = "";
        public const string DEFAULT_BOOT_FILE = "";
        public const string DEFAULT_DHCP_POOL = "";
        public const bool DEFAULT_SERVER_PING_PACKETS = false;
        public const int DEFAULT_OFFER_REUSE_TIMEOUT = 5;
        public const string DEFAULT_DHCP_EXCLUDED_RANGE = "";
        public const string DEFAULT_DHCP_OPTIONS = "";
        public const int MAX_BOOTFILE_LENGTH = 63;
        public const int MAX_OFFER_REUSE_TIMEOUT = 120;
        public const int MIN_OFFER_REUSE_TIMEOUT = 1;
        public const int MIN_LEASETIME = 60;
        public const int MAX_LEASETIME = 78926340;
        public const int MAX_UTILIZATION_THRESHOLD = 100;
        public const int MIN_UTILIZATION_THRESHOLD = 0;
        public const int MIN_NETBIOSNODETYPE = 0;
        public const int MAX_NETBIOSNODETYPE = 255;
        public const int MIN_OPTION_NUMBER = 1;
        public const int MAX_OPTION_NUMBER = 255;

        /// <summary>
        /// Registers loadOwner as a dependent element, which is what lets LoadOwner and every
        /// property accessor find the owner afterwards.
        /// </summary>
        public DHCPServer(INetworkElementContainer nc, string name,ILoadableElementNC loadOwner, ref MethodResult result)
            : base(nc, name, ProtocolTypeName,ref result, true)
        {
            AddProtocolDependentElement(loadOwner as IElementNc,false);    
        }

        /// <summary>
        /// Builds the protocol from a database id and registers no load owner itself.
        /// </summary>
        public DHCPServer(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
        }

        public DHCPServer(INetworkElementContainer nc, string name,Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
        }        
        
        /// <summary>
        /// The type name, "DHCPServer", serves as the protocol type key passed to the base
        /// constructor.
        /// </summary>
        public static string ProtocolTypeName
        {
            get
            {
                return typeof(DHCPServer).Name;
            }
        }

        public ILoadableElementNC LoadOwner
        {
            get
            {
                // Takes only the first involved load owner. If there are several owners, every
                // accessor ignores all but this one.
                return this.GetAllInvolvedLoadOwners()[0];
            }
        }

        public List<DHCPPool> DhcpPools
        {
            get
            {
                List<DHCPPool> dhcpPools = new List<DHCPPool>();
                // One result is shared by all three reads. If any of the reads fails,
                // result.Success is false and the getter returns an empty list, not a partial one.
                MethodResult result = new MethodResult();
                List<string> poolList = GetPropertyValueList<string>(LoadOwner, DhcpPoolsProperty.NAME, ref result);
                List<string> excludedRangesList = GetPropertyValueList<string>(LoadOwner, DHCPExcludedRangesProperty.NAME, ref result);
                List<string> dhcpOptionsList = GetPropertyValueList<string>(LoadOwner, DHCPOptionsProperty.NAME, ref result);
                if (result.Success)
                {
                    foreach (string serializedDhcpPool in poolList)
                    {
                        DHCPPool dhcpPool = JsonConvert.DeserializeObject <DHCPPool>(serializedDhcpPool);
                        // Every range and option is deserialized again for each pool, so the work
                        // grows as pools times entries. Pools that share a start address each
                        // receive the same ranges and options.
                        foreach (string serializedExcludedRange in excludedRangesList)
                        {
                            //found the excluded ranges for the current pool
                            DHCPExcludedRange excludedRange = JsonConvert.DeserializeObject<DHCPExcludedRange>(serializedExcludedRange);
                            if (excludedRange.IPPool == dhcpPool.StartIPAddress)
                            {
                                // AddIfNotInList keeps a pool from collecting the same range twice
                                // when the stored list holds duplicates.
                                dhcpPool.ExcludedRanges.AddIfNotInList(excludedRange);
                            }
                        }
                        foreach (string serializedOptionRange in dhcpOptionsList)
                        {
                            //found the optioned ranges for the current pool
                            DHCPOption option = JsonConvert.DeserializeObject<DHCPOption>(serializedOptionRange);
                            if (option.IPPool == dhcpPool.StartIPAddress)
                            {
                                dhcpPool.Options.AddIfNotInList(option);
                            }
                        }
                        dhcpPools.Add(dhcpPool);
                    }
                }
                return dhcpPools;
            }
            // The setter flattens the pools into three lists. Each pool is serialized whole, and
            // its ranges and options are also serialized into their own lists. Those two lists are
            // deduplicated by their exact JSON text, so equal entries from different pools are
            // stored once.
            set
            {
                MethodResult result = new MethodResult();
                List<String> poolList = new List<string>();
                List<string> excludedRangesfList = new List<string>();
                List<string> dhcpOptionsList = new List<string>();
                foreach (var item in value)
                {
                    poolList.Add(JsonConvert.SerializeObject(item));
                    foreach (var dhcpExcludedRange in item.ExcludedRanges)
                    {
                        excludedRangesfList.AddIfNotInList(JsonConvert.SerializeObject(dhcpExcludedRange));
                    }

                    foreach (var dhcpOption in item.Options)
                    {
                        dhcpOptionsList.AddIfNotInList(JsonConvert.SerializeObject(dhcpOption));
                    }
                }
                
                // The getter pairs ranges and options with pools only by start address. Each
                // stored range and option therefore needs an IPPool equal to the StartIPAddress of
                // a pool in poolList to be read back.
                SetPropertyValueList(LoadOwner, DhcpPoolsProperty.NAME, poolList, ref result);
                SetPropertyValueList(LoadOwner, DHCPExcludedRangesProperty.NAME, excludedRangesfList, ref result);
                SetPropertyValueList(LoadOwner, DHCPOptionsProperty.NAME, dhcpOptionsList, ref result);
            }
        }

        /// <summary>
        /// gets or sets the server ping packet property
        /// </summary>
        public bool ServerPingPackets
        {
            get
            {
                MethodResult result = new MethodResult();
                // The local result is never inspected, so on failure this returns whatever
                // GetPropertyValue yields.
                return GetPropertyValue<bool>(LoadOwner, ServerPingPacketsProperty.NAME, ref result);
            }
            set
            {
                MethodResult result = new MethodResult();
                SetPropertyValue(LoadOwner, ServerPingPacketsProperty.NAME, value, ref result);
            }
        }

        /// <summary>
        /// gets or sets the boot server property
        /// </summary>
        public string BootServer
        {
            get
            {
                MethodResult result = new MethodResult();
                return GetPropertyValue<string>(LoadOwner, BootServerProperty.NAME, ref result);
            }
            set
            {
                MethodResult result = new MethodResult();
                SetPropertyValue(LoadOwner, BootServerProperty.NAME, value, ref result);
            }
        }

        /// <summary>
        /// gets or sets the boot file property
        /// </summary>
        public string BootFile
        {
            get
            {
                MethodResult result = new MethodResult();
                return GetPropertyValue<string>(LoadOwner, BootFileProperty.NAME, ref result);
            }
            set
            {
                MethodResult result = new MethodResult();
                SetPropertyValue(LoadOwner, BootFileProperty.NAME, value, ref result);
            }
        }

        /// <summary>
        /// gets or sets the offer reuse timeout property
        /// </summary>
        public int OfferReuseTimeout
        {
            get
            {
                MethodResult result = new MethodResult();
                return GetPropertyValue<int>(LoadOwner, OfferReuseTimeoutProperty.NAME, ref result);
            }
            set
            {
                MethodResult result = new MethodResult();
                SetPropertyValue(LoadOwner, OfferReuseTimeoutProperty.NAME, value, ref result);
            }
        }

        /// <summary>
        /// Checks if a DHCPServer is equal to another, by comparing specific properties (ID is not relevant)
        /// </summary>
        /// <param name="dhcpServer"></param>
        /// <returns></returns>
        public bool HasSameContent(IDHCPServer dhcpServer)
        {
            // Only the four single-value settings are compared. Two servers with different pools,
            // ranges or options still count as having the same content.
            return (this.BootFile.Equals(dhcpServer.BootFile) &&
                this.BootServer.Equals(dhcpServer.BootServer) &&
                this.OfferReuseTimeout.Equals(dhcpServer.OfferReuseTimeout) &&
                this.ServerPingPackets.Equals(dhcpServer.ServerPingPackets));
        }

        #region NCProtocol

        /// <summary>
        /// Creates the seven property slots only when exactly one element is given and it is
        /// DHCP-enabled. In every other case the list is empty, and the accessors would then find
        /// no slots on such an element.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            List<IProperty> propertyList = new List<IProperty>();
            if (elementList.Count == 1 &&
                elementList[0] is IDHCPServerEnabledElement)
            {
                propertyList.Add(new GenericNCSequentialListProperty<string>(null, new DhcpPoolsProperty()));
                propertyList.Add(new GenericNCProperty<bool>(null, new ServerPingPacketsProperty(), false));
                propertyList.Add(new GenericNCProperty<string>(null, new BootServerProperty(), false));
                propertyList.Add(new GenericNCProperty<string>(null, new BootFileProperty(), false));
                propertyList.Add(new GenericNCProperty<int>(null, new OfferReuseTimeoutProperty(), false));
                propertyList.Add(new GenericNCSequentialListProperty<string>(null, new DHCPExcludedRangesProperty()));
                propertyList.Add(new GenericNCSequentialListProperty<string>(null, new DHCPOptionsProperty()));
            }
            return propertyList;
        }

        /// <summary>
        /// A virtual router may carry at most one DHCP server; other elements have no practical
        /// limit.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            if (element is IVirtualRouter)
            {
                return 1;
            }
            else
            {
                return int.MaxValue;
            }
        }

        /// <summary>
        /// The element becomes a dependent element, which is the same registration the first
        /// constructor performs for the load owner.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            AddProtocolDependentElement(element,false);
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            // Removes the element's dependency on this protocol.
            DeleteProtocolDependentElement(element);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>()
            {
                DhcpPoolsProperty.NAME,
                ServerPingPacketsProperty.NAME,
                BootServerProperty.NAME,
                BootFileProperty.NAME,
                OfferReuseTimeoutProperty.NAME,
                DHCPExcludedRangesProperty.NAME,
                DHCPOptionsProperty.NAME
            };
        }

        /// <summary>
        /// Returns default(T) for every property name and DDMib version: false, 0 or null. This
        /// differs from the property classes' own defaults, for example 5 for OfferReuseTimeout.
        /// </summary>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            return default(T);
        }

        /// <summary>
        /// Auto-removal is always refused, and the result records an error that enabled protocols
        /// must be removed first.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc networkElement, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, networkElement, this));
            return false;
        }

        /// <summary>
        /// For each dependent element, the protocol is disabled on all of its network elements
        /// before the dependent drops it. Licenses are disabled only after every dependent has been
        /// processed.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            foreach (IProtocolDependentElement dependentElement in DependentElements)
            {
                foreach (var element in dependentElement.NetworkElements)
                {
                    element.DisableProtocol(this);
                }

                dependentElement.RemoveProtocol(this);
            }
            DisableLicenses();
        }

        /// <summary>
        /// Loading contributes no steps of its own; the returned scenario is empty.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario();
        }

        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            // Elements that are not DHCP-enabled get this empty scenario for their address.
            Scenario scen = new Scenario(element.Address, true);
            IDHCPServerEnabledElement ddhcpElement = element as IDHCPServerEnabledElement;
            if (ddhcpElement == null)
            {
                return scen;
            }
            DHCPServerCreateHelper helper = new DHCPServerCreateHelper();
            // Measured servers are matched by Address. Pools are taken only when exactly one
            // server matches; with none or several matches, or when the match is not an
            // IDHCPServer, MeasuredDHCPPools stays null.
            List<INCProtocol> dhcpServers = measuredModel.ProtocolList.Where(p => p.Address.Equals(Address)).ToList();
            if (dhcpServers.Count() == 1)
            {
                helper.MeasuredDHCPPools = (dhcpServers.First() as IDHCPServer)?.DhcpPools;
            }
            // The element's own unload steps are combined first, followed by the DDMib protocol
            // unload.
            scen.Combine(ddhcpElement.GenerateUnloadScenario(helper));
            scen.Combine(DDMibFactoryProtocolHelper<DHCPServer>.UnloadProtocol(element, this));
            return scen;
        }

        /// <summary>
        /// A change to properties produces no scenario through this method.
        /// </summary>
        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties,IMeasuredModel measuredModel)
        {
            return new Scenario();
        }

        /// <summary>
        /// Builds the DHCP modify helper from the measured server and the PDEs to load and modify;
        /// pdesToUnload is not passed to the helper. Unlike the unload path, the first measured
        /// match is used even when several servers share the Address.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<BELROBEX.NetworkConfigurator.Protocol.PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            Scenario scen = new Scenario(element.Address, true);
            IDHCPServerEnabledElement dhcpElement = element as IDHCPServerEnabledElement;
            if (dhcpElement == null)
            {
                return scen;
            }
            DHCPServerModifyHelper helper = new DHCPServerModifyHelper();
            helper.Protocol = this;
            IEnumerable<INCProtocol> dhcpServerList = measuredModel.ProtocolList.Where(p => p.Address.Equals(Address)).ToList();
            if (dhcpServerList.Any())
            {
                helper.MeasuredModel = dhcpServerList.First() as IDHCPServer;
            }
            helper.PdesToLoad = pdesToLoad;
            helper.PdesToModify = pdesToModify;
            // DoPreparations runs only after Protocol, MeasuredModel, PdesToLoad and PdesToModify
            // have been set, so it sees all of them.
            helper.DoPreparations();
            // The element's scenario replaces scen, so the empty scenario created above is
            // returned only for elements that are not DHCP-enabled.
            scen = dhcpElement.GenerateScenario(helper);
            return scen;
        }
        #endregion  NCProtocol
        #region properties
        /// <summary>
        /// property DHCP pool list
        /// </summary>
        public class DhcpPoolsProperty : NCPropertyImplementation<string>
        {
            /// <summary>
            /// The class name serves as the key under which this list is stored on the load owner,
            /// and the getter and setter of DhcpPools use it.
            /// </summary>
            public const string NAME = nameof(DhcpPoolsProperty);

            public override string GetDefaultValue()
            {
                // An empty string is the default for the pool list.
                return DEFAULT_DHCP_POOL;
            }
        }

        /// <summary>
        /// property ServerPingPackets
        /// </summary>
        public class ServerPingPacketsProperty : NCPropertyImplementation<bool>
        {
            public const string NAME = nameof(ServerPingPacketsProperty);

            public override bool GetDefaultValue()
            {
                return DEFAULT_SERVER_PING_PACKETS;
            }
        }

        /// <summary>
        /// property boot server
        /// </summary>
        public class BootServerProperty : NCPropertyImplementation<string>
        {
            public const string NAME = nameof(BootServerProperty);

            public override string GetDefaultValue()
            {
                return DEFAULT_BOOT_SERVER;
            }
        }

        /// <summary>
        /// property boot file
        /// </summary>
        public class BootFileProperty : NCPropertyImplementation<string>
        {
            public const string NAME = nameof(BootFileProperty);

            public override string GetDefaultValue()
            {
                return DEFAULT_BOOT_FILE;
            }
        }

        /// <summary>
        /// property offer reuse timeout
        /// </summary>
        public class OfferReuseTimeoutProperty : NCPropertyImplementation<int>
        {
            public const string NAME = nameof(OfferReuseTimeoutProperty);

            public override int GetDefaultValue()
            {
                return DEFAULT_OFFER_REUSE_TIMEOUT;
            }
        }

        /// <summary>
        /// property excluded ranges
        /// </summary>
        public class DHCPExcludedRangesProperty : NCPropertyImplementation<string>
        {
            public const string NAME = nameof(DHCPExcludedRangesProperty);

            public override string GetDefaultValue()
            {
                return DEFAULT_DHCP_EXCLUDED_RANGE;
            }
        }

        /// <summary>
        /// property options
        /// </summary>
        public class DHCPOptionsProperty : NCPropertyImplementation<string>
        {
            public const string NAME = nameof(DHCPOptionsProperty);

            public override string GetDefaultValue()
            {
                return DEFAULT_DHCP_OPTIONS;
            }
        }
        #endregion properties
    }
}
