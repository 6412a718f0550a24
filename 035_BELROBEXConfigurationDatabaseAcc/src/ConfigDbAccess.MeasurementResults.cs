/*
 * Reads, inserts, updates and deletes measurements, measurement results, measurement linked
 * elements, service types and GUI views through a LINQ to SQL data context. Each public method
 * first resolves a data context from contextId with GetDatabaseContext, passing the caller's
 * MethodResult by reference. It does its database work only when that call leaves result.Success
 * true and returns a non-null context. Exceptions raised inside each method's try block are caught
 * rather than rethrown: the cause is appended to the same MethodResult with AddErrorCode, and the
 * method returns a sentinel such as null, -1 or an empty list. Most methods also time themselves
 * with a Stopwatch and log the elapsed milliseconds at Information level after a successful
 * database call.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Looks up one measurement by id. Found returns the entity. No matching rows adds
        /// DBNotFound and returns null. An unusable context adds nonExistingTransactionContextId
        /// and returns null. A caught exception adds generalExceptionInMethod with the exception
        /// message and returns null. The caller therefore has to read result to tell these null
        /// cases apart.
        /// </summary>
        public Belrobex_Measurement GetMeasurement(int contextId, long measurementId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetMeasurement");
            // The stopwatch starts before the context lookup, so the logged milliseconds include
            // resolving the context as well as running the query.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // The test below checks both result.Success and the returned context. Either a
                // failure reported through result or a null context sends the method to the else
                // branch.
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // The lookup delegate is called with the resolved context and the id, and
                    // ToList executes it at once. Count and indexing then work on one materialized
                    // list rather than re-running a deferred query. If several rows match, only
                    // the first one is returned.
                    List<Belrobex_Measurement> measurements = compiledGetMeasurementById(_db, measurementId).ToList();

                    if (measurements.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetMeasurement: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return measurements[0];
                    }
                    else
                    {
                        sw.Stop();
                        // DBNotFound is added without a method name. The caller receives null
                        // together with this code, which separates "no such row" from the context
                        // and exception failures reported with other codes.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurement", "Requested measurement not found");
                        return null;
                    }
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetMeasurement"));
                    sw.Stop();
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetMeasurement", ex.Message));
                // Only ex.Message goes into the error code. The log line also appends the inner
                // exception's ToString text, which includes its stack trace, when one exists, and
                // an empty string otherwise.
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Adds a new measurement result row and returns its Result_Id, or -1 when the context
        /// cannot be used or the insert throws. InsertOnSubmit only queues the entity on the
        /// context; nothing reaches the database until SubmitChanges runs.
        /// </summary>
        public long InsertMeasurementResult(int contextId, Belrobex_Measurement_Result measurementResult, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    _db.Belrobex_Measurement_Results.InsertOnSubmit(measurementResult);
                    _db.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertMeasurement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    // Result_Id is read after SubmitChanges. If the entity mapping has the
                    // database generate this column, the returned value is the key assigned during
                    // the insert rather than whatever the caller put on the object.
                    return measurementResult.Result_Id; 
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "InsertMeasurementResult"));
                    sw.Stop();
                    // -1 is the failure sentinel on this path and in the catch block. Callers have
                    // to check result or the sign of the returned id, because no exception reaches
                    // them.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertMeasurement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertMeasurement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                sw.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Deletes every measurement result whose Result_Id equals measurementResultId. When no row
        /// matches, nothing is queued, SubmitChanges has nothing to write for it, and no error code
        /// is added. An id that does not exist therefore completes silently.
        /// </summary>
        public void DeleteMeasurementResult(int contextId, long measurementResultId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // This query is deferred. It is only composed here, and its SELECT runs when
                    // the foreach below enumerates it.
                    IQueryable<Belrobex_Measurement_Result> results = from measurementResult in _db.Belrobex_Measurement_Results
                                                                  where measurementResult.Result_Id == measurementResultId
                                                                  select measurementResult;
                    // Enumerating the query yields entities tracked by this context.
                    // DeleteOnSubmit needs that, because it only accepts entities attached to the
                    // same context. Each match is marked for deletion without any SQL being sent
                    // yet.
                    foreach (Belrobex_Measurement_Result rs in results)
                        _db.Belrobex_Measurement_Results.DeleteOnSubmit(rs);
                    // One SubmitChanges sends all the deletes queued in the loop. If it throws,
                    // the catch block records generalExceptionInMethod, and the method returns
                    // normally with the error on result.
                    _db.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteMeasurementResult: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "InsertMeasurementResult"));
                    sw.Stop();
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteMeasurementResult", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "DeleteMeasurementResult : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
            }
        }

        /// <summary>
        /// Returns all results belonging to one measurement. A measurement with no results gives an
        /// empty list, not null. Null is returned only when the context cannot be used or an
        /// exception is caught, and each of those cases adds an error code to result.
        /// </summary>
        public List<Belrobex_Measurement_Result> GetAllMeasurementResultsForMeasurement(int contextId, long measurementId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetMeasurementGetAllMeasurementResultsForMeasurement");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // The lookup delegate receives the measurement id and yields result rows.
                    // ToList materializes them before the stopwatch stops, so the logged time
                    // covers executing the query.
                    List<Belrobex_Measurement_Result> results = compiledGetMeasurementResultsForMeasurement(_db, measurementId).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllMeasurementResultsForMeasurement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return results;
                }
                else
                {
                    sw.Stop();
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetAllMeasurementResultsForMeasurement"));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetAllMeasurementResultsForMeasurement", "Requested measurement not found");
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllMeasurementResultsForMeasurement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetAllMeasurementResultsForMeasurement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Get Measurament Result
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="measurementResultId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Belrobex_Measurement_Result GetMeasurementResult(int contextId, long measurementResultId, ref MethodResult result)
        {
            // Follows the same steps as GetMeasurement, keyed by measurementResultId. It returns
            // the first matching result, or null with DBNotFound when none match, or null with
            // nonExistingTransactionContextId when the context lookup fails.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // The lookup is materialized so the empty case can be detected by Count before
                    // indexing; indexing an empty list would throw and land in the catch block
                    // instead.
                    List<Belrobex_Measurement_Result> results = compiledGetMeasurementResultById(_db, measurementResultId).ToList();

                    if (results.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetMeasurementResult: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return results[0];
                    }
                    else
                    {
                        sw.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementResult", "Requested measurement result not found");
                        return null;
                    }
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetAllMeasurementResultsForMeasurement"));
                    sw.Stop();
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetMeasurementResult", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementResult : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Overwrites three columns of a stored measurement result with values from
        /// measurement_Result, locating the row by measurement_Result.Result_Id. The argument is
        /// never attached to the context; only the tracked copy loaded here is changed. Any other
        /// property set on the argument is therefore ignored. This method has no Stopwatch and logs
        /// no timing.
        /// </summary>
        public void UpdateMeasurementResult(int contextId, Belrobex_Measurement_Result measurement_Result, ref MethodResult result)
        {
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // ToList loads the row through the context, so the context tracks the entity.
                    // That tracking is what lets SubmitChanges detect the property assignments
                    // below and write them, with no explicit attach or update call.
                    List<Belrobex_Measurement_Result> results = (from i in _db.Belrobex_Measurement_Results
                                                             where i.Result_Id == measurement_Result.Result_Id
                                                             select i).ToList();

                    if (results.Count != 0)
                    {
                        // If more than one row carried the same Result_Id, only the first returned
                        // would be updated.
                        Belrobex_Measurement_Result toUpdate = results[0];

                        // Only Measurement_Result_Id, Measurement_Result_StartTime and
                        // Measurement_Result_StopTime are copied. To update another column, it
                        // must be assigned here as well.
                        toUpdate.Measurement_Result_Id = measurement_Result.Measurement_Result_Id;
                        toUpdate.Measurement_Result_StartTime = measurement_Result.Measurement_Result_StartTime;
                        toUpdate.Measurement_Result_StopTime = measurement_Result.Measurement_Result_StopTime;

                        // SubmitChanges writes the changes tracked on toUpdate. If it throws, the
                        // catch block adds generalExceptionInMethod with the exception message.
                        _db.SubmitChanges();
                    }
                    else
                    {
                        // A missing row is reported with generalExceptionInMethod and no message,
                        // the same code this method uses for an unusable context. Only the
                        // exception path adds ex.Message, so callers cannot tell not-found from a
                        // context failure by the code alone.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UpdateMeasurementResult"));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "UpdateMeasurementResult");
                    }
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UpdateMeasurementResult"));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "UpdateMeasurementResult");
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UpdateMeasurementResult", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "UpdateMeasurementResult : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
            }
        }

        /// <summary>
        /// Insert Measurement Linked Elements
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="measurementLinkedElement"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public long InsertMeasurementLinkedElement(int contextId, Belrobex_Measurement_Linked_Element measurementLinkedElement, ref MethodResult result)
        {
            // Adds a measurement linked element and returns its Measurement_Link_Id, read after
            // SubmitChanges so that any database-assigned key is reflected. It returns -1 on a
            // failed context lookup or a caught exception.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // The entity is queued on the Belrobex_Measurement_Linked_Elements table and
                    // written by the SubmitChanges that follows. If SubmitChanges throws, the
                    // catch returns -1.
                    _db.Belrobex_Measurement_Linked_Elements.InsertOnSubmit(measurementLinkedElement);
                    _db.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertMeasurementLinkedElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return measurementLinkedElement.Measurement_Link_Id; 
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetAllMeasurementResultsForMeasurement"));
                    sw.Stop();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertMeasurementLinkedElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertMeasurementLinkedElement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return -1;
            }
        }

        /// <summary>
        /// Delete Measurement Linked Element
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="measurementLinkedElementId"></param>
        /// <param name="result"></param>
        public void DeleteMeasurementLinkedElement(int contextId, long measurementLinkedElementId, ref MethodResult result)
        {
            // Deletes the linked elements whose Measurement_Link_Id matches the id, using the same
            // query, DeleteOnSubmit and SubmitChanges sequence as DeleteMeasurementResult. An id
            // with no match completes without adding any error code.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    IQueryable<Belrobex_Measurement_Linked_Element> measurementLinkedElements = from measurement_Linked_Elements in _db.Belrobex_Measurement_Linked_Elements
                                                              where measurement_Linked_Elements.Measurement_Link_Id == measurementLinkedElementId
                                                              select measurement_Linked_Elements;
                    // Each row yielded by the deferred query is tracked by this context, so
                    // DeleteOnSubmit accepts it. The single SubmitChanges below applies all the
                    // queued deletions.
                    foreach (Belrobex_Measurement_Linked_Element rs in measurementLinkedElements)
                        _db.Belrobex_Measurement_Linked_Elements.DeleteOnSubmit(rs);
                    _db.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteMeasurementLinkedElement: time in method: {0} ms", sw.ElapsedMilliseconds);

                }
                else
                {
                    sw.Stop();
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetAllMeasurementResultsForMeasurement"));
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteMeasurementLinkedElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "DeleteMeasurementLinkedElement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
            }
        }

        /// <summary>
        /// Get Measurement Linked Element
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="measurementLinkedElementId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Belrobex_Measurement_Linked_Element GetMeasurementLinkedElement(int contextId, long measurementLinkedElementId, ref MethodResult result)
        {
            // Fetches one linked element by its id. It returns the first matching row, null with
            // DBNotFound when none match, null with nonExistingTransactionContextId when the
            // context cannot be used, or null with generalExceptionInMethod when an exception is
            // caught.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    List<Belrobex_Measurement_Linked_Element> measurementLinkedElements = compiledGetMeasurementLinkedElementById(_db, measurementLinkedElementId).ToList();

                    if (measurementLinkedElements.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetMeasurementLinkedElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return measurementLinkedElements[0];
                    }
                    else
                    {
                        sw.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementLinkedElement", "Requested measurement result not found");
                        return null;
                    }
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetAllMeasurementResultsForMeasurement"));
                    sw.Stop();
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetMeasurementLinkedElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementLinkedElement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Get All Measurement Linked Elements For Measurement
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="measurementLinkedElementId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<Belrobex_Measurement_Linked_Element> GetAllLinkedElementsForMeasurement(int contextId, long measurementLinkedElementId, ref MethodResult result)
        {
            // Returns, as a list, the linked elements that the lookup delegate finds for the given
            // id. An empty list means the query ran and matched nothing. Null means a failed
            // context lookup or a caught exception, with the cause added to result.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // The id is passed straight to the lookup delegate, and ToList executes it
                    // within this try block. A query failure is therefore caught here rather than
                    // surfacing later when the caller enumerates the result.
                    List<Belrobex_Measurement_Linked_Element> measurementLinkedElements = compiledGetMeasurementLinkedElementByLnkMeasurement(_db, measurementLinkedElementId).ToList();

                    // ElapsedMilliseconds is read while the stopwatch is still running, which
                    // Stopwatch permits. The logged value is the time from the start of the method
                    // up to this point.
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetMeasurementLinkedElement: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return measurementLinkedElements;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.nonExistingTransactionContextId, "GetMeasurementLinkedElement"));
                    return null;
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetMeasurementLinkedElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementLinkedElement : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Insert Service Type
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="servType"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public int InsertServiceType(int contextId, Belrobex_Service_Type servType, ref MethodResult result)
        {
            // Adds a service type and returns its Service_Type_Id, which is an int rather than the
            // long ids used by the measurement methods. When the context cannot be used, it
            // returns -1 without adding an error code of its own. Anything on result then comes
            // from GetDatabaseContext.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // Insertion is queued and then written by SubmitChanges. Service_Type_Id is
                    // read only after that write, so it reflects the stored row.
                    _db.Belrobex_Service_Types.InsertOnSubmit(servType);
                    _db.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertServiceType: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return servType.Service_Type_Id;
                }
                else
                {
                    sw.Stop();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertServiceType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertServiceType : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                sw.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Fetches one service type by its int id, returning the first match, or null with
        /// DBNotFound when none exist. On the failed-context path it returns null without adding a
        /// code, leaving result as GetDatabaseContext set it.
        /// </summary>
        public Belrobex_Service_Type GetServiceType(int contextId, int serviceTypeId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetServiceType");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // The lookup delegate is materialized so the empty case is detected by Count
                    // before indexing element zero.
                    List<Belrobex_Service_Type> serivceTypes = compiledGetServiceTypeById(_db, serviceTypeId).ToList();

                    if (serivceTypes.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetServiceType: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return serivceTypes[0];
                    }
                    else
                    {
                        sw.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceType", "Requested Service not found");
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
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetServiceType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceType : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Looks up a service type by passing serviceTypeName to a lookup delegate. The matching
        /// rules are those of that delegate and not of this method. When several rows match, the
        /// first is returned. No rows gives null with DBNotFound; a failed context gives null with
        /// no code added here.
        /// </summary>
        public Belrobex_Service_Type GetServiceTypeByName(int contextId, string serviceTypeName, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetServiceTypeByName");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    List<Belrobex_Service_Type> serivceTypes = compiledGetServiceByServiceDescr(_db, serviceTypeName).ToList();

                    if (serivceTypes.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetServiceTypeByName: time in method: {0} ms", sw.ElapsedMilliseconds);
                        return serivceTypes[0];
                    }
                    else
                    {
                        sw.Stop();
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceTypeByName", "Requested Service not found");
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
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetServiceTypeByName", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceTypeByName : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return null;
            }
        }

        /// <summary>
        /// Deletes a service type by calling Sp_DeleteServiceType on the context with the id,
        /// instead of loading entities and queuing deletions. It adds no error of its own when the
        /// context cannot be used, so only an exception produces an error code from this method.
        /// </summary>
        public void DeleteServiceType(int contextId, int serviceTypeId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "DB: DeleteServiceType");

                    _db.Sp_DeleteServiceType(serviceTypeId);
                    // StoredProcedureExecuted is set on the context only after
                    // Sp_DeleteServiceType returned without throwing. If the call throws, the flag
                    // stays as it was and the catch block records the failure.
                    _db.StoredProcedureExecuted = true;
                    // This method queues no entity changes before SubmitChanges. Anything it
                    // writes comes from changes already pending on this context.
                    _db.SubmitChanges();
                    sw.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteServiceType: time in method: {0} ms", sw.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteServiceType", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "DeleteServiceType : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
            }
        }

        /// <summary>
        /// Returns every row the parameterless lookup delegate yields. Both failure paths return a
        /// new empty list instead of null. A caller therefore cannot tell a failure from an empty
        /// table by the return value alone and must check result.
        /// </summary>
        public List<Belrobex_Service_Type> GetAllServiceTypes(int contextId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                if (result.Success && _db != null)
                {
                    // ToList runs the query inside the try block, so a database error during
                    // enumeration is caught here and turned into generalExceptionInMethod plus an
                    // empty list.
                    List<Belrobex_Service_Type> types = compiledGetServiceTypes(_db).ToList();
                    sw.Stop();
                   
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllServiceTypes: time in method: {0} ms", sw.ElapsedMilliseconds);
                    return types;
                }
                else
                {
                    sw.Stop();
                    return new List<Belrobex_Service_Type>();
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllServiceTypes", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetAllServiceTypes : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return new List<Belrobex_Service_Type>();
            }
        }

        /// <summary>
        /// Inserts a GUI view only when no stored view has the same View_Name, and returns the new
        /// View_Id. It returns -1 for a duplicate name, an unusable context or a caught exception.
        /// The existence query and the insert are separate database round trips, and this method
        /// has no timing.
        /// </summary>
        public int InsertGuiView(int contextId, Belrobex_Gui_View guiView, ref MethodResult result)
        {
            try
            {
                ConfigDatabaseDataContext _db = GetDatabaseContext(contextId, ref result);

                // When the context cannot be used, the else branch returns -1 and adds nothing
                // here. Any error on result comes from GetDatabaseContext.
                if (result.Success && _db != null)
                {
                    // The equality on View_Name is translated into SQL and evaluated by the
                    // database, so case handling in the comparison follows the database's rules
                    // for that column.
                    List<Belrobex_Gui_View> views = (from i in _db.Belrobex_Gui_Views
                                                 where i.View_Name == guiView.View_Name
                                                 select i).ToList();


                    if (views.Count != 0)
                    {
                        // A duplicate adds viewAlreadyExists carrying the view name and returns -1
                        // before anything is queued. The existing row and the database are left
                        // unchanged.
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.viewAlreadyExists, guiView.View_Name));
                        Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertGuiView", "View already exist {0} {1}", guiView.View_Name);
                        return -1;
                    }
                    else
                    {
                        // Reached only when the name query returned no rows. The view is queued
                        // and then written by SubmitChanges, and a failure there is caught below
                        // and returns -1.
                        _db.Belrobex_Gui_Views.InsertOnSubmit(guiView);
                        _db.SubmitChanges();

                        // View_Id is read after SubmitChanges, so it holds the value present on
                        // the entity once the row has been written.
                        return guiView.View_Id;
                    }
                }
                else
                    return -1;
            }
            catch (Exception ex)
            {
                // Exceptions from the name query, the insert or SubmitChanges all end here. They
                // add generalExceptionInMethod with the message, log the inner exception text when
                // present, and return -1.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertGuiView", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "InsertGuiView : {0}", (ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                return -1;
            }
        }
    }
}
