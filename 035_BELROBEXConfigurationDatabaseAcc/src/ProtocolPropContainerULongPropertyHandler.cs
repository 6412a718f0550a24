/*
 * Reads, writes and deletes an unsigned 64-bit property of a protocol property container. It uses
 * the same integer property table, key and compiled query shape as
 * ProtocolPropContainerLongPropertyHandler. Values are converted to and from the signed column on
 * every read and write. Each call creates its own ConfigDbAccess and context from contextId.
 * Errors, including failed conversions, are added to the ref MethodResult and logged instead of
 * being thrown. The overloads that take a long id, and both SelectAllRows overloads, do no
 * database work.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using Devart.Data.Linq;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolPropContainerULongPropertyHandler : PropertyHandler<UInt64>
    {
        /// <summary>
        /// Static and compiled once, then shared by all calls of this class. It selects rows by
        /// container link and description, and Read and Write both use it, so they agree on which
        /// rows belong to a key.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Integer_Property>> compiledGetProtocolPropContIntProps =
                                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => from i in ctx.Belrobex_Protocol_Property_Container_Integer_Properties
                                                                                                                    where i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr
                                                                                                                    select i);

        /// <summary>
        /// Finds the single row for the container id and description and returns its stored value
        /// as UInt64.
        /// </summary>
        public override UInt64 Read(int contextId,
                                  String propDescr,
                                  int dbId,
                                  String rowId,
                                  out Boolean valid,
                                  ref MethodResult result)
        {
            // This is raised only when a value is found; failure also shows in result.
            valid = false;
            try
            {
                // A fresh access object and context on every call, so no rows tracked by an
                // earlier call are reused.
                ConfigDbAccess dbAccess = new ConfigDbAccess(); 
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result, null);
                List<Belrobex_Protocol_Property_Container_Integer_Property> locRes = compiledGetProtocolPropContIntProps(context,dbId,propDescr).ToList();
                // Exactly one match is accepted. No rows and several rows for one key both end in
                // the not-found error below.
                if (locRes.Count == 1)
                {
                    valid = true;
                    // The stored signed value is cast to UInt64, so only values of zero or more
                    // come back as they were written.
                    return (UInt64)locRes[0].Prop_Int_Value;
                }
                // The description and container id are passed into the error, so a caller can see
                // which key was missing.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler value not found {0} for node {1}", propDescr, dbId);
            }
            catch (Exception ex)
            {
                // The message and any inner exception text are joined with a space and written
                // both to result and to the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            // 0 is returned on both not found and exception, so a stored 0 can only be
            // distinguished through valid or result.
            return 0;
        }
        /// <summary>
        /// Long-id overload: no lookup is made; valid is set to false,
        /// PropertyHandlerNotImplemented is added to result and 0 is returned.
        /// </summary>
        public override UInt64 Read(int contextId,
                                  String propDescr,
                                  long dbId,
                                  String rowId,
                                  out bool valid,
                                  ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Inserts the value for a new key, or overwrites the first row already stored for that
        /// key.
        /// </summary>
        public override void Write(int contextId,
                                   String propDescr,
                                   UInt64 value,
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
                // No existing row means the key is new, so the row is created through the insert
                // stored procedure rather than through SubmitChanges.
                if ((locRes.Count == 0))
                {
                    int? locResult = 0;
                    // Convert.ToInt64 throws OverflowException for values above Int64.MaxValue.
                    // For example, 9223372036854775807 is stored, while 9223372036854775808
                    // throws, is caught below and is recorded in result without anything being
                    // written.
                    context.Sp_InsertProtocolPropContIntegerProperty(
                       propDescr,
                       Convert.ToInt64(value),
                       0,
                       dbId,
                       out locResult);
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // The same checked conversion guards the update path, so an out-of-range value
                    // leaves the existing row unchanged.
                    locRes[0].Prop_Int_Value = Convert.ToInt64(value);
                    context.SubmitChanges();
                }
                // Timing is logged only after a successful insert or update; exceptions skip this
                // log line.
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
        /// Long-id overload: writes nothing and adds PropertyHandlerNotImplemented to result.
        /// </summary>
        public override void Write(int contextId,
                                   String propDescr,
                                   UInt64 value,
                                   Boolean valid,
                                   Int64 dbId,
                                   String rowId,
                                   ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes every row for the container id and description, so duplicates for one key are
        /// removed together.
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
                // Rows are only marked for deletion inside the loop, so the enumeration is not
                // disturbed; the database changes happen at SubmitChanges.
                foreach(Belrobex_Protocol_Property_Container_Integer_Property ckc in context.Belrobex_Protocol_Property_Container_Integer_Properties.Where( i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr))
                {
                    context.Belrobex_Protocol_Property_Container_Integer_Properties.DeleteOnSubmit(ckc);
                }
                // When nothing matched, nothing is submitted and no error is added, so removing a
                // missing property leaves result unchanged.
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Long-id overload: removes nothing and adds PropertyHandlerNotImplemented to result.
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
        /// Records PropertyHandlerNotImplemented and returns null, so callers must check for null
        /// before using the list.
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
