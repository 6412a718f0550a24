/*
 * Reads, writes and deletes one signed 64-bit property of a protocol property container. The
 * property is stored as a row keyed by the container's int database id and the property
 * description. Each call builds its own ConfigDbAccess and data context from contextId. Read and
 * Write then run one shared compiled query for that key, while Delete filters the same key with an
 * ordinary query. Errors do not reach the caller as exceptions: they are added to the ref
 * MethodResult and logged to the database tracer. The overloads that take a long id, and both
 * SelectAllRows overloads, do no database work.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using Devart.Data.Linq;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolPropContainerLongPropertyHandler : PropertyHandler<long>
    {
        /// <summary>
        /// Compiled once for the class and shared by every instance and call. Each use passes a
        /// fresh context, so no tracked rows carry over between calls. It matches on both the
        /// container link and the description, so Read and Write see the same rows for the same
        /// key.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Integer_Property>> compiledGetProtocolPropContIntProps =
                                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => from i in ctx.Belrobex_Protocol_Property_Container_Integer_Properties
                                                                                                                    where i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr
                                                                                                                    select i);

        /// <summary>
        /// Looks up the row for the container id and description and returns its value as a long.
        /// </summary>
        public override long Read(int contextId,
                                  String propDescr,
                                  int dbId,
                                  String rowId,
                                  out Boolean valid,
                                  ref MethodResult result)
        {
            // This is set before the try and raised only when a value is found, so callers can
            // check valid or result to detect a failure.
            valid = false;
            try
            {
                // A new access object and context per call means each read queries the database
                // again rather than reusing rows tracked by an earlier call.
                ConfigDbAccess dbAccess = new ConfigDbAccess(); 
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result, null);
                List<Belrobex_Protocol_Property_Container_Integer_Property> locRes = compiledGetProtocolPropContIntProps(context,dbId,propDescr).ToList();
                // Exactly one match is required. Zero rows and two or more rows for the same key
                // both fall through to the not-found error below. For example, two rows for one
                // description make Read fail, even though Write would still update the first of
                // them.
                if (locRes.Count == 1)
                {
                    valid = true;
                    return (long)locRes[0].Prop_Int_Value;
                }
                // The error carries the description and the container id, so the caller can tell
                // which key was missing.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler value not found {0} for node {1}", propDescr, dbId);
            }
            catch (Exception ex)
            {
                // The exception message and, when present, the full inner exception text are
                // joined with a space and written both to result and to the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            // -1 is returned both when the row is missing and when an exception occurs, so it
            // cannot be told apart from a stored -1 without valid or result.
            return -1;
        }
        /// <summary>
        /// Overload for a long container id. It does not touch the database: it sets valid to
        /// false, adds PropertyHandlerNotImplemented to result and returns -1.
        /// </summary>
        public override long Read(int contextId,
                                  String propDescr,
                                  long dbId,
                                  String rowId,
                                  out bool valid,
                                  ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Creates the row when no row exists for the key; otherwise it overwrites the value of the
        /// first matching row.
        /// </summary>
        public override void Write(int contextId,
                                   String propDescr,
                                   Int64 value,
                                   Boolean valid,
                                   int dbId,
                                   String rowId,
                                   ref MethodResult result)
        {
            try
            {
                Stopwatch stopWatch = Stopwatch.StartNew();
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result, null);
                List<Belrobex_Protocol_Property_Container_Integer_Property> locRes = compiledGetProtocolPropContIntProps(context,dbId,propDescr).ToList();
                // An empty result means the key is new, so the row is created through the insert
                // stored procedure rather than through the context's change tracking and
                // SubmitChanges.
                if ((locRes.Count == 0))
                {
                    int? locResult = 0;
                    context.Sp_InsertProtocolPropContIntegerProperty(
                       propDescr,
                       value,
                       0,
                       dbId,
                       out locResult);
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first row is changed. If duplicates exist, the others keep their
                    // old values, and Read keeps reporting not found while more than one row
                    // remains.
                    locRes[0].Prop_Int_Value = value;
                    context.SubmitChanges();
                }
                // The elapsed time is logged only when the write gets this far; an exception jumps
                // to the catch and no timing is logged.
                stopWatch.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolPropContainerIntProperty Handler write : {0}", stopWatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long-id overload: performs no write and records PropertyHandlerNotImplemented in result.
        /// </summary>
        public override void Write(int contextId,
                                   String propDescr,
                                   Int64 value,
                                   Boolean valid,
                                   Int64 dbId,
                                   String rowId,
                                   ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row that matches the container id and description, so duplicate rows for
        /// one key are all cleared in a single call.
        /// </summary>
        public override void Delete(int contextId,
                                    String propDescr,
                                    int dbId,
                                    String rowId,
                                    ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result, null);
                // DeleteOnSubmit only marks each row, so marking rows while enumerating this query
                // does not disturb the loop; the deletes reach the database at SubmitChanges.
                foreach(Belrobex_Protocol_Property_Container_Integer_Property ckc in context.Belrobex_Protocol_Property_Container_Integer_Properties.Where( i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr))
                {
                    context.Belrobex_Protocol_Property_Container_Integer_Properties.DeleteOnSubmit(ckc);
                }
                // With no matching rows this submits nothing and adds no error, so deleting a
                // property that does not exist leaves result unchanged.
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Long-id overload: deletes nothing and records PropertyHandlerNotImplemented in result.
        /// </summary>
        public override void Delete(int contextId,
                                    String propDescr,
                                    Int64 dbId,
                                    String rowId,
                                    ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Returns null after recording PropertyHandlerNotImplemented, so callers must check for
        /// null before using the list.
        /// </summary>
        public override List<String> SelectAllRows(int contextId,
                                                   String propDescr,
                                                   Int64 parentLink,
                                                   ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null after writing an error entry to the log.
        /// </summary>
        public override List<String> SelectAllRows(int contextId,
                                                   String propDescr,
                                                   int parentLink,
                                                   ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        
    }
}
