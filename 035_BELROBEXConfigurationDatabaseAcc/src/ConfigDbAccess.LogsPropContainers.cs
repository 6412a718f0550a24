/*
 * Reads and writes log entries, protocol types, protocols, protocol property containers and the
 * link rows that join containers to protocols. Every public method first asks GetDatabaseContext
 * for the context belonging to contextId and touches the database only when result.Success is true
 * and the context is not null; otherwise it returns an empty collection, -1 or null. Exceptions
 * are caught, added to the caller's MethodResult as generalExceptionInMethod and written to the
 * Database tracer, so no method here rethrows. Writes go either through stored procedures, which
 * set StoredProcedureExecuted, or through queued LINQ changes followed by SubmitChanges. GetLogs
 * alone opens its own MySQL connection instead of querying through the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Odbc;
using System.Linq.Expressions;
using BELROBEX.Common;
using System.Diagnostics;
using System.Data;
using Devart.Data.MySql;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Returns every protocol type row from compiledGetProtocolTypes. When no context is
        /// available, or when an exception occurs, it returns an empty list, so callers must check
        /// result to tell a failure from an empty table.
        /// </summary>
        public List<Belrobex_Protocol_Type> GetAllProtocolTypes(int contextId, ref MethodResult result)
        {

            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                // GetDatabaseContext reports failure through result; the null check below also
                // covers a null context while Success is still true.
                ConfigDatabaseDataContext dbContext = GetDatabaseContext(contextId, ref result);

                if (result.Success && dbContext != null)
                {
                    // ToList runs the query here, inside the try, so database errors are caught by
                    // this method rather than surfacing later when the caller enumerates the list.
                    List<Belrobex_Protocol_Type> protocolTypes = compiledGetProtocolTypes(dbContext).ToList<Belrobex_Protocol_Type>();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllProtocolTypes: time in method: {0} ms"
                                ,sw.ElapsedMilliseconds);
                    return protocolTypes;
                }
                sw.Stop();
                return new List<Belrobex_Protocol_Type>();
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAllProtocolTypes", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllProtocolTypes : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return new List<Belrobex_Protocol_Type>();
            }
        }

        
        /// <summary>
        /// Inserts one log entry and its parameters through Sp_InsertLogItemAndParam and returns
        /// the new log id taken from the procedure's out value. It returns -1 when no context is
        /// available or on any exception.
        /// </summary>
        public long InsertLogItem(int contextId, int? userId, string logAddress, long logCode, DateTime dt, bool createdByUser,
                                List<string> logParam, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "InsertLogItem {0} context: {1}", logAddress, contextId);
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    long? logId = 0;

                    // The parameters are packed into one string separated by "|": ["a","b"]
                    // becomes "a|b", and an empty list becomes "". A null logParam throws here,
                    // and the catch turns that into -1.
                    string param = string.Join("|", logParam.ToArray<string>());

                    // Convert.ToSByte turns createdByUser into 1 or 0 for the procedure's flag
                    // argument.
                    context.Sp_InsertLogItemAndParam(dt, logCode, logAddress, param, userId, Convert.ToSByte(createdByUser), out logId);
                    // Every method here that calls a stored procedure sets this flag on the
                    // context right after the call.
                    context.StoredProcedureExecuted = true;
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertLogItem: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);
                    // If the procedure leaves logId null, .Value throws InvalidOperationException;
                    // the catch then records the error and the method returns -1.
                    return logId.Value;
                }
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
               
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertNetworkElement", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertNetworkElement : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                sw.Stop();
                return -1;
            }
        }

        /// <summary>
        /// Returns up to count log entries in Log_Id order, each mapped to its parameter texts. The
        /// context is fetched only to check availability; the rows are read over a separate
        /// MySqlConnection. On an exception the dictionary is returned as filled so far, so a
        /// partial result can come back together with an error in result.
        /// </summary>
        public Dictionary<Belrobex_Logging, List<string>> GetLogs(int contextId, int count, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Dictionary<Belrobex_Logging, List<string >> logs = new Dictionary<Belrobex_Logging, List<string>>();
            try
            {

                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // CommandBehavior.CloseConnection below ties this connection to the reader, so
                    // rows.Close() also closes the connection.
                    MySqlConnection conn = new MySqlConnection(GetConnectionString());
                    conn.Open();

                    // The LEFT OUTER JOIN yields one row per parameter, or a single row with a
                    // NULL LogPar_Text for an entry without parameters. ORDER BY keeps all rows of
                    // one Log_Id next to each other, which the grouping loop relies on.
                    var rows = new MySqlCommand()
                    {
                        Connection = conn,
                        CommandText = "select Log_Id, Log_TimeStamp, Log_LogCode, Log_LogAddress, Log_UserDefined, Lnk_Belrobex_User, LogPar_Text " +
                                        "from Belrobex_Logging LEFT OUTER JOIN Belrobex_Logging_Parameters ON Lnk_Belrobex_Logging = Log_Id " +
                                        "order by log_id"                          
                    }.ExecuteReader(CommandBehavior.CloseConnection);


                    Belrobex_Logging log = new Belrobex_Logging();
                    List<string> logParams = new List<string>();

                    // rowId and prevId mark where one entry's rows end and the next begin. br is
                    // set once count entries exist, but the loop stops only when a new id appears,
                    // so the last entry still collects all its parameter rows.
                    long rowId = 0;
                    long prevId = 0;
                    bool br = false;
                    // Trace with count = 2 and rows (1,a),(1,b),(2,c),(2,d),(3,e). Entry 1 gets
                    // [a,b]. Entry 2 is added with [c], which brings the count to 2 and sets br.
                    // (2,d) is still appended. (3,e) then hits the break, giving {1:[a,b],
                    // 2:[c,d]}.
                    while (rows.Read())
                    {
                        rowId = rows.GetInt64(0);
                        if (rowId != prevId)
                        {
                            // This is reached only on the first row of a new id, so the break
                            // never cuts off parameters of an entry already added.
                            if (br == true) 
                            {
                                break;
                            }

                            log = new Belrobex_Logging();
                            logParams = new List<string>();

                            log.Log_Id = rowId;
                            log.Log_TimeStamp = rows.GetDateTime(1);
                            log.Log_LogCode = rows.GetInt64(2);
                            log.Log_LogAddress = rows.GetString(3);
                            log.Log_UserDefined = rows.GetBoolean(4);
                            // Lnk_Belrobex_User is nullable, so a NULL column becomes null instead
                            // of throwing from GetInt32.
                            log.Lnk_Belrobex_User = rows.IsDBNull(5) ? (int?)null : rows.GetInt32(5);

                            if (!rows.IsDBNull(6))
                            {
                                logParams.Add(rows.GetString(6));
                            }

                            // The dictionary stores the logParams list itself, so the later
                            // logs[log].Add calls extend this same list.
                            logs.Add(log, logParams);

                            // With count zero or negative, this check succeeds after the first
                            // entry, so at least one entry is returned whenever any rows exist.
                            if (logs.Count >= count)
                            {
                                br = true;
                            }

                            prevId = rowId;
                        }
                        else
                        {
                            // A repeated id means another parameter row for the current entry; log
                            // still refers to that entry's key.
                            if (!rows.IsDBNull(6))
                            {
                                logs[log].Add(rows.GetString(6));
                            }                            
                        }

                    }

                    // Closing the reader also closes the connection opened above.
                    rows.Close();

                }
                // When no context is available, the empty dictionary is returned and the elapsed
                // time is still logged.
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetLogs: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                return logs;
             }
            catch (Exception ex)
            {
            
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetLogs", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLogs : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return logs;
            }
            
        }

        /// <summary>
        /// Deletes the log rows whose Log_Id equals logId by queueing each match and submitting
        /// once. When nothing matches, SubmitChanges runs with no pending changes.
        /// </summary>
        public void DeleteLog(int contextId, long logId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    var logs = context.Belrobex_Loggings.Where(le => le.Log_Id == logId);

                    // Enumerating the query runs the SELECT. DeleteOnSubmit only queues the
                    // deletion, and nothing is removed until SubmitChanges.
                    foreach (Belrobex_Logging log in logs)
                    {
                        context.Belrobex_Loggings.DeleteOnSubmit(log);
                    }

                    context.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteLog: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);
                }

            }
            catch (Exception ex)
            {   
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteLog", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteLog : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Passes ids unchanged to Sp_DeleteEventRange; this method does not parse or check the
        /// string, so its format is whatever the procedure accepts.
        /// </summary>
        public void DeleteLogs(int contextId, string ids, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);
                
                if (result.Success && context != null)
                {
                    context.Sp_DeleteEventRange(ids);

                    context.StoredProcedureExecuted = true;

                    // The elapsed time is read from the stopwatch while it is still running.
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteLogs: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);
                }

            }
            catch (Exception ex)
            {   
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteLogs", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteLogs : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }


        /// <summary>
        /// Inserts one protocol property container through Sp_InsertProtocolPropertyContainer,
        /// writes the new id back into ppc.ProtProp_Id and returns it. On -1 (no context, or an
        /// exception) the caller's object is left as it was.
        /// </summary>
        public int InsertProtPropContainer(int contextId, Belrobex_Protocol_Property_Container ppc, ref MethodResult result)
        {

            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    int? protProp_Id = 0;

                    // The shared flag goes in as sbyte 1 or 0, followed by the four link fields of
                    // ppc in the order the procedure expects.
                    context.Sp_InsertProtocolPropertyContainer(Convert.ToSByte(ppc.ProtProp_Shared), ppc.Lnk_Belrobex_Services,
                                                            ppc.Lnk_Belrobex_Connections, ppc.Lnk_Belrobex_NetworkElements, ppc.Lnk_Belrobex_Protocols, out protProp_Id);
                    context.StoredProcedureExecuted = true;

                    ppc.ProtProp_Id = protProp_Id.Value;

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertProtPropContainer: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                    return ppc.ProtProp_Id;
                }

                return -1;
            }
            catch (Exception ex)
            {
               
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertProtocolPropertyContainer", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertProtocolPropertyContainer : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

                return -1;
            }
        }

        /// <summary>
        /// Inserts each container in ppcList and links it to protocol_Id, with one procedure call
        /// per container. ppcList[i] pairs with canChangePropsList[i]. The returned ids follow
        /// ppcList order and are also written back into each container.
        /// </summary>
        public List<int> InsertProtPropContainersAndLinkToProtocol(int contextId, List<Belrobex_Protocol_Property_Container> ppcList, List<bool> canChangePropsList, int protocol_Id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            List<int> resultList = new List<int>();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // This single out variable is reused for every call, and each procedure call
                    // overwrites it.
                    int? protProp_Id = 0;

                    // If canChangePropsList is shorter than ppcList, the index access throws. The
                    // catch then returns resultList holding the ids of the containers inserted
                    // before the failure, since those calls already ran.
                    for (int i = 0; i < ppcList.Count; i++)
                    {
                        context.Sp_InsertProtocolPropertyContainerAndLinkToProtocol(Convert.ToSByte(ppcList[i].ProtProp_Shared), ppcList[i].Lnk_Belrobex_Services,
                                                                ppcList[i].Lnk_Belrobex_Connections, ppcList[i].Lnk_Belrobex_NetworkElements, ppcList[i].Lnk_Belrobex_Protocols, protocol_Id, Convert.ToSByte(canChangePropsList[i]), out protProp_Id);
                        context.StoredProcedureExecuted = true;

                        ppcList[i].ProtProp_Id = protProp_Id.Value;

                        resultList.Add(protProp_Id.Value);
                    }

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertProtPropContainersAndLinkToProtocol: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);
                }

                return resultList;
            }
            catch (Exception ex)
            {

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertProtPropContainersAndLinkToProtocol", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertProtPropContainersAndLinkToProtocol : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return resultList;
            }
        }

        /// <summary>
        /// Returns the first container that compiledGetProtPropContById finds for protPropId. When
        /// none is found, it adds DBNotFound to result and returns null. A null returned because no
        /// context is available adds no error here.
        /// </summary>
        public Belrobex_Protocol_Property_Container GetProtPropContainer(int contextId, int protPropId, ref MethodResult result)
        {
           
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetProtPropContainer");

            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    List<Belrobex_Protocol_Property_Container> ProtPropContList = compiledGetProtPropContById(context, protPropId).ToList();

                    if (ProtPropContList.Count != 0)
                    {
                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetProtPropContainer: time in method: {0} ms"
                                    , sw.ElapsedMilliseconds);
                        return ProtPropContList[0];
                    }
                    sw.Stop();
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtPropContainer", "Requested protocol not found");
                    return null;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetProtPropContainer", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtPropContainer : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Deletes the container rows with ProtProp_Id equal to protPropId, queueing each match and
        /// submitting once, the same way DeleteLog does.
        /// </summary>
        public void DeleteProtPropContainer(int contextId, int protPropId, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {

                    var protProps = context.Belrobex_Protocol_Property_Containers.Where(prot => prot.ProtProp_Id == protPropId);

                    foreach (Belrobex_Protocol_Property_Container ppc in protProps)
                    {
                        context.Belrobex_Protocol_Property_Containers.DeleteOnSubmit(ppc);
                    }

                    context.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: DeleteProtPropContainer: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {  
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "DeleteProtPropContainer", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteProtPropContainer : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Returns the id of the link row between a container and a protocol, inserting the link
        /// only if none exists. When a link already exists, its Belrobex_LT2_Id is returned
        /// unchanged and canChangeProps is not applied. Calling twice with the same pair therefore
        /// returns the same id.
        /// </summary>
        public int JoinProtocolAndProtocolPropertyContainer(int contextId, int protProp_Id, int protocol_Id, bool canChangeProps, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // Looks up existing links for this exact pair; only the first match is used
                    // when several exist.
                    List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> LinkList = compiledGetAllPropertyPropContainersForProtocolPropContainerAndProtocol(context, protProp_Id, protocol_Id).ToList();

                    if (LinkList.Count == 0)
                    {
                        int? result_Id = 0;
                        // canChangeProps is passed as sbyte 1 or 0 together with the pair, and the
                        // procedure hands back the new link id.
                        context.Sp_InsertBelrobexLTProtocolPropContainersProtocol(Convert.ToSByte(canChangeProps), protProp_Id, protocol_Id, out result_Id);
                        context.StoredProcedureExecuted = true;

                        sw.Stop();
                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: JoinProtocolAndProtocolPropertyContainer: time in method: {0} ms"
                                    , sw.ElapsedMilliseconds);

                        return result_Id.Value;
                    }
                    else
                    {
                        // This branch returns without stopping the stopwatch or logging the time.
                        return LinkList[0].Belrobex_LT2_Id;
                    }
                }
             
                sw.Stop();
                return -1;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "JoinProtocolAndProtocolPropertyContainer", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "JoinProtocolAndProtocolPropertyContainer : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Removes every link row matching both protProp_Id and protocol_Id; if the pair appears
        /// more than once, all such rows go in one SubmitChanges. The container and the protocol
        /// rows themselves are not touched here.
        /// </summary>
        public void UnJoinProtocolAndProtocolPropertyContainer(int contextId, int protProp_Id, int protocol_Id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {

                    var protPropCounters = context.Belrobex_Lt_Protocol_Prop_Containers_Protocols.Where(lt => lt.Lnk_Belrobex_Protocol_Property_Containers == protProp_Id && lt.Lnk_Belrobex_Protocols == protocol_Id);

                    foreach (Belrobex_Lt_Protocol_Prop_Containers_Protocol link in protPropCounters)
                    {
                        context.Belrobex_Lt_Protocol_Prop_Containers_Protocols.DeleteOnSubmit(link);
                    }

                    context.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: UnJoinProtocolAndProtocolPropertyContainer: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {   
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UnJoinProtocolAndProtocolPropertyContainer", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UnJoinProtocolAndProtocolPropertyContainer : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Returns the link rows for one container. It returns null when no context is available or
        /// on an exception, and an empty list when the container simply has no links.
        /// </summary>
        public List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> GetJoinedProtocolsForProtocolPropertyContainer(int contextId, int protProp_Id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> JList = compiledGetAllPropertyPropContainersForProtocolPropContainer(context, protProp_Id).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetJoinedProtocolsForProtocolPropertyContainer: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                    return JList;
                }

                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetJoinedProtocolsForProtocolPropertyContainer", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetJoinedProtocolsForProtocolPropertyContainer : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Returns the containers linked to protocol_Id through
        /// compiledGetAllProtocolPropertyContainersForProtocol. As in the method above, null means
        /// failure or no context, while an empty list means no linked containers.
        /// </summary>
        public List<Belrobex_Protocol_Property_Container> GetProtocolPropertiesForProtocol(int contextId, int protocol_Id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    List<Belrobex_Protocol_Property_Container> PropsList = compiledGetAllProtocolPropertyContainersForProtocol(context, protocol_Id).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetProtocolPropertiesForProtocol: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                    return PropsList;
                }

                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetProtocolPropertiesForProtocol", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocolPropertiesForProtocol : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Returns the link rows that point at protocol_Id. A null return means no context or an
        /// exception; an empty list means no links.
        /// </summary>
        public List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> GetJoinedProtocolProperetyContainersForProtocol(int contextId, int protocol_Id, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    List<Belrobex_Lt_Protocol_Prop_Containers_Protocol> JList = compiledGetAllPropertyPropContainersForProtocol(context, protocol_Id).ToList();
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetJoinedProtocolProperetyContainersForProtocol: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                    return JList;
                }

                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetJoinedProtocolProperetyContainersForProtocol", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetJoinedProtocolProperetyContainersForProtocol : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
   
        /// <summary>
        /// Inserts prot through the context rather than a stored procedure and returns
        /// prot.Protocol_Id. It returns -1 when no context is available or on an exception.
        /// </summary>
        public int InsertProtocol(int contextId, Belrobex_Protocol prot, ref MethodResult result)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {

                    context.Belrobex_Protocols.InsertOnSubmit(prot);
                    context.SubmitChanges();

                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: InsertProtocol: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                    // The id is read after SubmitChanges, which is when LINQ to SQL writes any
                    // database-generated member values back into prot.
                    return prot.Protocol_Id;
                }

                sw.Stop();
                return -1;

            }
            catch (Exception ex)
            {
               
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "InsertProtocol", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "InsertProtocol : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                sw.Stop();
                return -1;
            }
        }
     
        /// <summary>
        /// Returns the first protocol that compiledGetProtocolById finds for protocolId. When none
        /// is found, it adds DBNotFound to result and returns null. A null caused by an unavailable
        /// context adds no error here.
        /// </summary>
        public Belrobex_Protocol GetProtocol(int contextId, int protocolId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetProtocol");
             Stopwatch sw = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext context = GetDatabaseContext(contextId, ref result);

                if (result.Success && context != null)
                {
                    // ToList runs the compiled query inside the try, so a database error ends up
                    // in result instead of reaching the caller.
                    List<Belrobex_Protocol> ProtocolList = compiledGetProtocolById(context, protocolId).ToList();
                    
                if (ProtocolList.Count != 0)
                {
                    sw.Stop();
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetProtocol: time in method: {0} ms"
                                , sw.ElapsedMilliseconds);

                    return ProtocolList[0];
                }
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocol", "Requested protocol not found");
                return null;
                }
                sw.Stop();
                return null;
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetProtocol", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocol : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
    }
}
