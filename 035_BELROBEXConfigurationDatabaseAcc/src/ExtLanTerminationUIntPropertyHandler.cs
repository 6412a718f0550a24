/*
 * Reads, writes and deletes unsigned integer properties of an external LAN termination record,
 * stored in the same integer property table and keyed by a description string and an int record
 * id. Unlike the signed handler, Read queries the database directly through the shared compiled
 * query instead of the table cache, and it has no list-based Read. Write inserts through a stored
 * procedure when no row exists and otherwise updates the first match, and Delete removes all
 * matches. The database-backed methods catch exceptions, record them in the ref MethodResult and
 * the log, and value-returning ones return 0, while every long-id overload only reports
 * PropertyHandlerNotImplemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Class to wrap BELROBEX_EXTLANTERMINATION_INTEGER_PROPERTY table
    /// </summary>
    public class ExtLanTerminationUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Compiled once per type and shared by Read and Write; filters on the record id and the
        /// description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Extlantermination_Integer_Property>>
            compiledGetExtLanTerminationIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                from i in ctx.Belrobex_Extlantermination_Integer_Properties
                where i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr
                select i);

        /// <summary>
        /// Each call gets its own data context for contextId and reads the current database rows.
        /// </summary>
        public override uint Read(int contextId, String propDescr, int dbId, string rowId, out Boolean valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                // perform the query
                List<Belrobex_Extlantermination_Integer_Property> results = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                // Exactly one match is needed; with zero or two rows the property counts as not
                // found.
                if (results.Count == 1)
                    return (uint)results[0].Prop_Int_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[] { propDescr, dbId }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExtLanTerminationProperty value not found {0} for node {1}", propDescr, dbId);
                // 0 is returned on failure, so a stored 0 is told apart only by the error code in
                // result.
                return 0;
            }
            catch (Exception ex)
            {
                // The message plus any inner exception text is written both to result and to the
                // log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new[] { "ExtLanTerminationIntPropertyHandler::read", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                return 0;
            }
        }

        /// <summary>
        /// Unsupported for long ids: sets valid to false and returns 0.
        /// </summary>
        public override UInt32 Read(int contextId, String propDescr, Int64 dbId, string rowId, out Boolean valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }
        /// <summary>
        /// Upsert keyed on dbId and propDescr; valid and rowId are ignored.
        /// </summary>
        public override void Write(int contextId, String propDescr, uint value, Boolean valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                // perform the query
                List<Belrobex_Extlantermination_Integer_Property> results = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                // Nothing stored yet: inserts through the stored procedure; its out value is not
                // read afterwards.
                if (results.Count == 0)
                {
                    int? retVal = 0;
                    ctx.Sp_InsertExtLanTerminationIntegerProperty(propDescr, value, dbId, out retVal);
                    // Marks the context as having run a stored procedure, since no SubmitChanges
                    // follows on this path.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // With duplicate rows only the first one gets the new value, saved by
                    // SubmitChanges.
                    results[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new[] { "ExtLanTerminationIntPropertyHandler::write", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }
        public override void Write(int contextId, String propDescr, UInt32 value, Boolean valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Deletes every matching row, so duplicates go too; with no match nothing changes.
        /// </summary>
        public override void Delete(int contextId, String propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                // perform the query
                var results = from i in ctx.Belrobex_Extlantermination_Integer_Properties where i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr select i;

                foreach (Belrobex_Extlantermination_Integer_Property belrobex_extlantermination_integer_property in results)
                {
                    ctx.Belrobex_Extlantermination_Integer_Properties.DeleteOnSubmit(belrobex_extlantermination_integer_property);
                }

                // Sends all deletions queued by the loop in one submit.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new[] { "ExtLanTerminationIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }
        /// <summary>
        /// Unsupported for long ids; reports and logs only.
        /// </summary>
        public override void Delete(int contextId, String propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Unsupported; adds PropertyHandlerNotImplemented and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Logs and returns null without adding anything to result, unlike the long overload.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
