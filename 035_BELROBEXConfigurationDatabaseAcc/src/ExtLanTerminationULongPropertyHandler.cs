/*
 * Reads, writes and deletes ulong values kept in the signed integer-property table of an external
 * LAN termination row, keyed by a description string and an int link id. Each int-id method gets a
 * data context from ConfigDbAccess for the given contextId and then queries that table, mostly
 * through the shared compiled query at the end of the class. Writes convert the ulong to long
 * before storing it, and reads cast the stored value back to ulong. In the int-id methods
 * exceptions are caught, recorded in the caller's MethodResult and traced. The long-id overloads
 * and both SelectAllRows variants do no database work.
 */
using System;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    using BELROBEX.Common;
    using System.Collections.Generic;

    /// <summary>
    /// The values share the same table and column that the long handler uses; only the conversion
    /// at read and write differs.
    /// </summary>
    public class ExtLanTerminationULongPropertyHandler
        : PropertyHandler<ulong>
    {
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true even when nothing is found or an exception is caught.
            valid = true;

            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();

                // get context

                ConfigDatabaseDataContext ctx = cdba.GetDatabaseContext(contextId, ref result);

                var longProps = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                // Exactly one row is required. Zero rows or duplicates record propertyNotFound and
                // return 0, which cannot be told apart from a stored 0 without checking result.
                if (longProps.Count == 1)
                {
                    // The stored signed value is cast to ulong on the way out.
                    return (ulong)longProps[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExtLanTerminationProperty value not found {0} for node {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ExtLanTerminationIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                // Failure returns 0 here, where the long handler returns -1.
                return 0;
            }
        }

        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This overload marks the value invalid and records PropertyHandlerNotImplemented
            // without touching the database.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdba = new ConfigDbAccess();

                // get context

                ConfigDatabaseDataContext ctx = cdba.GetDatabaseContext(contextId, ref result);

                // Existing rows are looked up first to choose between insert and update.
                var longProps = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                if (longProps.Count == 0)
                {
                    int? newPropID = 0;
                    // Convert.ToInt64 throws OverflowException for values above long.MaxValue. For
                    // example, 9223372036854775808 fails here, nothing is inserted, and the catch
                    // records generalExceptionInMethod.
                    ctx.Sp_InsertExtLanTerminationIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out newPropID);
                    // The insert runs as a stored procedure rather than through SubmitChanges, and
                    // the context's flag is set to show this.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // The same overflow check applies on update, and only the first matching row
                    // is changed.
                    longProps[0].Prop_Int_Value = Convert.ToInt64(value);
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ExtLanTerminationIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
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

                // Every matching row is queued for deletion and all are committed in one
                // SubmitChanges. With no matches nothing is queued.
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
        /// Records PropertyHandlerNotImplemented and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null after logging only, with no error code added to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The query is built once into a static field and shared by every instance of this
        /// handler. It filters by the int link id and the description.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Extlantermination_Integer_Property>> compiledGetExtLanTerminationIntProps =
        Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
            from i in ctx.Belrobex_Extlantermination_Integer_Properties
            where i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr
            select i);
    }
}
