using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Get string properties for a specific NetworkElement with a specific id from DB
        /// </summary>
        private List<string> GetNetworkElementStringProperties(int contextId, int id, ref MethodResult result)
        {
            // Groups the cached property rows by their owning network element id and turns each
            // row into "description.rowId". A row with description "Mtu" and row id 7 becomes
            // "Mtu.7". GroupBy yields each key once, so building the dictionary cannot hit a
            // duplicate key.
            Dictionary<int, List<string>> collection = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Networkelement_String_Property>(contextId, ref result).GroupBy(x => x.Lnk_Belrobex_NetworkElements), g => g.Key, g => (g.ToList().Select(x => x.Prop_String_Descr + "." + x.Prop_String_Row_Id)).ToList());
            // An element with no string property rows has no group, so its id is absent here
            // rather than mapped to an empty list.
            if (collection.ContainsKey(id))
            {
                // This is the list held in the dictionary, not a copy, so a caller that changes it
                // changes the dictionary's entry.
                return collection[id];
            }
            else
            {
                // A fresh empty list rather than null, so callers can enumerate the result without
                // a null check.
                return new List<string>();
            }
        }

        /// <summary>
        /// Get bool properties for a specific NetworkElement with a specific id from DB
        /// </summary>
        private List<string> GetNetworkElementBoolProperties(int contextId, int id, ref MethodResult result)
        {
            // Same grouping as the string variant, but over the bool property table. Each entry is
            // "description.rowId" built from the bool columns, so the values themselves are not
            // part of the text.
            Dictionary<int, List<string>> collection = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Networkelement_Bool_Property>( contextId, ref result).GroupBy(x => x.Lnk_Belrobex_NetworkElements), g => g.Key, g => (g.ToList().Select(x => x.Prop_Bool_Descr + "." + x.Prop_Bool_Row_Id)).ToList());
            // Ids without any bool property rows are absent from the dictionary.
            if (collection.ContainsKey(id))
            {
                return collection[id];
            }
            else
            {
                // An unknown id yields an empty list, never null.
                return new List<string>();
            }
        }

        /// <summary>
        /// Get int properties for a specific NetworkElement with a specific id from DB
        /// </summary>
        private List<string> GetNetworkElementIntegerProperties(int contextId, int id, ref MethodResult result)
        {
            // Same grouping over the integer property table. A row with description "Vlan" and row
            // id 3 becomes "Vlan.3".
            Dictionary<int, List<string>> collection = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Networkelement_Integer_Property>( contextId, ref result).GroupBy(x => x.Lnk_Belrobex_NetworkElements), g => g.Key, g => (g.ToList().Select(x => x.Prop_Int_Descr + "." + x.Prop_Int_Row_Id)).ToList());
            // Ids without any integer property rows are absent from the dictionary.
            if (collection.ContainsKey(id))
            {
                return collection[id];
            }
            else
            {
                // An unknown id yields an empty list, never null.
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets the configured database properties for property type, Used to determine the active/deactive properties
        /// </summary>
        public List<INotifyPropertyChanged> GetConfiguredDatabasePropertiesForPropertyType(int contextId, PropertyHandlerType propHandlerType, int id, ref MethodResult result)
        {
            // Started before the try so that both the normal path and the failure path can stop it
            // and report it.
            Stopwatch stopWatch = Stopwatch.StartNew();
            // Kept as a single list of INotifyPropertyChanged so that string, integer and bool
            // rows of different entity types can be returned together.
            List<INotifyPropertyChanged> ltProperties = new List<INotifyPropertyChanged>();
            try
            {
                // Each handler type reads its three property tables for the same id. Every call
                // shares the same result by ref, so error codes from all three calls accumulate in
                // it. A call that records an error without throwing does not stop the later calls.
                switch (propHandlerType)
                {
                    case PropertyHandlerType.ConnectionPropertyHandler:
                        // Most handlers add rows in the order string, integer, then bool. Callers
                        // that depend on position see that order.
                        ltProperties.AddRange(GetConnectionStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetConnectionIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetConnectionBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.LTLinkLspPropertyHandler:
                        // This handler alone adds bool rows before integer rows. Reordering these
                        // calls changes the order of the returned list.
                        ltProperties.AddRange(GetLtLinkLspStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLtLinkLspBoolPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLtLinkLspIntegerPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.LspPropertyHandler:
                        ltProperties.AddRange(GetLspStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLspIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLspBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.NetworkElementPropertyHandler:
                        ltProperties.AddRange(GetNetworkElementStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetNetworkElementIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetNetworkElementBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.ProtocolPropertyContainerPropertyHandler:
                        ltProperties.AddRange(GetProtocolPropertyContainerStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetProtocolPropertyContainerIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetProtocolPropertyContainerBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.ProtocolPropertyHandler:
                        ltProperties.AddRange(GetProtocolStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetProtocolIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetProtocolBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.ProtocolTypePropertyHandler:
                        ltProperties.AddRange(GetProtocolTypeStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetProtocolTypeIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetProtocolTypeBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.ServicePropertyHandler:
                        ltProperties.AddRange(GetServiceStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetServiceIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetServiceBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.LinkPropertyHandler:
                        // The link lookups key their dictionaries by long. The int id widens
                        // implicitly, so every int id is representable.
                        ltProperties.AddRange(GetLinkStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLinkIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLinkBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.PseudoWirePropertyHandler:
                        ltProperties.AddRange(GetPseudoWireStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetPseudoWireIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetPseudoWireBoolPropertiesObj(contextId, id, ref result));
                        break;
                    case PropertyHandlerType.LTNetworkElementServicePropertyHandler:
                        // The same three-table pattern applies to the LT network element service
                        // tables.
                        ltProperties.AddRange(GetLTNetworkElementServiceStringPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLTNetworkElementServiceIntegerPropertiesObj(contextId, id, ref result));
                        ltProperties.AddRange(GetLTNetworkElementServiceBoolPropertiesObj(contextId, id, ref result));
                        break;


                    // An unlisted handler type is recorded as an error and logged. The method
                    // still returns the empty list, not null, so callers must check result as well
                    // as the return value.
                    default:
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidPropertyHandler, propHandlerType));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetConfiguredDatabasePropertiesForPropertyType : Unknown property handler {0}", propHandlerType);
                        break;
                }
                // Stopped before logging so the reported time covers only the lookups.
                stopWatch.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetConfiguredDatabasePropertiesForPropertyType: time in method: {0} ms", stopWatch.ElapsedMilliseconds);
                // An id with no rows in any of its tables gives an empty list on this path.
                return ltProperties;
            }
            catch (Exception e)
            {
                // Any exception from a cache lookup lands here. Rows already added by earlier
                // calls are discarded, because the method returns null instead of the partial
                // list.
                stopWatch.Stop();
                // The method name is passed to the error code so the failing operation can be
                // identified from result alone.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetConfiguredDatabasePropertiesForPropertyType", e.Message));
                // The inner exception is logged in full when present, since the outer message
                // alone often hides the database cause.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetConfiguredDatabasePropertiesForPropertyType : {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                // Null, unlike the empty list of the unknown-handler path, marks a failed read.
                // Callers must tell the two apart.
                return null;
            }
        }

        #region Private methods

        /// <summary>
        /// Get string properties for a specific connection with a specific id from DB
        /// </summary>
        private List<Belrobex_Connection_String_Property> GetConnectionStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
               // The rows are keyed by their connection link column and filtered to this id. The
               // null argument is passed unchanged in every lookup of this file.
               return CacheManager.FromDoubleCachedDictionary<Belrobex_Connection_String_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Connections, ref result);
        }

        /// <summary>
        /// Get bool properties for a specific connection with a specific id from DB
        /// </summary>
        private List<Belrobex_Connection_Bool_Property> GetConnectionBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // Bool rows for the connection are keyed by the same link column as its string rows.
             return CacheManager.FromDoubleCachedDictionary<Belrobex_Connection_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Connections, ref result); 
        }

        /// <summary>
        /// Get int properties for a specific connection with a specific id from DB
        /// </summary>
        private List<Belrobex_Connection_Integer_Property> GetConnectionIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // Integer rows for the connection are keyed by the same link column as its string
             // rows.
             return CacheManager.FromDoubleCachedDictionary<Belrobex_Connection_Integer_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Connections, ref result); 
         }

        /// <summary>
        /// Get string properties for a specific lt link lsp with a specific id from DB
        /// </summary>
        private List<Belrobex_Lt_Links_Lsps_String_Property> GetLtLinkLspStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // The LT link LSP tables are keyed by their Lnk_Belrobex_LT_Links_Lsps column, not by the
             // LSP link column used by the plain LSP tables.
             List<Belrobex_Lt_Links_Lsps_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lt_Links_Lsps_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_LT_Links_Lsps, ref result); 
            return collection;
        }

        /// <summary>
        /// Get bool properties for a specific lt link lsp with a specific id from DB
        /// </summary>
        private List<Belrobex_Lt_Links_Lsps_Bool_Property> GetLtLinkLspBoolPropertiesObj(int contextId,int id, ref MethodResult result)
        {
             // Keyed by the same LT link LSP column as the string rows.
             List<Belrobex_Lt_Links_Lsps_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lt_Links_Lsps_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_LT_Links_Lsps, ref result); 
            return collection;
        }

        /// <summary>
        /// Get int properties for a specific lt link lsp with a specific id from DB
        /// </summary>
        private List<Belrobex_Lt_Links_Lsps_Integer_Property> GetLtLinkLspIntegerPropertiesObj(int contextId,int id, ref MethodResult result)
        {
           // Keyed by the same LT link LSP column as the string rows.
           List<Belrobex_Lt_Links_Lsps_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lt_Links_Lsps_Integer_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_LT_Links_Lsps, ref result); 
            return collection;
        }

        /// <summary>
        /// Get string properties for a specific lsp with a specific id from DB
        /// </summary>
        private List<Belrobex_Lsp_String_Property> GetLspStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
              // The LSP tables are keyed by the Lnk_Belrobex_Lsps column.
              List<Belrobex_Lsp_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lsp_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Lsps, ref result); 
             return collection;
        }

        /// <summary>
        /// Get bool properties for a specific lsp with a specific id from DB
        /// </summary>
        private List<Belrobex_Lsp_Bool_Property> GetLspBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
                       List<Belrobex_Lsp_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lsp_Bool_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Lsps, ref result); 
             return collection;
        }

        /// <summary>
        /// Get int properties for a specific lsp with a specific id from DB
        /// </summary>
        private List<Belrobex_Lsp_Integer_Property> GetLspIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
                         List<Belrobex_Lsp_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lsp_Integer_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Lsps, ref result); 
             return collection;
        }

        /// <summary>
        /// Get string properties for a specific NetworkElement with a specific id from DB
        /// </summary>
        private List<Belrobex_Networkelement_String_Property> GetNetworkElementStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
           // This lookup returns the typed rows themselves, unlike
           // GetNetworkElementStringProperties, which returns only "description.rowId" text.
           List<Belrobex_Networkelement_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Networkelement_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_NetworkElements, ref result); 
             return collection;
        }

        /// <summary>
        /// Get bool properties for a specific NetworkElement with a specific id from DB
        /// </summary>
        private List<Belrobex_Networkelement_Bool_Property> GetNetworkElementBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Networkelement_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Networkelement_Bool_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_NetworkElements, ref result); 
             return collection;
        }

        /// <summary>
        /// Get int properties for a specific NetworkElement with a specific id from DB
        /// </summary>
        private List<Belrobex_Networkelement_Integer_Property> GetNetworkElementIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Networkelement_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Networkelement_Integer_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_NetworkElements, ref result); 
                return collection;
        }

        /// <summary>
        /// Get string properties for a specific protocol property container with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Property_Container_String_Property> GetProtocolPropertyContainerStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
               // The protocol property container tables are keyed by their container link column.
               // Protocol tables and protocol type tables each use their own column.
               List<Belrobex_Protocol_Property_Container_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Property_Container_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Protocol_Property_Containers, ref result); 
                return collection;
        }

        /// <summary>
        /// Get bool properties for a specific protocol property container with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Property_Container_Bool_Property> GetProtocolPropertyContainerBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
            List<Belrobex_Protocol_Property_Container_Bool_Property> collection =  CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Property_Container_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Protocol_Property_Containers, ref result); 
                return collection;
        }

        /// <summary>
        /// Get int properties for a specific protocol property container with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Property_Container_Integer_Property> GetProtocolPropertyContainerIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
           List<Belrobex_Protocol_Property_Container_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Property_Container_Integer_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Protocol_Property_Containers, ref result); 
                return collection;
        }
        
        /// <summary>
        /// Get string properties for a specific protocol with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_String_Property> GetProtocolStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
            // Protocol rows are keyed by Lnk_Belrobex_Protocols, which is distinct from the container
            // and type columns.
            List<Belrobex_Protocol_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_String_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Protocols, ref result); 
            return collection;
        }

        /// <summary>
        /// Get bool properties for a specific protocol with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Bool_Property> GetProtocolBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Protocol_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Protocols, ref result); 
                return collection;
        }

        /// <summary>
        /// Get int properties for a specific protocol with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Integer_Property> GetProtocolIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
            List<Belrobex_Protocol_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Integer_Property, int>(contextId, null, id, g => g.Lnk_Belrobex_Protocols, ref result); 
                return collection;
        }

        /// <summary>
        /// Get string properties for a specific protocol type with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Type_String_Property> GetProtocolTypeStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
            // Protocol type rows are keyed by Lnk_Belrobex_Protocol_Types.
            List<Belrobex_Protocol_Type_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Type_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Protocol_Types, ref result); 
                return collection;
        }

        /// <summary>
        /// Get bool properties for a specific protocol type with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Type_Bool_Property> GetProtocolTypeBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Protocol_Type_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Type_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Protocol_Types, ref result); 
                return collection;
        }

        /// <summary>
        /// Get int properties for a specific protocol type with a specific id from DB
        /// </summary>
        private List<Belrobex_Protocol_Type_Integer_Property> GetProtocolTypeIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Protocol_Type_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Protocol_Type_Integer_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Protocol_Types, ref result); 
           return collection;
        }

        /// <summary>
        /// Get string properties for a specific service with a specific id from DB
        /// </summary>
        private List<Belrobex_Service_String_Property> GetServiceStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Service_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Service_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Services, ref result); 
                return collection;
        }

        /// <summary>
        /// Get bool properties for a specific service with a specific id from DB
        /// </summary>
        private List<Belrobex_Service_Bool_Property> GetServiceBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
              List<Belrobex_Service_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Service_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Services, ref result); 
                return collection;
        }

        /// <summary>
        /// Get int properties for a specific service with a specific id from DB
        /// </summary>
        private List<Belrobex_Service_Integer_Property> GetServiceIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
               List<Belrobex_Service_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Service_Integer_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Services, ref result); 
              return collection;
        }


        /// <summary>
        /// Get string properties for a specific link with a specific id from DB
        /// </summary>
        private List<Belrobex_Link_String_Property> GetLinkStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // The link tables use long as the key type, unlike every other table here. The type
             // argument must match the type of the Lnk_Belrobex_Links column for the key selector to
             // compile.
             List<Belrobex_Link_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Link_String_Property, long>(contextId,null, id, g => g.Lnk_Belrobex_Links, ref result); 
                return collection;
        }

        /// <summary>
        /// Get bool properties for a specific link with a specific id from DB
        /// </summary>
        private List<Belrobex_Link_Bool_Property> GetLinkBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // Uses the long key type, like the other link tables.
             List<Belrobex_Link_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Link_Bool_Property, long>(contextId,null, id, g => g.Lnk_Belrobex_Links, ref result); 
                return collection;
        }

        /// <summary>
        /// Get int properties for a specific link with a specific id from DB
        /// </summary>
        private List<Belrobex_Link_Integer_Property> GetLinkIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // Uses the long key type, like the other link tables.
             List<Belrobex_Link_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Link_Integer_Property, long>(contextId,null, id, g => g.Lnk_Belrobex_Links, ref result); 
               return collection;
        }

        /// <summary>
        /// Get string properties for a specific PseudoWire with a specific id from DB
        /// </summary>
        private List<Belrobex_Pseudowire_String_Property> GetPseudoWireStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             // The pseudowire tables use int keys on Lnk_Belrobex_PseudoWires.
             List<Belrobex_Pseudowire_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Pseudowire_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_PseudoWires, ref result); 
                return collection;
        }

        /// <summary>
        /// Get bool properties for a specific PseudoWire with a specific id from DB
        /// </summary>
        private List<Belrobex_Pseudowire_Bool_Property> GetPseudoWireBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Pseudowire_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Pseudowire_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_PseudoWires, ref result); 
               return collection;
        }

        /// <summary>
        /// Get int properties for a specific PseudoWire with a specific id from DB
        /// </summary>
        private List<Belrobex_Pseudowire_Integer_Property> GetPseudoWireIntegerPropertiesObj(int contextId, int id, ref MethodResult result)
        {
             List<Belrobex_Pseudowire_Integer_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Pseudowire_Integer_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_PseudoWires, ref result); 
               return collection;
        }

        /// <summary>
        /// Get string properties for a specific ltNetworkelementService with a specific id from DB
        /// </summary>
        private List<Belrobex_Lt_Networkelements_Services_String_Property> GetLTNetworkElementServiceStringPropertiesObj(int contextId, int id, ref MethodResult result)
        {
            // The LT network element service tables are keyed by
            // Lnk_Belrobex_Lt_Networkelements_Services.
            List<Belrobex_Lt_Networkelements_Services_String_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lt_Networkelements_Services_String_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Lt_Networkelements_Services, ref result); 
               return collection;
        }
      

        /// <summary>
        /// Get bool properties for a specific ltnetworkelementService with a specific id from DB
        /// </summary>
        private List<Belrobex_Lt_Networkelements_Services_Bool_Property> GetLTNetworkElementServiceBoolPropertiesObj(int contextId, int id, ref MethodResult result)
        {
           // Keyed by the same column as the string rows for this entity.
           List<Belrobex_Lt_Networkelements_Services_Bool_Property> collection = CacheManager.FromDoubleCachedDictionary<Belrobex_Lt_Networkelements_Services_Bool_Property, int>(contextId,null, id, g => g.Lnk_Belrobex_Lt_Networkelements_Services, ref result); 
                return collection;
        }
        #endregion

    }
}
