/*
 * Reads, writes and deletes integer properties of a service type, kept one row per property name
 * and service-type id in the Belrobex_Service_Type_Integer_Properties table. One handler exposes
 * them as uint and the other as long, so both work on the same rows. Each call opens its own data
 * context for contextId through ConfigDbAccess, reports problems by adding codes to the caller's
 * MethodResult and by logging, and catches exceptions instead of throwing. Only the overloads
 * taking an Int32 dbId reach the database; the Int64 overloads and SelectAllRows only report that
 * they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;


namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Presents a service type's integer property as uint; reads narrow the stored value to uint
    /// and writes widen the uint to long before the insert procedure is called.
    /// </summary>
    public class ServiceTypeUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Static and shared by every instance of this class, so the LINQ query is translated once
        /// and then reused with a new context, service-type id and property name on each call.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Service_Type_Integer_Property>> compiledGetIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                ctx.Belrobex_Service_Type_Integer_Properties.Where(i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr));

         /// <summary>
         /// Looks up the property by service-type id and name and returns its value. Any problem
         /// ends in 0 with valid false and an error code in result, never an exception.
         /// </summary>
         public override uint Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set to true up front and cleared on the not-found and error paths.
            valid = true;

            try
            {
                ConfigDbAccess dba = new ConfigDbAccess();
                // result is passed by ref so errors found while getting the context go into the
                // same MethodResult the caller sees.
                ConfigDatabaseDataContext dc = dba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Type_Integer_Property> propRows = compiledGetIntProps(dc, dbId, propDescr).ToList();
                // Exactly one matching row counts as found. Zero rows, or two or more duplicates
                // for the same id and name, both take the not-found path.
                if (propRows.Count == 1)
                {
                    // The stored integer is cast to uint here, so the value in the row decides
                    // what the caller gets.
                    return (UInt32)propRows[0].Prop_Type_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceTypeProperty value not found {0} for Service {1}", propDescr, dbId);
                    // 0 marks not found, but a stored 0 reads the same, so callers must check
                    // valid or result to tell them apart. valid is set to false on this path.
                    valid = false;
                    return 0;
                }


            }
            catch (Exception e)
            {
                // The error text joins the exception message with the full inner exception, if
                // there is one, and the same text is logged at Error level.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::read", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));

                valid = false;
                return 0;
            }
        }
        /// <summary>
        /// Int64 ids are not served here: the call adds PropertyHandlerNotImplemented, sets valid
        /// false and returns 0 without touching the database.
        /// </summary>
        public override uint Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");

            return 0;
        }
 



        /// <summary>
        /// Upserts the property: it inserts a row through the stored procedure when none matches,
        /// otherwise it updates the existing row. The valid and rowId arguments are not read.
        /// Failures go to result and the log.
        /// </summary>
        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Times the whole lookup and write, and the elapsed milliseconds are logged at
                // Debug level once it succeeds.
                Stopwatch sw = Stopwatch.StartNew();

                ConfigDbAccess dba = new ConfigDbAccess();
                ConfigDatabaseDataContext dc = dba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Type_Integer_Property> propRows = compiledGetIntProps(dc, dbId, propDescr).ToList();
                if (propRows.Count == 0)
                {
                    int? newId = 0;
                    // Convert.ToInt64 widens the uint, so every uint value, up to 4294967295,
                    // reaches the procedure unchanged.
                    dc.Sp_InsertServiceTypeIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out newId);
                    dc.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist only the first row returned is changed, and the others
                    // keep their old values.
                    propRows[0].Prop_Type_Int_Value = value;
                    // Saves the tracked change on the row; in the insert branch the stored
                    // procedure does the write itself.
                    dc.SubmitChanges();
                }
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ServiceTypeIntPropertyHandler write : {0}", sw.ElapsedMilliseconds);
            


            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::write", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }


        }
        /// <summary>
        /// Int64 ids are not supported: the call only adds PropertyHandlerNotImplemented and logs a
        /// warning.
        /// </summary>
        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row for this service-type id and property name, so duplicates are cleared
        /// together. When nothing matches, SubmitChanges runs with no pending deletes.
        /// </summary>
        public override void Delete(int contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dba = new ConfigDbAccess();
                ConfigDatabaseDataContext dc = dba.GetDatabaseContext(contextId, ref result);
                // This query is built on each call instead of using the compiled one, and each row
                // found is queued for deletion.
                foreach (var row in dc.Belrobex_Service_Type_Integer_Properties.Where(i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr))
                {
                    dc.Belrobex_Service_Type_Integer_Properties.DeleteOnSubmit(row);
                }
                // All queued deletes are sent in a single SubmitChanges; an exception here is
                // caught below and recorded in result.
                dc.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::delete", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }
        }
        public override void Delete(int contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Row listing is not supported: adds PropertyHandlerNotImplemented to result and returns
        /// null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Only logs a warning and returns null; unlike the Int64 overload it adds nothing to
        /// result, so callers should check for null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

    }


    /// <summary>
    /// Presents the same integer property rows as long, so a value stored through this handler can
    /// be read by the uint handler and the other way round.
    /// </summary>
    public class ServiceTypeLongPropertyHandler : PropertyHandler<long>
    {
        /// <summary>
        /// This class keeps its own static compiled copy of the same query, with the same filter on
        /// id and property name.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Service_Type_Integer_Property>> compiledGetIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                ctx.Belrobex_Service_Type_Integer_Properties.Where(i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr));

        /// <summary>
        /// Works like the uint Read, except that not-found and exceptions return -1 instead of 0;
        /// valid is false in both cases.
        /// </summary>
        public override long Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                ConfigDbAccess dba = new ConfigDbAccess();
                ConfigDatabaseDataContext dc = dba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Type_Integer_Property> propRows = compiledGetIntProps(dc, dbId, propDescr).ToList();
                if (propRows.Count == 1)
                {
                    // The stored integer is cast to long for the caller.
                    return (long)propRows[0].Prop_Type_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceTypeProperty value not found {0} for Service {1}", propDescr, dbId);
                    // -1 marks not found and failure here, but a stored value of -1 reads the
                    // same, so callers must check valid or result rather than the returned
                    // value. valid is set to false on this path.
                    valid = false;
                    return -1;
                }


            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::read", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));

                valid = false;
                return -1;
            }
        }
        /// <summary>
        /// Unlike the Int32 overload, this path returns 0 rather than -1, so valid and result are
        /// what tell a caller the call failed.
        /// </summary>
        public override long Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");

            return 0;
        }


        /// <summary>
        /// Same upsert as the uint handler, taking the long value directly; valid and rowId are not
        /// read.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();

                ConfigDbAccess dba = new ConfigDbAccess();
                ConfigDatabaseDataContext dc = dba.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_Type_Integer_Property> propRows = compiledGetIntProps(dc, dbId, propDescr).ToList();
                if (propRows.Count == 0)
                {
                    int? newId = 0;
                    dc.StoredProcedureExecuted = true;
                    // The long value is passed straight through, and the procedure hands the new
                    // row's id back in newId.
                    dc.Sp_InsertServiceTypeIntegerProperty(propDescr, value, dbId, out newId);
                }
                else
                {
                    // With duplicates only the first row returned is updated.
                    propRows[0].Prop_Type_Int_Value = value;
                    dc.SubmitChanges();
                }
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ServiceTypeIntPropertyHandler write : {0}", sw.ElapsedMilliseconds);


            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::write", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }


        }
        public override void Write(int contextId, string propDescr, long value, bool valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row for this id and property name in one SubmitChanges, the same as the
        /// uint handler's Delete.
        /// </summary>
        public override void Delete(int contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dba = new ConfigDbAccess();
                ConfigDatabaseDataContext dc = dba.GetDatabaseContext(contextId, ref result);
                foreach (var row in dc.Belrobex_Service_Type_Integer_Properties.Where(i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_Int_Descr == propDescr))
                {
                    dc.Belrobex_Service_Type_Integer_Properties.DeleteOnSubmit(row);
                }
                dc.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceTypeIntPropertyHandler::delete", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceTypeIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }
        }
        /// <summary>
        /// Int64 ids are not supported: the call only adds PropertyHandlerNotImplemented and logs a
        /// warning.
        /// </summary>
        public override void Delete(int contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Adds PropertyHandlerNotImplemented to result and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Logs a warning and returns null, leaving result unchanged.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

    }
}
