/*
 * Reads and writes network element rows, their types and their address types for a configuration
 * database, one method per operation. Each public method starts a stopwatch, reaches the data
 * through GetDatabaseContext or through CacheManager, logs elapsed time at debug level on the main
 * success paths, and on any exception adds generalExceptionInMethod to the ref MethodResult and
 * logs the message and inner exception. Failure is signalled by -1 for inserts, null for reads,
 * and only through the result for deletes. Type and address type inserts look up an existing row
 * with the same description first, and InsertNetworkElementType calls
 * InsertNetworkElementAddressType to create a missing address type before linking it. Single type
 * lookups use CacheManager's double cached dictionary, while element lookups filter a cached table
 * loaded with its type and address type.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Returns the integer properties whose Lnk_Belrobex_Lt_Networkelements_Services equals id,
        /// served from the double cached dictionary.
        /// </summary>
        private List<Belrobex_Lt_Networkelements_Services_Integer_Property>
            GetLTNetworkElementServiceIntegerPropertiesObj(
                int contextId,
                int id,
                ref MethodResult result)
        {
            // There is no try/catch here, so an exception thrown by the cache call goes straight
            // to the caller. Failures that the cache records instead are only visible through
            // result.
            return CacheManager.FromDoubleCachedDictionary<Belrobex_Lt_Networkelements_Services_Integer_Property, int>(
                    contextId,
                    null,
                    id,
                    g => g.Lnk_Belrobex_Lt_Networkelements_Services,
                    ref result);
        }

        /// <summary>
        /// Returns the id of the address type row whose description equals the argument's
        /// description, inserting the argument only when no such row exists. It returns -1 when the
        /// context cannot be obtained or when an exception occurs.
        /// </summary>
        public int InsertNetworkElementAddressType(
            int contextId,
            Belrobex_Networkelement_Addresstype networkElementAddressType, 
            ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                "InsertNetworkElementAddressType");
            
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // A null context and a result that is not Success both skip all database work and
                // fall through to the -1 return below.
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    // This description match keeps the method from adding a second row with a
                    // description that is already present. ToList on the next line runs the query
                    // immediately, inside the try block.
                    var query = from i in context.Belrobex_Networkelement_Addresstypes
                                where i.NetworkElement_AddressType_Descr == networkElementAddressType.NetworkElement_AddressType_Descr
                                select i;

                    var list = query.ToList();
                    if (list.Count > 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                            "DB: InsertNetworkElementAddressType: time in method: {0} ms", sw.ElapsedMilliseconds);
                        // If several rows share the description, the first one listed is used.
                        // Example: an existing row with this description and id 3 makes the method
                        // return 3, and the passed object is never inserted, so its own id field
                        // is not set by this call.
                        return list[0].NetworkElement_AddressType_Id;
                    }
                    
                    // The row is queued first and written by SubmitChanges. The id returned
                    // afterwards is whatever the entity holds once the submit has completed.
                    context.Belrobex_Networkelement_Addresstypes.InsertOnSubmit(networkElementAddressType);
                    context.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: InsertNetworkElementAddressType: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return networkElementAddressType.NetworkElement_AddressType_Id;
                }
                // This path returns -1 without logging, so the caller learns why only from result.
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                // A duplicate-key or connection error during SubmitChanges lands here as well.
                // Only the outer message is stored in result, while the log also gets the inner
                // exception text.
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertNetworkElementAddressType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertNetworkElementAddressType : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1; ;
            }
        }

        /// <summary>
        /// Looks up one address type by id in the double cached dictionary, keyed by
        /// NetworkElement_AddressType_Id. It returns null and adds nodeTypeNotFound when the id is
        /// absent.
        /// </summary>
        public Belrobex_Networkelement_Addresstype GetNetworkElementAddressType(
            int contextId,
            int networkElementAddressTypeId,
            ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                "GetNetworkElementAddressType({0})", networkElementAddressTypeId);
            
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var networkElementAddressType = CacheManager.FromDoubleCachedDictionarySingle
                    <Belrobex_Networkelement_Addresstype, int>(
                    contextId,
                    null,
                    networkElementAddressTypeId,
                    (i => i.NetworkElement_AddressType_Id),
                    ref result);
                // A cache failure and a missing entry both reach the not-found branch. On a cache
                // failure, nodeTypeNotFound is added after whatever the cache call itself put into
                // result.
                if (result.Success && networkElementAddressType != null)
                {
                    // The hit path returns at once, without stopping the stopwatch or logging the
                    // time.
                    return networkElementAddressType;
                }
                sw.Stop();

                // This is the same error code that GetNetworkElementType uses, so callers cannot
                // tell from the code alone which lookup failed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeTypeNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementAddressType",
                    "Requested NetworkElement type not found");
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementAddressType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetNetworkElementAddressType : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Removes the address type rows with the given id. The method returns nothing, so success
        /// or failure shows only in result.
        /// </summary>
        public void DeleteNetworkElementAddressType(
            int contextId,
            int networkElementAddressTypeId, 
            ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DeleteNetworkElementAddressType");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    // Filtering on the id can match zero or one row per id. Iterating the query in
                    // the foreach runs it against the context.
                    var query = from NetworkElementAddressType in context.Belrobex_Networkelement_Addresstypes
                                where NetworkElementAddressType.NetworkElement_AddressType_Id == networkElementAddressTypeId
                                select NetworkElementAddressType;

                    foreach (var networkElement_Type in query)
                    {
                        context.Belrobex_Networkelement_Addresstypes.DeleteOnSubmit(
                            networkElement_Type);
                    }
                    // SubmitChanges is called even when nothing matched, so deleting an unknown id
                    // is not treated as an error and adds nothing to result.
                    context.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: DeleteNetworkElementAddressType: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
               
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteNetworkElementAddressType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteNetworkElementAddressType : {0}",
                              ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Returns every address type row through a compiled query. The list may be empty on
        /// success, while null means the context was unavailable or an exception occurred.
        /// </summary>
        public List<Belrobex_Networkelement_Addresstype> GetAllNetworkElementAddressTypes(
            int contextId,
            ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    // ToList runs the compiled query inside the try block, so database errors are
                    // caught here instead of surfacing later when the caller enumerates.
                    var list = compiledGetAllNetworkElementAddressTypes(context).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: GetAllNetworkElementAddressTypes: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return list;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllNetworkElementAddressTypes", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllNetworkElementAddressTypes : {0}",
                               ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Returns the id of the network element type whose description equals the argument's
        /// description, inserting it when absent. When it inserts, it first sets the address type
        /// link from the name of the addressType enum member, creating that address type row if
        /// none carries the name.
        /// </summary>
        public int InsertNetworkElementType(int contextId, Belrobex_Networkelement_Type networkElementType, AddressType addressType, 
            ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "InsertNetworkElementType");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                // Everything after this check, including the nested address type insert, runs only
                // when the context was obtained and result is still Success.
                if (result.Success && context != null)
                {
                    //Is network element type already existing
                    var query = from i in context.Belrobex_Networkelement_Types
                                where i.NetworkElement_Type_Descr == networkElementType.NetworkElement_Type_Descr
                                select i;

                    var list = query.ToList();
                    //Check if exists
                    if (list.Count > 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                            "DB: InsertNetworkElementType: time in method: {0} ms", sw.ElapsedMilliseconds);
                        // When the type already exists, its id is returned at once and the
                        // addressType argument is ignored, so an existing type keeps its current
                        // address type link.
                        return list[0].NetworkElement_Type_Id;
                    }

                    // The -1 start value is overwritten on both branches below.
                    int addressTypeId = -1;
                    //get the specified address type id
                    var queryNeat = from i in context.Belrobex_Networkelement_Addresstypes
                                    where i.NetworkElement_AddressType_Descr == addressType.ToString()
                                    select i;

                    var listNeat = queryNeat.ToList();
                    if (listNeat.Count > 0)
                    {
                        // When several address types share the name, the first listed one supplies
                        // the id.
                        addressTypeId = listNeat[0].NetworkElement_AddressType_Id;
                    }
                    else
                    {
                        // The nested call obtains its own context from contextId and submits the
                        // new address type on its own. It also repeats the description check, so a
                        // row created in the meantime is reused rather than inserted twice.
                        Belrobex_Networkelement_Addresstype type = new Belrobex_Networkelement_Addresstype();
                        type.NetworkElement_AddressType_Descr = addressType.ToString();
                        addressTypeId = InsertNetworkElementAddressType(
                            contextId,
                            type,
                            ref result);
                    }
                    
                    // Whatever id the nested call or the lookup produced is assigned as the link,
                    // before the type is queued for insert.
                    networkElementType.Lnk_Belrobex_Networkelement_AddressTypes = addressTypeId;

                    //If it not exists: Submit it
                    context.Belrobex_Networkelement_Types.InsertOnSubmit(networkElementType);
                    // Only the type row is written by this submit, because the address type was
                    // already submitted by the nested insert.
                    context.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: InsertNetworkElementType: time in method: {0} ms", sw.ElapsedMilliseconds);
                    // As with the address type insert, the returned id is read from the entity
                    // after SubmitChanges has completed.
                    return networkElementType.NetworkElement_Type_Id;
                }
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertNetworkElementType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertNetworkElementType : {0}",
                              ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1; ;
            }
        }
        /// <summary>
        /// Looks up one network element type by id through the double cached dictionary, keyed by
        /// NetworkElement_Type_Id. It returns null and adds nodeTypeNotFound when the type is
        /// missing or the cache call failed.
        /// </summary>
        public Belrobex_Networkelement_Type GetNetworkElementType(
            int contextId,
            int networkElementtypeId,
            ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetNetworkElementType");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var networkElementType = CacheManager.FromDoubleCachedDictionarySingle<Belrobex_Networkelement_Type, int>(
                    contextId,
                    null,
                    networkElementtypeId,
                (i => i.NetworkElement_Type_Id),
                ref result);
                if (result.Success && networkElementType != null)
                {
                    // As in GetNetworkElementAddressType, the hit path returns without logging the
                    // elapsed time.
                    return networkElementType;
                }
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeTypeNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementType",
                    "Requested NetworkElement type not found");
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementType : {0}",
                              ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Removes the type rows whose NetworkElement_Type_Id equals nodeTypeId. As with the
        /// address type delete, an unknown id still submits and adds nothing to result.
        /// </summary>
        public void DeleteNetworkElementType(int contextId, int nodeTypeId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DeleteNetworkElementType");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    var query = from NetworkElementt in context.Belrobex_Networkelement_Types
                                where NetworkElementt.NetworkElement_Type_Id == nodeTypeId
                                select NetworkElementt;

                    foreach (var networkElement_Type in query)
                    {
                        context.Belrobex_Networkelement_Types.DeleteOnSubmit(networkElement_Type);
                    }
                    context.SubmitChanges();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: DeleteNetworkElementType: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteNetworkElementType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteNetworkElementType : {0}",
                              ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Returns all network element types through a compiled query. The result is an empty list
        /// when the table is empty, and null on context failure or exception.
        /// </summary>
        public List<Belrobex_Networkelement_Type> GetAllNetworkElementTypes(
            int contextId,
            ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    var list = compiledGetAllNetworkElementTypes(context).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: GetAllNetworkElementTypes: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return list;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllNetworkElementTypes", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllNetworkElementTypes : {0}",
                               ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Returns all known network element types of the specified address type
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="result"></param>
        /// <param name="addressType"></param>
        /// <returns></returns>
        public List<Belrobex_Networkelement_Type> GetAllNetworkElementTypesOfAddressType(
            int contextId,          
            AddressType addressType,
            ref MethodResult result)
        {
            // Uses the same shape as GetAllNetworkElementTypes. It returns null on failure and a
            // possibly empty list when no type carries the requested address type.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    // The enum value is passed as its member name, which is the same text
                    // InsertNetworkElementType stores as the address type description.
                    var list = compiledGetAllNetworkElementTypesbyAddressType(context, addressType.ToString()).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: GetAllNetworkElementTypesOfAddressType: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return list;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllNetworkElementTypesOfAddressType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllNetworkElementTypesOfAddressType : {0}",
                               ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        
        /// <summary>
        /// Inserts one element through the Sp_InsertNetworkElement stored procedure instead of the
        /// LINQ table, passing the type by description. It copies the new element id and type id
        /// back onto the entity, returns the element id, and returns -1 on context failure or
        /// exception. The finally block clears the cache for the string property table on every
        /// path, including the -1 returns.
        /// </summary>
        public int InsertNetworkElement(int contextId, Belrobex_Networkelement networkElement, string networkTypeDescr, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                "InsertNetworkElement {0} context: {1}",networkElement.NetworkElement_Number,contextId);
            try
            {
                
                var context = GetDatabaseContext(contextId, ref result);
                if (result.Success && context != null)
                {
                    // Both locals receive the ids the procedure hands back through its out
                    // parameters.
                    int? id=0;
                    int? idNEType=0;
                    
                    // The procedure receives the type description rather than a type id and
                    // reports the type id it resolved through idNEType.
                    context.Sp_InsertNetworkElement(
                        networkElement.NetworkElement_XtranId,
                        networkElement.NetworkElement_Number,
                        networkElement.NetworkElement_Name,
                        networkElement.NetworkElement_TimeStamp,
                        networkElement.Lnk_Belrobex_NetworkElements,
                        networkElement.Lnk_Belrobex_NetworkElements_MeasuredOwner,
                        networkTypeDescr,
                        networkElement.Lnk_Belrobex_Components,
                        out id,
                        out idNEType
                    );
                    // Value throws InvalidOperationException if the procedure leaves either id
                    // null. The catch then turns that into -1 and generalExceptionInMethod, after
                    // the procedure has already run.
                    networkElement.Lnk_Belrobex_Networkelement_Types = idNEType.Value;
                    networkElement.NetworkElement_Id = id.Value;

                   
                    // This flag is set only when the procedure call and both id write-backs
                    // finished without an exception.
                    context.StoredProcedureExecuted = true;

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: InsertNetworkElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return id.Value;
                }
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                // The stopwatch is stopped after logging in this catch, which makes no difference
                // because the elapsed time is not logged on this path.
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertNetworkElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertNetworkElement : {0}",
                               ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                sw.Stop();
                return -1; ;
            }
            finally{ CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();}
        }
        /// <summary>
        /// Returns every element whose Lnk_Belrobex_NetworkElements equals networkElementId; an empty
        /// list, not an error, when none match.
        /// </summary>
        public List<Belrobex_Networkelement> GetNetworkElementsByLnkNetworkElement(int contextId, int networkElementId,
            ref MethodResult result)
        {
            // GetDatabaseContext is not used here. The rows come from
            // CacheManager.GetTableFromCache for contextId, filtered in LINQ.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // The LoadWith calls request the element's type, the type's address type and the
                // address type's description along with each element.
                DataLoadOptions loadOpts = new DataLoadOptions();
                loadOpts.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                loadOpts.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                loadOpts.LoadWith<Belrobex_Networkelement_Addresstype>(
                    item => item.NetworkElement_AddressType_Descr);

                // result is not checked between the cache call and the filter, so the query runs
                // on whatever table the cache returns. An exception from an unusable table is
                // caught below and gives null.
                var query = from i in CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, loadOpts, ref result)
                            where i.Lnk_Belrobex_NetworkElements == networkElementId select i;

                // ToList materializes the matches inside the try block so that filtering errors
                // are caught here.
                var resultelements = query.ToList();
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "DB: GetNetworkElementsByLnkNetworkElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                return resultelements;
            }
            catch (Exception ex)
            {

                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementsByLnkNetworkElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetNetworkElementsByLnkNetworkElement : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Returns the network element with the specified id
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="networkElementId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Belrobex_Networkelement GetNetworkElement(
            int contextId,
            int? networkElementId, 
            ref MethodResult result)
        {
            // Returns the element with the given id from the cached table, loaded with its type
            // and address type. It returns null and adds nodeNotFound when networkElementId is
            // null or matches no row.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                DataLoadOptions loadOpts = new DataLoadOptions();
                loadOpts.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                loadOpts.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                loadOpts.LoadWith<Belrobex_Networkelement_Addresstype>(
                    item => item.NetworkElement_AddressType_Descr);

                Dictionary<int, Belrobex_Networkelement> networkElements;
                // With caching enabled, the whole table is turned into a dictionary keyed by
                // NetworkElement_Id and then probed. Without caching, the rows are filtered to the
                // requested id first. Example: id 42 with caching off builds a dictionary holding
                // only row 42, if it exists, and the lookup below finds it.
                if (CacheManager.CacheEnabled)
                {
                    networkElements = CacheManager.FromCacheDictionary(
                       CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, loadOpts, ref result).Select(i => i), t => t.NetworkElement_Id, t => t);
                }
                else
                {
                    
                    // A null networkElementId matches no row in this filter, so the dictionary
                    // comes out empty and the check below reports not found.
                    networkElements = CacheManager.FromCacheDictionary(
                        CacheManager.GetTableFromCache<Belrobex_Networkelement>(contextId, loadOpts, ref result).Where(i => i.NetworkElement_Id == networkElementId), t => t.NetworkElement_Id, t => t);
                }

                Belrobex_Networkelement networkElementObj;
                // Testing HasValue first keeps a null id away from TryGetValue, so a null id falls
                // to the not-found branch whichever dictionary was built.
                if (networkElementId.HasValue && networkElements.TryGetValue(networkElementId.Value, out networkElementObj))
                {
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: GetNetworkElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return networkElementObj;
                }
                // Unlike the list lookup by link, a missing single element counts as an error in
                // result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElement, Requested network Element not found id:{0}",networkElementId);
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {

                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElement : {0}",
                               ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }

        }
        /// <summary>
        /// Returns the first cached element whose name equals networkElementName exactly, loaded
        /// with its type and address type. It returns null and adds nodeNotFound when no element
        /// has that name.
        /// </summary>
        public Belrobex_Networkelement GetNetworkElementByName(int contextId, string networkElementName,
            ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                DataLoadOptions loadOpts = new DataLoadOptions();
                loadOpts.LoadWith<Belrobex_Networkelement>(item => item.Belrobex_Networkelement_Type);
                loadOpts.LoadWith<Belrobex_Networkelement_Type>(item => item.Belrobex_Networkelement_Addresstype);
                loadOpts.LoadWith<Belrobex_Networkelement_Addresstype>(
                    item => item.NetworkElement_AddressType_Descr);

                // As in GetNetworkElementsByLnkNetworkElement, result is not inspected before
                // filtering the table the cache returns.
                var query = from i in CacheManager.GetTableFromCache<Belrobex_Networkelement>(
                    contextId, loadOpts, ref result) where i.NetworkElement_Name == networkElementName select i;

                var resultelements = query.ToList();
                if (resultelements.Count > 0)
                {
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "DB: GetNetworkElementByName: time in method: {0} ms", sw.ElapsedMilliseconds);
                    // When several elements share the name, the first one in the query's sequence
                    // is returned and the rest are ignored.
                    return resultelements[0];
                }
                else
                {
                    // An unknown name is reported as nodeNotFound, the same code GetNetworkElement
                    // uses for an unknown id.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nodeNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementByName",
                        "Requested network Element not found");
                    sw.Stop();
                    return null;
                }
            }
            catch (Exception ex)
            {

                // Any exception from the cache call or the filter ends here, adding
                // generalExceptionInMethod to result and returning null.
                sw.Stop();
                result.AddErrorCode(
                    new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetNetworkElementByName", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetNetworkElementByName : {0}",
                               ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }


    }
}
