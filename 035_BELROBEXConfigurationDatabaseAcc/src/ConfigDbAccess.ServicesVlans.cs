/*
 * Reads and writes service and vlan rows of the configuration database for a given context, as
 * part of ConfigDbAccess. Service lookups go through tables cached by CacheManager. Vlan methods
 * get a data context from GetDatabaseContext, then run the class's compiled queries or submit
 * inserts and deletes. Each method times itself with a Stopwatch and logs the elapsed milliseconds
 * on success. Failures go into the shared ref MethodResult instead of being thrown in most
 * methods, so callers must check result.Success as well as the null or -1 return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data;
using Quavanex.Linq;
using Devart.Data.Linq;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using ICSharpCode.SharpZipLib;
namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region "Services"
        /// <summary>
        ///  Retrieves all the services
        /// </summary>
        /// <returns></returns>
        public List<Belrobex_Service> GetAllServices(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                // The whole service table comes from the cache for this contextId, and result is
                // passed on so the cache can record its own errors. result.Success is not checked
                // afterwards. If the cache returned null, ToList would throw, and the catch below
                // would turn that into an error code.
                List<Belrobex_Service> _Result = CacheManager.GetTableFromCache<Belrobex_Service>(contextId, ref result).ToList() ;
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllServicess: time in method: {0} ms", sw.ElapsedMilliseconds);
                return _Result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllServices", ex.Message));
                // The log text is the exception message followed by the full text of the inner
                // exception, if there is one. The error code itself carries only ex.Message.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllServices : {0}", (ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Returns the link rows between network elements and services whose Lnk_Belrobex_Services
        /// equals serviceId, read from the cached link table. An unknown serviceId gives an empty
        /// list, not an error. On an exception it returns null and adds an error code.
        /// </summary>
        public List<Belrobex_Lt_Networkelements_Service> GetLinkNetworkElementsServicesByService(int contextId, int serviceId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // LoadWith asks for the linked network element to be fetched together with each
                // link row, so that callers can read Belrobex_Networkelement from the returned
                // objects.
                DataLoadOptions options = new DataLoadOptions();
                options.LoadWith<Belrobex_Lt_Networkelements_Service>(item => item.Belrobex_Networkelement);
                // The load options go to the cache call together with the contextId. The service
                // filter is then applied to what the cache returns, not passed as a parameter to
                // the cache.
                List<Belrobex_Lt_Networkelements_Service> _Result = CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Service>(contextId, options, ref result).Where(p => p.Lnk_Belrobex_Services == serviceId).ToList();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetLinkNetworkElementsServicesByService: time in method: {0} ms", sw.ElapsedMilliseconds);
                return _Result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetLinkNetworkElementsServicesByService", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLinkNetworkElementsServicesByService : {0}", (ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                return null;
            }
        }



        #region "Vlan"

        /// <summary>
        /// Inserts a vlan in the database
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="vlan"></param>
        /// <param name="result"></param>
        /// <returns></returns> 
        public int InsertVlan(int contextId, Belrobex_Vlan vlan, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                // If GetDatabaseContext signals failure through result or returns null, nothing is
                // inserted. The method returns -1 without adding an error code of its own.
                if (result.Success && db != null)
                {
                    db.Belrobex_Vlans.InsertOnSubmit(vlan);
                    // InsertOnSubmit only queues the entity, and nothing reaches the database
                    // until SubmitChanges runs. A failing submit lands in the catch and returns
                    // -1.
                    db.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertVlan: time in method: {0} ms", sw.ElapsedMilliseconds);

                   // Vlan_Id is read from the entity after the submit, so it is whatever value the
                   // entity holds once the insert has been written. Because -1 marks failure,
                   // callers treat -1 as "not inserted" rather than as an id.
                   return vlan.Vlan_Id;
                }
                else
                {
                    sw.Stop();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertVlan", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertVlan : {0}", (ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                return -1;
            }
        }

        /// <summary>
        /// Gets a vlan from db
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="vlan_id"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Belrobex_Vlan GetVlan(int contextId, int vlan_id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // The compiled query is materialised so the count can be checked. If several
                    // rows match, only the first is returned.
                    List<Belrobex_Vlan> _belrobex_Cct = compiledVlanById(db, vlan_id).ToList();

                    if (_belrobex_Cct.Count > 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetVlan: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return _belrobex_Cct[0];
                    }
                    else
                    {
                        sw.Stop();
                        // A missing vlan is reported with VlanNotFound rather than
                        // generalExceptionInMethod. Both this case and a failure return null, so
                        // callers tell them apart only through the error codes in result.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.VlanNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetVlan : {0}", "Requested Vlan not found");
                        return null;
                    }
                }
                else
                {
                    sw.Stop();
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetVlan", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetVlan : {0}", (ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                return null;
            }
        }


        /// <summary>
        ///  Deletes a vlan from the database
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="vlan_id"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public void DeleteVlan(int contextId, int vlan_id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                // When no context is available, nothing is deleted and no error is added here, so
                // the method returns silently.
                if (result.Success && db != null)
                {

                    // Every row whose Vlan_Id equals vlan_id is marked for deletion. If none
                    // match, the submit below has nothing to do and the call still logs as
                    // successful.
                    foreach (var vl in  db.Belrobex_Vlans.Where(vl => vl.Vlan_Id == vlan_id))
                    {
                        db.Belrobex_Vlans.DeleteOnSubmit(vl);
                    }


                    // One SubmitChanges sends all the queued deletions after the loop has only
                    // marked them.
                    db.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteVlan: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteVlan", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteVlan : {0}", (ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
            }
        }


        /// <summary>
        /// Gets the vlans of a service
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="serviceId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<Belrobex_Vlan> GetVlansByService(int contextId, int serviceId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // This method has no try/catch, so an exception from GetDatabaseContext or from the
            // compiled query reaches the caller instead of being recorded in result.
            ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
            if (result.Success && db != null)
            {
                List<Belrobex_Vlan> _belrobex_cct = compiledGetVlanByLnkBelrobexService(db, serviceId).ToList();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetVlansByService: time in method: {0} ms", sw.ElapsedMilliseconds);

                return _belrobex_cct;

            }
            else
            {

                sw.Stop();
                // Unlike the vlan methods that use try/catch, this one adds its own error code
                // when the context is missing, with the text "no database context found". It also
                // logs only the method name.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetVlansByService", "no database context found"));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetVlansByService");
                return null;
            }
        }

        /// <summary>
        /// Gets the vlans of a network element
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="networkElement_Id"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<Belrobex_Vlan> GetVlansByNode(int contextId, int networkElement_Id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
            if (result.Success && db != null)
            {
                // Same flow as GetVlansByService, but filtered by network element id through its
                // own compiled query. It likewise lets exceptions propagate and reports a missing
                // context in result.
                List<Belrobex_Vlan> _belrobex_cct = compiledGetVlanByLnkBelrobexNode(db, networkElement_Id).ToList();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetVlansByNode: time in method: {0} ms", sw.ElapsedMilliseconds);

                return _belrobex_cct;

            }
            else
            {

                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetVlansByNode", "no database context found"));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetVlansByNode");
                return null;
            }
        }


        /// <summary>
        /// Gets all vlans in the database
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="result"></param>
        /// <returns></returns>       
        public List<Belrobex_Vlan> GetAllVlans(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext db = GetDatabaseContext(contextId, ref result);
                if (result.Success && db != null)
                {
                    // Vlans are read straight from the database through a compiled query, not from
                    // CacheManager as services are. An empty table gives an empty list, not null.
                    List<Belrobex_Vlan> _belrobex_Cct = compiledGetAllVlans(db).ToList();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllVlans: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return _belrobex_Cct;
                }
                else
                {
                    sw.Stop();
                    // A missing context returns null without an error code added here, unlike
                    // GetVlansByService and GetVlansByNode.
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllVlans", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllVlans : {0}", (ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                return null;
            }
        }
        #endregion
    }
}
