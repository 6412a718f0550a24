/*
 * Rebuilds configurator objects from configuration-database rows: links, connections, services and
 * protocols are each made by a factory or constructor, then cast to ISerializable so they load
 * their own settings from the database. Errors gather in a MethodResult passed by reference, and
 * the link and connection builders skip their load step once that result has failed. Link
 * endpoints are found by turning database network elements into addresses with
 * GetAddressFromDBNetworkElement, which climbs the parent chain recursively. Protocols load in
 * rounds, so one can wait until the protocols it depends on have loaded and their ids have been
 * recorded.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using System;
using System.Collections.Generic;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator
{
    public static class DeserializationHelper
    {
        static DeserializationHelper()
        {
            // TransactionId holds -1 until a caller assigns a value.
            TransactionId = -1;
        }

        public static int TransactionId { get; set; }

        /// <summary>
        /// Resolves each endpoint that is present to an IFrontPort in neContainer, then builds and
        /// loads the link. Any failure, including an error the caller already put in intermedRes,
        /// leaves the result null.
        /// </summary>
        public static ILink DeserializeLink(Belrobex_Link belrobexLink, INetworkConfigurator nc, INetworkElementContainer neContainer, IConfigDbAccess database, ref MethodResult intermedRes)
        {
            ILink link = null;
            IFrontPort fromPort = null;
            // An endpoint without a value stays null, and the link is built with a null port on
            // that side.
            if (belrobexLink.Lnk_Belrobex_NetworkElements_Endpoint1.HasValue)
            {
                // The database element becomes a full address, built from the root down, and that
                // address is looked up in the container; no match adds linkEndpointDoesntExist
                // with the element name.
                fromPort = neContainer.FindNetworkElement<IFrontPort>(DeserializationHelper.GetAddressFromDBNetworkElement(database, belrobexLink.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint1));
                if (fromPort == null)
                    intermedRes.AddErrorCode(new NCMethodResult(NCErrorCode.linkEndpointDoesntExist, belrobexLink.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint1.NetworkElement_Name));
            }

            IFrontPort toPort = null;
            if (belrobexLink.Lnk_Belrobex_NetworkElements_Endpoint2.HasValue)
            {
                toPort = neContainer.FindNetworkElement<IFrontPort>(DeserializationHelper.GetAddressFromDBNetworkElement(database, belrobexLink.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint2));
                if (toPort == null)
                    intermedRes.AddErrorCode(new NCMethodResult(NCErrorCode.linkEndpointDoesntExist, belrobexLink.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint2.NetworkElement_Name));
            }
            
            // Success here covers errors from both endpoint lookups and from anything the caller
            // added earlier.
            if (intermedRes.Success)
            {
                // The factory picks the link class from Link_LinkType. The cast to ISerializable
                // throws InvalidCastException if the link does not implement it.
                link = nc.LinkFactory.ConstructNewLink((int)belrobexLink.Link_Id, fromPort, toPort, belrobexLink.Link_LinkType, ref intermedRes);
                ((ISerializable)link).Deserialize(database, ref intermedRes);
            }

            return link;
        }

        public static IConnection DeserializeConnection(Belrobex_Connection dbExtLan, INetworkElementContainer neContainer, IConfigDbAccess database, ref MethodResult intermedRes)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserialize external lan (id{0})", dbExtLan.Connection_Id);

            // The case-insensitive parse throws ArgumentException for a type name that is not an
            // AddressSubtypes member, which ends the whole call.
            AddressSubtypes conType = (AddressSubtypes)Enum.Parse(typeof(AddressSubtypes), dbExtLan.Connection_Type, true);
            IConnection connection = null;
            // Only TUNNEL rows read a topology, parsed the same way, and go through the
            // XtranConnection factory; every other type becomes an ExternalLan.
            if (conType == AddressSubtypes.TUNNEL)
            {
                NCDefinitions.TopologyTypes topologyType = (NCDefinitions.TopologyTypes)System.Enum.Parse(typeof(NCDefinitions.TopologyTypes), dbExtLan.Connection_Topology, true);
                connection = XtranConnection.CreateConnection(neContainer, dbExtLan.Connection_Id, topologyType, ref intermedRes);
            }
            else
            {
                connection = new ExternalLan(neContainer, dbExtLan.Connection_Id);
            }

            // Creation errors reported in intermedRes skip the load step, and the connection
            // object is still returned.
            if (intermedRes.Success)
            {
                ((ISerializable)connection).Deserialize(database, ref intermedRes);
            }

            return connection;
        }

        public static IService DeserializeService(Belrobex_Service dbVirtualLan, string serviceType, IServiceFactory serviceFactory, INetworkElementContainer neContainer, IConfigDbAccess database, ref MethodResult intermedRes)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserialize Service {0})", dbVirtualLan.Service_Id);

            // serviceType picks the concrete class; the settings are then loaded from the database
            // through ISerializable.
            IService virtualPrivateLan = serviceFactory.ConstructNewService<IService>(serviceType, neContainer, dbVirtualLan.Service_Id, ref intermedRes);
            ((ISerializable)virtualPrivateLan).Deserialize(database, ref intermedRes);            

            return virtualPrivateLan;
        }

        public static INCProtocol DeserializeProtocol(Belrobex_Protocol dbProtocol, INetworkElementContainer neContainer, IConfigDbAccess database, IProtocolFactory protocolFactory,  List<int> deserializedProtocols, out bool deserialized, ref MethodResult intermedRes)
        {
            // The protocol type's description is the key the factory uses to pick a class.
            string protocolType = dbProtocol.Belrobex_Protocol_Type.Protocol_Type_Description;
            NCProtocol protocol = protocolFactory.CreateProtocol<NCProtocol>(protocolType, neContainer, dbProtocol.Protocol_Id);

            // Whatever the caller passed in intermedRes is dropped here, so the result describes
            // only this protocol.
            intermedRes = MethodResult.OK;
            deserialized = false;
            // A null from the factory means the type is not registered; deserialized stays false
            // and the error names the type.
            if (protocol == null)
            {
                intermedRes.AddErrorCode(new NCMethodResult(NCErrorCode.protocolTypeNotRegistered, protocolType));
            }
            else
            {
                intermedRes.Clear();
                // deserializedProtocols holds the ids already loaded. The bool TryDeserialize
                // returns becomes deserialized, and DeserializeProtocols retries the protocol
                // while it is false.
                deserialized = protocol.TryDeserialize(database, ref intermedRes, deserializedProtocols);
            }

            return protocol;
            
        }

        /// <summary>
        /// Loads protocols in dependency order. A first pass loads those whose prerequisites are
        /// already in place, then the rest are retried until each succeeds or a pass loads none. Example: if B needs A
        /// and the rows come as B, A, the first pass loads A, and B loads on the retry.
        /// </summary>
        public static List<INCProtocol> DeserializeProtocols(List<Belrobex_Protocol> dbProtocolList, IConfigDbAccess database, IProtocolFactory protocolFactory, INetworkElementContainer neContainer, ref MethodResult result)
        {

            // Database ids of protocols whose TryDeserialize has returned true; each later attempt
            // receives this list.
            List<int> deserialisedDatabases = new List<int>();
            List<INCProtocol> protocolList = new List<INCProtocol>();
            // Only protocols that loaded with a successful result land here, and each is also
            // added to neContainer.
            List<INCProtocol> deserializedProtocolList = new List<INCProtocol>();
            bool isDeserialized;
            foreach (var dbProtocol in dbProtocolList)
            {
                MethodResult intermedRes = MethodResult.OK;

                INCProtocol protocol = DeserializationHelper.DeserializeProtocol(dbProtocol, neContainer, database, protocolFactory, deserialisedDatabases, out isDeserialized, ref intermedRes);
               
                if (isDeserialized)
                { 
                    // The id is recorded even when intermedRes reports errors, so protocols that
                    // depend on this one can still load.
                    deserialisedDatabases.Add(protocol.DatabaseId);
                    if (intermedRes.Success)
                    {
                        deserializedProtocolList.Add(protocol);
                        // Errors from adding to the container go straight into result.
                        neContainer.AddElement(protocol, ref result);
                    }
                    else
                    {
                        result.AddErrorCodes(intermedRes);
                    }
                }
                else if (protocol != null)
                {
                    // Unknown protocol types come back as null and are not retried; their error
                    // is added to result.
                    protocolList.Add(protocol);
                }
                else
                {
                    // The factory returned null, so intermedRes holds the
                    // protocolTypeNotRegistered error.
                    result.AddErrorCodes(intermedRes);
                }
            }

            // This loop ends when every pending protocol loads, or when a pass loads none; each
            // protocol left pending is then reported in result.
            while (protocolList.Count > 0)
            {
                var failedList = new List<INCProtocol>();
                foreach (NCProtocol protocol in protocolList)
                {
                    MethodResult intermedRes = MethodResult.OK;
                    // Ids added earlier in this same pass are already in the list, so several
                    // layers of dependencies can load in a single pass.
                    if (protocol.TryDeserialize(database, ref intermedRes, deserialisedDatabases))
                    {
                        deserialisedDatabases.Add(protocol.DatabaseId);
                        if (intermedRes.Success)
                        {
                            deserializedProtocolList.Add(protocol);
                            neContainer.AddElement(protocol, ref result);
                        }
                        else
                        {
                            result.AddErrorCodes(intermedRes);
                        }
                    }
                    else
                    {
                        failedList.Add(protocol);
                    }
                }
                // No protocol loaded in this pass, so a retry cannot change anything; each one
                // left is reported with its DatabaseId.
                if (failedList.Count == protocolList.Count)
                {
                    foreach (INCProtocol protocol in failedList)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, protocol.DatabaseId));
                    }
                    break;
                }
                // Only this pass's failures are retried, and the pass sees every id recorded so
                // far.
                protocolList = failedList;
            }

            return deserializedProtocolList;
        }

        /// <summary>
        /// Builds an element's address by first building its parent's address from the database,
        /// recursively, and then adding the element's own name, number and type. Example: in a
        /// chain where node A has no parent, under it B, and under B C, the address for C is Root,
        /// then A, then B, then C.
        /// </summary>
        public static Address GetAddressFromDBNetworkElement(IConfigDbAccess database, Belrobex_Networkelement element)
        {
            // Locking on database serializes these lookups. The recursive calls lock it again on
            // the same thread, which a Monitor lock allows.
            lock (database)
            {
                Address upperLayer = Address.CreateAddress(AddressType.Unknown);

                MethodResult result = MethodResult.OK;

                // The element is read again by its id, and its fresh row supplies the parent link
                // and the type.
                Belrobex_Networkelement upperNetworkElement = database.GetNetworkElement(-1, element.NetworkElement_Id, ref result);

                if (upperNetworkElement.Lnk_Belrobex_NetworkElements != null)
                {
                    Belrobex_Networkelement dependendLayer = database.GetNetworkElement(-1, upperNetworkElement.Lnk_Belrobex_NetworkElements, ref result);
                    // If the parent row is not found, the parent stays the Unknown address.
                    if (dependendLayer != null)
                        upperLayer = DeserializationHelper.GetAddressFromDBNetworkElement(database, dependendLayer);
                }

                // The address type comes from the element type's description, parsed
                // case-insensitively; an unknown name throws ArgumentException.
                AddressType addressType = (AddressType)Enum.Parse(typeof(AddressType), upperNetworkElement.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr, true);
                // A node's row has no parent row (the element manager's root has none): the node stands
                // under the root, where the configurator holds it.
                if (upperNetworkElement.Lnk_Belrobex_NetworkElements == null && addressType == AddressType.NodeAddress)
                {
                    upperLayer = Address.CreateAddress(AddressType.RootAddress);
                }

                Address address = Address.CreateAddress(upperLayer, -1, upperNetworkElement.NetworkElement_Name, upperNetworkElement.NetworkElement_Number, addressType);

                return address;
            }
        }

        public static void DisableCache()
        {
            // Forwards to LSP.DisableCache; nothing else in this class changes.
            LSP.DisableCache();
        }
    }
}
