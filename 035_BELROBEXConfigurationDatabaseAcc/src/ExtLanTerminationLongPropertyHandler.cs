/*
 * Reads, writes and deletes long values kept as integer properties of an external LAN termination
 * row, keyed by a description string and an int link id. Each int-id method gets a data context
 * from ConfigDbAccess for the given contextId and then queries the integer-property table, mostly
 * through the shared compiled query at the end of the class. In these methods exceptions are
 * caught, recorded as generalExceptionInMethod in the caller's MethodResult and traced, and Read
 * falls back to -1. The long-id overloads and both SelectAllRows variants do no database work;
 * they log, and return -1, null or nothing.
 */
using System;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    using BELROBEX.Common;
    using System.Collections.Generic;

    /// <summary>
    /// Values go into the Prop_Int_Value column unchanged on write and are cast back to long on
    /// read.
    /// </summary>
    public class ExtLanTerminationLongPropertyHandler
        : PropertyHandler<long>
    {
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path of this overload, including not-found and exceptions,
            // so failures show only in result and in the -1 return.
            valid = true;

            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();

                // get context

                ConfigDatabaseDataContext ctx = cdba.GetDatabaseContext(contextId, ref result);

                // The matches are materialised into a list so that the row count can be checked.
                var longProps = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                // Only exactly one row counts as found. Zero rows and duplicates (for example two
                // rows with the same description on node 7) both take the not-found branch and
                // return -1.
                if (longProps.Count == 1)
                {
                    return (long)longProps[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExtLanTerminationProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The message holds the exception text plus the full inner exception when there is
                // one, so the cause is kept in both the error code and the trace.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ExtLanTerminationIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Unlike the int overload, this marks the value invalid and records
            // PropertyHandlerNotImplemented without opening a context.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();

                // get context

                ConfigDatabaseDataContext ctx = cdba.GetDatabaseContext(contextId, ref result);

                // Existing rows are looked up first to choose between insert and update.
                var longProps = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                // With no row yet, a stored procedure inserts it instead of SubmitChanges, and the
                // context's StoredProcedureExecuted flag is set.
                if (longProps.Count == 0)
                {
                    int? newPropID = 0;
                    ctx.Sp_InsertExtLanTerminationIntegerProperty(propDescr, value, dbId, out newPropID);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // With one or more rows, only the first returned row gets the new value before
                    // the changes are submitted.
                    longProps[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ExtLanTerminationIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();

                // get context

                ConfigDatabaseDataContext ctx = cdba.GetDatabaseContext(contextId, ref result);

                // Every row matching the link id and description is queued with DeleteOnSubmit,
                // and all of them are committed in a single SubmitChanges. With no matches nothing
                // is queued.
                foreach (var property in ctx.Belrobex_Extlantermination_Integer_Properties.Where(i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Extlantermination_Integer_Properties.DeleteOnSubmit(property);
                }

                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ExtLanTerminationIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and returns null, so callers must handle a null
        /// list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null after logging only; unlike the long overload, it adds no error code to
        /// result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The query is built once into a static field and shared by every instance. It yields the
        /// rows whose link equals dbId and whose description equals propDescr, and it takes only an
        /// int id.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Extlantermination_Integer_Property>> compiledGetExtLanTerminationIntProps =
        Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
            from i in ctx.Belrobex_Extlantermination_Integer_Properties
            where i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr
            select i);
    }
}
