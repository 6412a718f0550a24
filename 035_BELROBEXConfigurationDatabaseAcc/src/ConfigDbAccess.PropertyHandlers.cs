/*
 * Hands out property handlers and runs explicit database transactions for the configuration
 * database access class. GetPropertyHandler picks one of eighteen private dictionaries by handler
 * kind. It creates a handler for the requested value type on first use, caches it, and returns the
 * same instance on later calls, all under one lock. A transaction context follows a set order:
 * CreateTransactionContext opens a data context with a begun transaction and registers it under an
 * integer id. CommitTransactionContext or RollbackTransactionContext then act on that id, and
 * DestroyTransactionContext releases it and removes it from the registry. The constructors store
 * the connection string that every context created here reads back through GetConnectionString.
 */
using BELROBEX.Common;
using Quavanex.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region Public members

        /// <summary>
        /// Returns the cached handler for the pair (elementId, propType), creating and storing it
        /// first if this pair has not been asked for before. For example, the first call with
        /// typeof(int) and LinkPropertyHandler adds a new LinkIntPropertyHandler to linkPropdict
        /// and returns it; every later call with the same pair returns that same instance. T and
        /// propType are not tied together by the signature, so the caller must pass a T that
        /// matches propType or the final cast fails. The result parameter is only written in the
        /// default branch.
        /// </summary>
        public IPropertyHandler<T> GetPropertyHandler<T>(Type propType, PropertyHandlerType elementId, ref MethodResult result)
        {
            // One lock covers all eighteen dictionaries, so each ContainsKey test and the Add that
            // follows it happen as one step. Without it, two threads could both see a key as
            // missing, and the second Add would throw ArgumentException for the duplicate key.
            lock(propertyHandlerLock)
            {
                // Stays null only when elementId matches no case, which is the only path that
                // returns null instead of a handler or throwing.
                IPropertyHandler<T> propertyHandler = null;
                // Each case follows the same pattern: it tests whether its own dictionary already
                // has propType, adds a new handler of the matching value type if not, then reads
                // and casts the stored entry.
                switch (elementId)
                {
                    // Service handlers support string, int, uint, long, ulong, bool and
                    // List<string>; the only list type here is List<string>.
                    case PropertyHandlerType.ServicePropertyHandler:
                    {
                        // A key is added at most once per dictionary for the lifetime of this
                        // object, so handler instances are reused across calls and threads.
                        if (!servicePropdict.ContainsKey(propType))
                        {
                            // Comparisons use Type equality, so only the exact type matches: a
                            // nullable int, a subclass of List<string> or a List<long> fall
                            // through every branch and nothing is added.
                            if (propType == typeof(string))
                            {
                                servicePropdict.Add(propType, new ServiceStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                servicePropdict.Add(propType, new ServiceIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                servicePropdict.Add(propType, new ServiceUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                servicePropdict.Add(propType, new ServiceLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                servicePropdict.Add(propType, new ServiceULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                servicePropdict.Add(propType, new ServiceBoolPropertyHandler());
                            }
                            else if (propType == typeof(List<string>))
                            {
                                servicePropdict.Add(propType, new ServiceStringListPropertyHandler());
                            }
                        }
                        // If propType matched none of the branches above, the dictionary still
                        // lacks the key and this indexer throws KeyNotFoundException. The cast
                        // throws InvalidCastException unless the stored handler implements
                        // IPropertyHandler<T> for the T the caller chose.
                        propertyHandler = (IPropertyHandler<T>) servicePropdict[propType];
                    }
                    break;

                    // Connection handlers cover only the six scalar types string, int, uint, long,
                    // ulong and bool, so a list type ends at the indexer below with
                    // KeyNotFoundException.
                    case PropertyHandlerType.ConnectionPropertyHandler:
                    {
                        // Uses connectionPropdict, which is separate from the service dictionary,
                        // so asking for a string handler here never returns the service string
                        // handler.
                        if (!connectionPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                connectionPropdict.Add(propType, new ConnectionStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                connectionPropdict.Add(propType, new ConnectionIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                connectionPropdict.Add(propType, new ConnectionUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                connectionPropdict.Add(propType, new ConnectionLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                connectionPropdict.Add(propType, new ConnectionULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                connectionPropdict.Add(propType, new ConnectionBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast as in the service case, against connectionPropdict.
                        propertyHandler = (IPropertyHandler<T>)connectionPropdict[propType];
                    }
                    break;

                    // Protocol handlers add three list types to the six scalars: List<string>,
                    // List<int> and List<bool>, nine types in all.
                    case PropertyHandlerType.ProtocolPropertyHandler:
                    {
                        if (!protocolPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                protocolPropdict.Add(propType, new ProtocolStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                protocolPropdict.Add(propType, new ProtocolIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                protocolPropdict.Add(propType, new ProtocolUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                protocolPropdict.Add(propType, new ProtocolLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                protocolPropdict.Add(propType, new ProtocolULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                protocolPropdict.Add(propType, new ProtocolBoolPropertyHandler());
                            }
                            else if (propType == typeof(List<string>))
                            {
                                // Each list type has its own handler class, so List<string> and
                                // List<int> are cached under different keys.
                                protocolPropdict.Add(propType, new ProtocolStringListPropertyHandler());
                            }
                            else if (propType == typeof(List<int>))
                            {
                                protocolPropdict.Add(propType, new ProtocolIntListPropertyHandler());
                            }
                            else if (propType == typeof(List<bool>))
                            {
                                protocolPropdict.Add(propType, new ProtocolBoolListPropertyHandler());
                            }
                        }
                        // Same lookup and cast as in the other cases; an unsupported type such as
                        // List<long> throws KeyNotFoundException here.
                        propertyHandler = (IPropertyHandler<T>)protocolPropdict[propType];
                    }
                    break;

                    // Protocol type handlers are limited to the six scalar types, unlike the
                    // protocol handlers above, which also take lists.
                    case PropertyHandlerType.ProtocolTypePropertyHandler:
                    {
                        if (!protocolTypePropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                protocolTypePropdict.Add(propType, new ProtocolTypeStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                protocolTypePropdict.Add(propType, new ProtocolTypeIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                protocolTypePropdict.Add(propType, new ProtocolTypeUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                protocolTypePropdict.Add(propType, new ProtocolTypeLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                protocolTypePropdict.Add(propType, new ProtocolTypeULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                protocolTypePropdict.Add(propType, new ProtocolTypeBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against protocolTypePropdict.
                        propertyHandler = (IPropertyHandler<T>)protocolTypePropdict[propType];
                    }
                    break;

                    // Service type handlers also cover only the six scalar types; the List<string>
                    // support of the service case does not carry over.
                    case PropertyHandlerType.ServiceTypePropertyHandler:
                    {
                        if (!serviceTypePropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                serviceTypePropdict.Add(propType, new ServiceTypeStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                serviceTypePropdict.Add(propType, new ServiceTypeIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                serviceTypePropdict.Add(propType, new ServiceTypeUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                serviceTypePropdict.Add(propType, new ServiceTypeLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                serviceTypePropdict.Add(propType, new ServiceTypeULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                serviceTypePropdict.Add(propType, new ServiceTypeBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against serviceTypePropdict.
                        propertyHandler = (IPropertyHandler<T>)serviceTypePropdict[propType];
                    }
                    break;

                    // Protocol property container handlers take the same nine types as the
                    // protocol case, the six scalars plus List<string>, List<int> and List<bool>.
                    case PropertyHandlerType.ProtocolPropertyContainerPropertyHandler:
                    {
                        if (!protocolPropertyContainerPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerBoolPropertyHandler());
                            }
                            else if (propType == typeof(List<string>))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerStringListPropertyHandler());
                            }
                            else if (propType == typeof(List<int>))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerIntListPropertyHandler());
                            }
                            else if (propType == typeof(List<bool>))
                            {
                                protocolPropertyContainerPropdict.Add(propType, new ProtocolPropContainerBoolListPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against protocolPropertyContainerPropdict.
                        propertyHandler = (IPropertyHandler<T>)protocolPropertyContainerPropdict[propType];
                    }
                    break;

                    // Network element handlers take the six scalar types. Here long is tested
                    // before uint, which changes nothing because each test is an exact equality
                    // and at most one can be true.
                    case PropertyHandlerType.NetworkElementPropertyHandler:
                    {
                        if (!networkElementPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                networkElementPropdict.Add(propType, new NetworkElementStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                networkElementPropdict.Add(propType, new NetworkElementIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                networkElementPropdict.Add(propType, new NetworkElementLongPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                networkElementPropdict.Add(propType, new NetworkElementUIntPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                networkElementPropdict.Add(propType, new NetworkElementULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                networkElementPropdict.Add(propType, new NetworkElementBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against networkElementPropdict.
                        propertyHandler = (IPropertyHandler<T>)networkElementPropdict[propType];
                    }
                    break;

                    // Access external LAN handlers take the six scalar types only.
                    case PropertyHandlerType.AccessExtLanPropertyHandler:
                    {
                        if (!accessExtLanPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                accessExtLanPropdict.Add(propType, new AccessExtLanStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                accessExtLanPropdict.Add(propType, new AccessExtLanIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                accessExtLanPropdict.Add(propType, new AccessExtLanUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                accessExtLanPropdict.Add(propType, new AccessExtLanLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                accessExtLanPropdict.Add(propType, new AccessExtLanULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                accessExtLanPropdict.Add(propType, new AccessExtLanBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against accessExtLanPropdict.
                        propertyHandler = (IPropertyHandler<T>)accessExtLanPropdict[propType];
                    }
                    break;

                    // External LAN termination handlers take the six scalar types only.
                    case PropertyHandlerType.ExtLanTerminationPropertyHandler:
                    {
                        if (!extLanTerminationPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                extLanTerminationPropdict.Add(propType, new ExtLanTerminationStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                extLanTerminationPropdict.Add(propType, new ExtLanTerminationIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                extLanTerminationPropdict.Add(propType, new ExtLanTerminationUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                extLanTerminationPropdict.Add(propType, new ExtLanTerminationLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                extLanTerminationPropdict.Add(propType, new ExtLanTerminationULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                extLanTerminationPropdict.Add(propType, new ExtLanTerminationBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against extLanTerminationPropdict.
                        propertyHandler = (IPropertyHandler<T>)extLanTerminationPropdict[propType];
                    }
                    break;

                    // Fills serviceDependantPropertyPropdict with the ServiceDependantProperties
                    // handler classes for the six scalar types.
                    case PropertyHandlerType.ServiceDependantPropertyPropertyHandler:
                    {
                        if (!serviceDependantPropertyPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                serviceDependantPropertyPropdict.Add(propType, new ServiceDependantPropertiesStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                serviceDependantPropertyPropdict.Add(propType, new ServiceDependantPropertiesIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                serviceDependantPropertyPropdict.Add(propType, new ServiceDependantPropertiesUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                serviceDependantPropertyPropdict.Add(propType, new ServiceDependantPropertiesLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                serviceDependantPropertyPropdict.Add(propType, new ServiceDependantPropertiesULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                serviceDependantPropertyPropdict.Add(propType, new ServiceDependantPropertiesBoolPropertyHandler());
                            }
                        }

                        // Same lookup and cast, against serviceDependantPropertyPropdict.
                        propertyHandler = (IPropertyHandler<T>) serviceDependantPropertyPropdict[propType];
                    }
                    break;

                    // LSP handlers take the six scalar types only.
                    case PropertyHandlerType.LspPropertyHandler:
                    {
                        if (!lspPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                lspPropdict.Add(propType, new LspStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                lspPropdict.Add(propType, new LspIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                lspPropdict.Add(propType, new LspUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                lspPropdict.Add(propType, new LspLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                lspPropdict.Add(propType, new LspULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                lspPropdict.Add(propType, new LspBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against lspPropdict.
                        propertyHandler = (IPropertyHandler<T>)lspPropdict[propType];
                    }
                    break;
                    // Group handlers take the six scalar types only.
                    case PropertyHandlerType.GroupPropertyHandler:
                    {
                        if (!groupPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                groupPropdict.Add(propType, new GroupStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                groupPropdict.Add(propType, new GroupIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                groupPropdict.Add(propType, new GroupUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                groupPropdict.Add(propType, new GroupLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                groupPropdict.Add(propType, new GroupULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                groupPropdict.Add(propType, new GroupBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against groupPropdict.
                        propertyHandler = (IPropertyHandler<T>)groupPropdict[propType];
                    }
                    break;

                    // Link handlers take the six scalar types only.
                    case PropertyHandlerType.LinkPropertyHandler:
                    {
                        if (!linkPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                linkPropdict.Add(propType, new LinkStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                linkPropdict.Add(propType, new LinkIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                linkPropdict.Add(propType, new LinkUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                linkPropdict.Add(propType, new LinkLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                linkPropdict.Add(propType, new LinkULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                linkPropdict.Add(propType, new LinkBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against linkPropdict.
                        propertyHandler = (IPropertyHandler<T>)linkPropdict[propType];
                    }
                    break;


                    // Fills ltlinklspPropdict with the LTLinksLsps handler classes for the six
                    // scalar types.
                    case PropertyHandlerType.LTLinkLspPropertyHandler:
                    {
                        if (!ltlinklspPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                ltlinklspPropdict.Add(propType, new LTLinksLspsStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                ltlinklspPropdict.Add(propType, new LTLinksLspsIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                ltlinklspPropdict.Add(propType, new LTLinksLspsUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                ltlinklspPropdict.Add(propType, new LTLinksLspsLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                ltlinklspPropdict.Add(propType, new LTLinksLspsULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                ltlinklspPropdict.Add(propType, new LTLinksLspsBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against ltlinklspPropdict.
                        propertyHandler = (IPropertyHandler<T>)ltlinklspPropdict[propType];
                    }
                    break;

                    // Pseudo-wire handlers take the six scalar types and are stored in
                    // pseudeWirePropdict.
                    case PropertyHandlerType.PseudoWirePropertyHandler:
                    {
                        if (!pseudeWirePropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                pseudeWirePropdict.Add(propType, new PseudoWireStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                pseudeWirePropdict.Add(propType, new PseudoWireIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                pseudeWirePropdict.Add(propType, new PseudoWireUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                pseudeWirePropdict.Add(propType, new PseudoWireLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                pseudeWirePropdict.Add(propType, new PseudoWireULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                pseudeWirePropdict.Add(propType, new PseudoWireBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against pseudeWirePropdict.
                        propertyHandler = (IPropertyHandler<T>)pseudeWirePropdict[propType];
                    }
                    break;

                    // Fills ltnetworkElementServicePropdict with the LTServicesNetworkElements
                    // handlers, the only kind here besides the protocol and protocol property
                    // container kinds that covers all three list types.
                    case PropertyHandlerType.LTNetworkElementServicePropertyHandler:
                    {
                        if (!ltnetworkElementServicePropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsBoolPropertyHandler());
                            }
                            else if (propType == typeof(List<string>))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsStringListPropertyHandler());
                            }
                            else if (propType == typeof(List<int>))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsIntListPropertyHandler());
                            }
                            else if (propType == typeof(List<bool>))
                            {
                                ltnetworkElementServicePropdict.Add(propType, new LTServicesNetworkElementsBoolListPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against ltnetworkElementServicePropdict.
                        propertyHandler = (IPropertyHandler<T>)ltnetworkElementServicePropdict[propType];
                    }
                    break;

                    // Measurement handlers take the six scalar types only.
                    case PropertyHandlerType.MeasurementPropertyHandler:
                    {
                        if (!measurementPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                measurementPropdict.Add(propType, new MeasurementStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                measurementPropdict.Add(propType, new MeasurementIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                measurementPropdict.Add(propType, new MeasurementUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                measurementPropdict.Add(propType, new MeasurementLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                measurementPropdict.Add(propType, new MeasurementULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                measurementPropdict.Add(propType, new MeasurementBoolPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against measurementPropdict.
                        propertyHandler = (IPropertyHandler<T>)measurementPropdict[propType];
                    }
                    break;

                    // Measurement result handlers take the six scalar types plus byte[]. No other
                    // kind in this method accepts a byte array.
                    case PropertyHandlerType.MeasurementResultPropertyHandler:
                    {
                        if (!measurementResultPropdict.ContainsKey(propType))
                        {
                            if (propType == typeof(string))
                            {
                                measurementResultPropdict.Add(propType, new MeasurementResultStringPropertyHandler());
                            }
                            else if (propType == typeof(int))
                            {
                                measurementResultPropdict.Add(propType, new MeasurementResultIntPropertyHandler());
                            }
                            else if (propType == typeof(uint))
                            {
                                measurementResultPropdict.Add(propType, new MeasurementResultUIntPropertyHandler());
                            }
                            else if (propType == typeof(long))
                            {
                                measurementResultPropdict.Add(propType, new MeasurementResultLongPropertyHandler());
                            }
                            else if (propType == typeof(ulong))
                            {
                                measurementResultPropdict.Add(propType, new MeasurementResultULongPropertyHandler());
                            }
                            else if (propType == typeof(bool))
                            {
                                measurementResultPropdict.Add(propType, new MeasurementResultBoolPropertyHandler());
                            }
                            else if (propType == typeof(byte[]))
                            {
                                // Type equality on typeof(byte[]) matches any byte array type
                                // requested, whatever its length, since array length is not part
                                // of the type.
                                measurementResultPropdict.Add(propType, new MeasurementResultBlobPropertyHandler());
                            }
                        }
                        // Same lookup and cast, against measurementResultPropdict.
                        propertyHandler = (IPropertyHandler<T>)measurementResultPropdict[propType];
                    }
                    break;
                // Reached when elementId is not one of the handled enum values, for example a
                // value cast from an integer outside those listed.
                default:
                        // The caller sees the failure through result and gets null back, unlike an
                        // unsupported propType in a valid case, which throws from the dictionary
                        // indexer.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidPropertyHandler));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Invalid PropertyHandler");
                        break;
                }

                // Returned while still holding the lock; the lock is released when the lock block
                // exits, after the return value is computed.
                return propertyHandler;
            }
        }

        #endregion Public members
        #region Private members
        /// <summary>
        /// Guards every handler dictionary below; GetPropertyHandler takes it for its whole body.
        /// </summary>
        private object propertyHandlerLock = new object();
        /// <summary>
        /// Each dictionary maps a value type to the one handler instance created for it. Values are
        /// typed object because the handlers implement different IPropertyHandler&lt;T&gt; and are
        /// cast back in GetPropertyHandler.
        /// </summary>
        private readonly Dictionary<Type, object> servicePropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> connectionPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> protocolPropdict = new Dictionary<Type, object>();
        /// <summary>
        /// There is one dictionary per handler kind, so the same propType can map to different
        /// handler classes in different dictionaries.
        /// </summary>
        private readonly Dictionary<Type, object> protocolPropertyContainerPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> protocolTypePropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> networkElementPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> accessExtLanPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> extLanTerminationPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> serviceDependantPropertyPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> lspPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> linkPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> groupPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> ltlinklspPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> pseudeWirePropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> ltnetworkElementServicePropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> serviceTypePropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> measurementPropdict = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> measurementResultPropdict = new Dictionary<Type, object>();

        /// <summary>
        /// A ReaderWriterLockSlim lets many threads hold it for reading at once but only one for
        /// writing.
        /// </summary>
        private readonly System.Threading.ReaderWriterLockSlim transactionContextsLock = new System.Threading.ReaderWriterLockSlim();
        #endregion Private members

        #region Creators/Destructors:
        /// <summary>
        /// Stores the connection string built by Utils.GetConnString with no arguments.
        /// GetConnectionString reads it back, so every context created later uses it.
        /// </summary>
        public ConfigDbAccess()
        {
            CacheManager.ConnectionString = Utils.GetConnString();
        }

        /// <summary>
        /// Builds the connection string from the given server, database and credentials and stores
        /// it the same way as the parameterless constructor.
        /// </summary>
        public ConfigDbAccess(string server, string database, string user, string password)
        {
            CacheManager.ConnectionString = Utils.GetConnString(server, database, user, password);
        }

        ~ConfigDbAccess()
        {
        }
        #endregion

        #region Private functions:
        /// <summary>
        /// Replaces the current shared context with a fresh one on the same connection string and
        /// leaves its connection open. When context is null it does nothing and does not create
        /// one.
        /// </summary>
        private void RefreshContext()
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "RefreshContext");
            if (context != null)
            {
                // The connection is closed before the context is disposed, then the new context's
                // connection is opened, so callers that use context after this call find an open
                // connection.
                context.Connection.Close();
                context.Dispose();
                // Passes true for the database guid flag, the same default
                // CreateTransactionContext uses.
                context = TxcareDataContext.CreateContext(GetConnectionString(), true);
                context.Connection.Open();
            }
        }

        /// <summary>
        /// Every context created in this class gets its connection string here, so the value set by
        /// the constructor decides which database they reach.
        /// </summary>
        private string GetConnectionString()
        {
            return CacheManager.ConnectionString;
        }

        /// <summary>
        /// Opens a new data context, begins a transaction on its connection and registers it,
        /// returning the id the other transaction methods take. When result already reports failure
        /// on entry, nothing is opened and -1 is returned with no new error added. The expected
        /// order is create, then commit or rollback, then destroy.
        /// </summary>
        public int CreateTransactionContext(ref MethodResult result, bool setDatabaseGuid = true)
        {
            int contextId = -1;
            if (result.Success)
            {
                // Each transaction context gets its own data context and connection, separate from
                // the shared context used by RefreshContext.
                ConfigDatabaseDataContext contextLocal = TxcareDataContext.CreateContext(GetConnectionString(), setDatabaseGuid);

                // The connection must be open before BeginTransaction can be called on it.
                contextLocal.Connection.Open();
                var trans = contextLocal.Connection.BeginTransaction();
                // Assigning the transaction to the context makes the context's later SubmitChanges
                // run inside this transaction instead of on its own.
                contextLocal.Transaction = trans;

                // The registry assigns the id; -1 is the value that signals registration failed.
                contextId = AddToTransactionContexts(contextLocal);

                // An id of -1 is reported as nonExistingTransactionContextId, and -1 is still
                // returned so callers can test the id as well as result.
                if (contextId == -1)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId));
                }
            }

            return contextId;
        }

        /// <summary>
        /// Releases everything belonging to the context: its transaction, its connection and the
        /// context itself, then drops the id from the registry. It does not commit, so the caller
        /// must call CommitTransactionContext first for work to persist.
        /// </summary>
        public void DestroyTransactionContext(int contextId, ref MethodResult result)
        {
            // Times the call for the debug log line at the end, which is written whether or not
            // the id was found.
            Stopwatch stopWatch = Stopwatch.StartNew();

            // The registry is read once into a local, and the lookups below all go through that
            // same dictionary.
            Dictionary<int, ConfigDatabaseDataContext> contexts = GetTransactionsContexts();
            if (contexts.ContainsKey(contextId))
            {
                // Unlike commit and rollback, this does not test Transaction for null, which
                // relies on the context having been set up by CreateTransactionContext, where a
                // transaction is always assigned.
                contexts[contextId].Transaction.Dispose();
                contexts[contextId].Connection.Close();
                contexts[contextId].Dispose();
                // After removal, later commit, rollback or destroy calls with this id take the
                // error branch.
                RemoveFromTransactionContexts(contextId);
            }
            else
            {
                // An unknown or already destroyed id leaves result with
                // nonExistingTransactionContextId, and nothing is released.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "CreateTransaction error {0} ", "DestroyTransactionContext failed because of non existing TransactionContext Id");
            }

            stopWatch.Stop();
            // Logs the id and the elapsed time in milliseconds at debug level.
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DestroyTransactionContext (contextId {0}). Time = {1}", contextId, stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Pushes the context's pending changes to the database and commits its transaction. The
        /// context stays registered with its connection open, so DestroyTransactionContext is still
        /// needed afterwards.
        /// </summary>
        public void CommitTransactionContext(int contextId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();

            Dictionary<int, ConfigDatabaseDataContext> contexts = GetTransactionsContexts();
            if (contexts.ContainsKey(contextId))
            {
                // The change set returned here is not stored or used.
                contexts[contextId].GetChangeSet();
                // SubmitChanges runs inside the transaction assigned in CreateTransactionContext,
                // so its statements are not permanent until the commit below.
                contexts[contextId].SubmitChanges();
                // A context without a transaction has its changes submitted but nothing to commit.
                if (contexts[contextId].Transaction != null)
                {
                    // If SubmitChanges throws, this commit is skipped and the exception leaves the
                    // method before the timing log is written.
                    contexts[contextId].Transaction.Commit();
                }
            }
            else
            {
                // An unknown id leaves result with nonExistingTransactionContextId, and no changes
                // are submitted.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "CommitTransactionContext error {0} ", "CommitTransactionContext failed because of non existing TransactionContext Id");
            }
            stopWatch.Stop();
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "CommitTransactionContext (contextId {0}). Time = {1}", contextId, stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Rolls back the context's transaction if it has one. The context stays registered, so
        /// DestroyTransactionContext is still needed to close its connection and free it.
        /// </summary>
        public void RollbackTransactionContext(int contextId, ref MethodResult result)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();

            Dictionary<int, ConfigDatabaseDataContext> contexts = GetTransactionsContexts();
            if (contexts.ContainsKey(contextId))
            {
                // A context without a transaction is left as it is and no error is reported.
                if (contexts[contextId].Transaction != null)
                {
                    // This undoes statements already sent in the transaction; pending changes held
                    // in the data context object are not cleared by this call.
                    contexts[contextId].Transaction.Rollback();
                }
            }
            else
            {
                // An unknown id leaves result with nonExistingTransactionContextId and logs a
                // warning.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "CreateTransaction error {0} ", "DestroyTransactionContext failed because of non existing TransactionContext Id");
            }

            stopWatch.Stop();
            // Logs the id and the elapsed time in milliseconds at debug level, whether or not the
            // id was found.
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "RollbackTransactionContext (contextId {0}). Time = {1}", contextId, stopWatch.ElapsedMilliseconds);
        }
        #endregion
    }
}
