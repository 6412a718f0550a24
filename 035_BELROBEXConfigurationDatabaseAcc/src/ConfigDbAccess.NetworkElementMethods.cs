/*
 * Reads and changes network element records for one context, reporting problems by adding
 * DBMethodResult entries to the caller's MethodResult. Read methods describe eager loading of each
 * element's type, address type and address-type description with DataLoadOptions, take the cached
 * table from CacheManager and filter it in memory. Write methods get a data context from
 * GetDatabaseContext (GetNetworkElementData instead creates one from the connection string), find
 * rows with compiled queries, assign fields and call SubmitChanges. Every write method clears the
 * cached string-property table in a finally block, so later string-property reads reload it. The
 * connection and service lookups wrap their two cache reads in StartContext and EndContext.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using BELROBEX.Common;
    using Devart.Data.Linq;
    using Quavanex.Linq;

    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region Network Element Methods

        /// <summary>
        /// Finds the element whose XtranId, Name and address-type description all equal the given
        /// Address, and which has neither a parent link nor a timestamp. One match is returned as
        /// is. Several matches return the last one in the cached table's order. No match adds
        /// nodeNotFound and returns null. An exception adds generalExceptionInMethod with its
        /// message and also returns null. The ref result is passed to the cache as well, so errors
        /// can come from the cache read too.
        /// </summary>
        public Belrobex_Networkelement GetNetworkElementByAddress(int contextId, Address networkElementAddress, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // Loads the type, then its address type, then the description, so the filter below
                // can follow that chain for every cached element.
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                dlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                dlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                // The address type is compared as the enum member's name from ToString with
                // ordinary string equality, so the stored description must match that name
                // exactly, including case. Elements given a parent link or a timestamp by the
                // update methods in this class drop out of this lookup.
                List<Belrobex_Networkelement> neResult = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, dlo, ref result).Where(i => i.NetworkElement_XtranId == networkElementAddress.Id
                && i.NetworkElement_Name == networkElementAddress.Name
                && i.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr == networkElementAddress.AddressType.ToString()
                && i.Lnk_Belrobex_NetworkElements == null
                && i.NetworkElement_TimeStamp == null).ToList();
                if (neResult.Count == 1)
                {
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetNetworkElementByAddress: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return (neResult[0]);
                }
                // With three matches, Count - 1 is 2, so the third element in list order is
                // returned and the other two are ignored.
                if (neResult.Count > 1)
                {
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetNetworkElementByAddress: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return (neResult[neResult.Count - 1]);

                }

                // Reached only when the filter matched zero rows.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementByAddress", "Requested network Element not found");
                sw.Stop();
                return null;
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementByAddress", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementByAddress : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Maps each element whose id is in networkElementIds to its address-type description. Ids
        /// with no matching element are skipped silently, and repeated ids still give one entry,
        /// because the filter runs over the table, not over the id list. The dictionary is keyed by
        /// the entity object itself.
        /// </summary>
        public Dictionary<Belrobex_Networkelement, string> GetNetworkElementDataByIds(int contextId, List<int> networkElementIds, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Created before the try so the catch can return it. After a failure the caller gets
            // whatever entries were added before the exception, not null.
            var nwElems = new Dictionary<Belrobex_Networkelement, string>();
            try
            {
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                dlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                dlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                List<Belrobex_Networkelement> neResult = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, dlo, ref result).Where(i => networkElementIds.Contains(i.NetworkElement_Id)).ToList();

                foreach (Belrobex_Networkelement networkElement in neResult)
                {
                    // Relies on the eager-loading chain above, because the description is read
                    // through the type and address type of each element.
                    nwElems.Add(networkElement, networkElement.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr.ToString());
                }
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetNetworkElementDataByIds: time in method: {0} ms", sw.ElapsedMilliseconds);
                return nwElems;
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementDataByIds", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementDataByIds : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return nwElems;
            }
        }

        /// <summary>
        /// Runs the network-element stored procedure directly and hands its out values to the
        /// caller through the ref parameters. It uses its own context built from
        /// GetConnectionString, not GetDatabaseContext. result.Success is checked before this
        /// method adds anything to result, so a caller whose result already holds an error gets no
        /// call, and every ref value keeps what the caller passed in.
        /// </summary>
        public void GetNetworkElementData(int contextId, int networkElementId, ref Int32? parentLink, ref Int32? number, ref string name, ref string timestamp, ref string addressType, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // The second argument to CreateContext is passed as true. The context is built
                // here rather than fetched for the context id, so its connection is closed below
                // once the call ends.
                ConfigDatabaseDataContext conDb = TxcareDataContext.CreateContext(GetConnectionString(), true);
                if (result.Success && conDb != null)
                {
                    // The out arguments write straight into the caller's ref variables, so the
                    // caller sees the values as soon as this line returns.
                    conDb.Sp_GetNetworkElementData(networkElementId, out parentLink, out number, out name, out timestamp, out addressType);
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetNetworkElementData: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
                sw.Stop();
                conDb.Connection.Close();
            }
            catch (Exception e)
            {
                sw.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementData", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementData : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));

            }
        }

        /// <summary>
        /// Deletes through a stored procedure rather than by removing entities from the context.
        /// StoredProcedureExecuted is set before SubmitChanges, so the submit runs with that flag
        /// already on the context.
        /// </summary>
        public void DeleteNetworkElement(int contextId, int networkElementId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // GetDatabaseContext may add errors to result, which makes the Success check below
                // skip the delete.
                ConfigDatabaseDataContext conDb = GetDatabaseContext(contextId, ref result);
                if (result.Success && conDb != null)
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteNetworkElement");
                    conDb.Sp_DeleteNetworkElement(networkElementId);
                    conDb.StoredProcedureExecuted = true;
                    conDb.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteNetworkElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteNetworkElement", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteNetworkElement : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
            finally
            {
                // Runs on success, on failure and when the delete was skipped, so the
                // string-property cache is always dropped after this call.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();
            }
        }

        /// <summary>
        /// Points an element at the type whose description matches, by copying that type's id into
        /// the element's foreign key. The first row of each compiled query is used. A missing
        /// element adds nodeNotFound, and a missing type adds nodeTypeNotFound. There is no catch
        /// here, so a database exception reaches the caller after the finally block has cleared the
        /// cache.
        /// </summary>
        public void UpdateNetworkElementNetworkElementType(int contextId, int networkElementId, string networkElementTypeDescription, ref MethodResult result)
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                ConfigDatabaseDataContext conDb = GetDatabaseContext(contextId, ref result);
                if (result.Success && conDb != null)
                {
                    // The element is looked up first, so an unknown element reports nodeNotFound
                    // without the type lookup being run.
                    var networkElementResult = compiledGetNetworkElementById(conDb, networkElementId).ToList();
                    if (networkElementResult.Count != 0)
                    {
                        var networkElementTypeResult = compiledGetNetworkElementTypeByDescription(conDb, networkElementTypeDescription).ToList();
                        if (networkElementTypeResult.Count != 0)
                        {
                            // Only the foreign key is set. The change reaches the database on
                            // SubmitChanges, because the row came from this tracked context.
                            networkElementResult[0].Lnk_Belrobex_Networkelement_Types = networkElementTypeResult[0].NetworkElement_Type_Id;
                            conDb.SubmitChanges();

                            sw.Stop();
                            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UpdateNetworkElementNetworkElementType: time in method: {0} ms", sw.ElapsedMilliseconds);
                        }
                        else
                        {
                            sw.Stop();
                            result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeTypeNotFound));
                            Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdateNetworkElementNetworkElementType", "Requested network element type not found");
                        }
                    }
                    else
                    {
                        sw.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdateNetworkElementNetworkElementType", "Requested network element not found");
                    }
                }
            }
            finally
            {
                CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();
            }
        }

        /// <summary>
        /// Sets or clears an element's parent link. The value -1 clears the link to null. Any other
        /// value, including other negatives, is treated as an element id. Exceptions are not caught
        /// and propagate after the finally block clears the cache.
        /// </summary>
        public void UpdatenetworkElementNetworkElementLink(int contextId, int networkElementId, int lnk_networkElement, ref MethodResult result)
        {
            try
            {

                Stopwatch sw = Stopwatch.StartNew();
                ConfigDatabaseDataContext conDb = GetDatabaseContext(contextId, ref result);
                if (result.Success && conDb != null)
                {
                    // For example, passing -1 for element 5 sets its link to null, and 5 can then
                    // match GetNetworkElementByAddress again if it has no timestamp.
                    if (lnk_networkElement == -1)
                    {
                        var networkElementResult = compiledGetNetworkElementById(conDb, networkElementId).ToList();
                        if (networkElementResult.Count != 0)
                        {


                            networkElementResult[0].Lnk_Belrobex_NetworkElements = null;
                            conDb.SubmitChanges();

                            sw.Stop();
                            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UpdatenetworkElementNetworkElementLink: time in method: {0} ms", sw.ElapsedMilliseconds);
                        }
                        else
                        {
                            sw.Stop();
                            result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                            Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdatenetworkElementNetworkElementLink", "Requested ids not found");
                        }

                    }
                    else
                    {
                        var networkElementResult = compiledGetNetworkElementById(conDb, networkElementId).ToList();
                        // Both ids must resolve. Linking element 5 to element 7 stores 7 only when
                        // rows 5 and 7 both exist. If either is missing, the method adds
                        // nodeNotFound and changes nothing.
                        var lnknetworkElementResult = compiledGetNetworkElementById(conDb, lnk_networkElement).ToList();

                        if (networkElementResult.Count != 0 && lnknetworkElementResult.Count != 0)
                        {
                            // The stored value is the id read back from the found row, not the raw
                            // argument, although the two are equal when the lookup succeeds.
                            networkElementResult[0].Lnk_Belrobex_NetworkElements = lnknetworkElementResult[0].NetworkElement_Id;
                            conDb.SubmitChanges();

                            sw.Stop();
                            Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UpdatenetworkElementNetworkElementLink: time in method: {0} ms", sw.ElapsedMilliseconds);
                        }
                        else
                        {
                            sw.Stop();
                            result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                            Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdatenetworkElementNetworkElementLink", "Requested ids not found");
                        }
                    }
                }
            }
            finally
            {
                CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();
            }
        }

        /// <summary>
        /// Copies four fields from the given entity onto the tracked row that has the same id:
        /// XtranId, Name, Number and TimeStamp. Its type and link are left alone. Setting a
        /// non-null timestamp hides the element from GetNetworkElementByAddress. A null argument
        /// throws inside the try, so it is reported as generalExceptionInMethod.
        /// </summary>
        public void UpdateNetworkElement(int contextId, Belrobex_Networkelement networkElement, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext conDb = GetDatabaseContext(contextId, ref result);
                if (result.Success && conDb != null)
                {
                    // The passed entity is used only as a source of values. Changes are made on
                    // the row this context tracks, so SubmitChanges can write them.
                    var networkElementResult = compiledGetNetworkElementById(conDb, networkElement.NetworkElement_Id).ToList();
                    if (networkElementResult.Count != 0)
                    {
                        networkElementResult[0].NetworkElement_XtranId = networkElement.NetworkElement_XtranId;
                        networkElementResult[0].NetworkElement_Name = networkElement.NetworkElement_Name;
                        networkElementResult[0].NetworkElement_Number = networkElement.NetworkElement_Number;
                        networkElementResult[0].NetworkElement_TimeStamp = networkElement.NetworkElement_TimeStamp;
                        conDb.SubmitChanges();

                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UpdateNetworkElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    }
                    else
                    {
                        sw.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdateNetworkElement", "Requested network Element not found");
                    }
                }
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UpdateNetworkElement", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdateNetworkElement : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));

            }
            finally
            {
                CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();
            }
        }

        /// <summary>
        /// Returns the whole cached table as a new list, with the type chain eagerly loaded. An
        /// empty table gives an empty list, while an exception gives null, so callers can tell the
        /// two apart.
        /// </summary>
        public List<Belrobex_Networkelement> GetAllNetworkElements(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                dlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                dlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                List<Belrobex_Networkelement> networkelementResult = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, dlo, ref result).ToList();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllNetworkElements: time in method: {0} ms", sw.ElapsedMilliseconds);
                return networkelementResult;
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllNetworkElements", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllNetworkElements : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Filters the cached elements by address type. The enum name from ToString must equal the
        /// stored description exactly. No match returns an empty list, and an exception returns
        /// null.
        /// </summary>
        public List<Belrobex_Networkelement> GetAllNetworkElementsOfAddressType(int contextId, AddressType addressType, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                dlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                dlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                List<Belrobex_Networkelement> neResult = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, dlo, ref result).Where(i => i.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr == addressType.ToString()).ToList();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllNetworkElementsOfAddressType: time in method: {0} ms", sw.ElapsedMilliseconds);
                return neResult;
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllNetworkElementsOfAddressType", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllNetworkElementsOfAddressType : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Returns the string properties whose owning element has the given address type, reached
        /// through property, element, type, address type and description. The cache is read here
        /// without DataLoadOptions.
        /// </summary>
        public List<Belrobex_Networkelement_String_Property> GetAllNetworkElementStringPropertiesOfAddressType(int contextId, AddressType addressType, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                List<Belrobex_Networkelement_String_Property> networkElementSPResult = CacheManager.GetTableFromCache<Belrobex_Networkelement_String_Property>(contextId, ref result).Where(i => i.Belrobex_Networkelement.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr == addressType.ToString()).ToList();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllNetworkElementStringPropertiesOfAddressType: time in method: {0} ms", sw.ElapsedMilliseconds);
                return networkElementSPResult;
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllNetworkElementStringPropertiesOfAddressType", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllNetworkElementStringPropertiesOfAddressType : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Returns the elements linked to a connection through the connection link table. Both
        /// cache reads happen inside a StartContext/EndContext pair, and the finally block ends the
        /// context even when the method returns or throws.
        /// </summary>
        public List<Belrobex_Networkelement> GetNetworkElementsByConnection(int contextId, int connection_id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                CacheManager.StartContext();
                try
                {
                    DataLoadOptions dlo = new DataLoadOptions();
                    dlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_Bool_Properties);
                    dlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_Integer_Properties);
                    dlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Link_String_Properties);
                    dlo.LoadWith<Belrobex_Link>(item => item.Belrobex_Lt_Links_Lsps);
                    dlo.LoadWith<Belrobex_Link>(item => item.Lnk_Belrobex_NetworkElements_Endpoint1);
                    dlo.LoadWith<Belrobex_Link>(item => item.Lnk_Belrobex_NetworkElements_Endpoint2);
                    dlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                    dlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                    dlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);

                    // This is a deferred query of element ids, not yet run. The DataLoadOptions
                    // also name the link entity's properties and endpoints, and they are passed
                    // only with this link-table read.
                    var port_ids = CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Connection>(contextId, dlo, ref result).Where(c => c.Lnk_Belrobex_Connections == connection_id).Select(c => c.Lnk_Belrobex_NetworkElements);

                    // The second read passes no DataLoadOptions. Both queries run only at ToList
                    // below, still inside the cache context, so moving that enumeration past
                    // EndContext would run them after the context ends.
                    var ports = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, ref result).Where(p => port_ids.Contains(p.NetworkElement_Id)); //get all ports related to the connection.
                    {
                        var nwelements = ports.ToList();
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetNetworkElementsByConnection: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return nwelements;
                    }
                }
                finally
                {
                    CacheManager.EndContext();
                }
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementsByConnection", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementsByConnection : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        public List<Belrobex_Networkelement> GetNetworkElementsByAccessExternalLan(int contextId, int accExtLan_id, ref MethodResult result)
        {
            // Dummy Dependency

            return new List<Belrobex_Networkelement>();
        }

        /// <summary>
        /// Returns the elements linked to a service through the service link table, in the same
        /// two-step way as the connection lookup.
        /// </summary>
        public List<Belrobex_Networkelement> GetNetworkElementsByService(int contextId, int serviceId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                CacheManager.StartContext();
                try
                {
                    // While IsMeasuredModelSerializing is true, the method returns an empty list
                    // at once without reading the cache. Because this return is inside the try,
                    // the finally block still calls EndContext.
                    if (IsMeasuredModelSerializing)
                    {
                        return new List<Belrobex_Networkelement>();
                    }
                    DataLoadOptions dlo = new DataLoadOptions();
                    dlo.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                    dlo.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                    dlo.LoadWith<Belrobex_Networkelement_Addresstype>(item => item.NetworkElement_AddressType_Descr);
                    // Deferred, like the connection version. The id list is built while ToList
                    // runs below, inside the cache context.
                    var portIds = CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Service>(contextId, dlo, ref result).Where(c => c.Lnk_Belrobex_Services == serviceId).Select(c => c.Lnk_Belrobex_NetworkElements);
                    var ports = CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, ref result).Where(p => portIds.Contains(p.NetworkElement_Id)); //get all ports related to the serviceId.
                    {
                        var nwelements = ports.ToList();
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetNetworkElementsByService: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return nwelements;
                    }
                }
                finally
                {
                    CacheManager.EndContext();
                }
            }
            catch (Exception e)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementsByService", e.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementsByService : {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        #endregion
    }
}
