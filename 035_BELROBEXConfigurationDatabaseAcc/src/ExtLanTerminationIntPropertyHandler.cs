/*
 * Reads, writes and deletes integer properties of an external LAN termination record, each keyed
 * by a description string and an int record id. Reads come either from a supplied list of loaded
 * property objects or from a per-context table cache, while writes and deletes go to the database
 * through a data context fetched for the given context id on each call. The cache and database
 * methods catch every exception and record it in the ref MethodResult and the log instead of
 * throwing, and value-returning ones hand back -1. The overloads taking a long id are unsupported
 * and only report PropertyHandlerNotImplemented.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;
using Quavanex.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Class to wrap BELROBEX_EXTLANTERMINATION_INTEGER_PROPERTY table
    /// </summary>
    public class ExtLanTerminationIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled once per type and shared by every instance and call; used only by Write to find
        /// the rows matching one record id and description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Extlantermination_Integer_Property>>
            compiledGetExtLanTerminationIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                from i in ctx.Belrobex_Extlantermination_Integer_Properties
                where i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr
                select i);

        /// <summary>
        /// Works on objects already loaded by the caller: passes the base helper a predicate
        /// matching Prop_Int_Descr to name and a projection of Prop_Int_Value to int.
        /// </summary>
        public override int Read(String name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
	        return GetPropertyValue<Belrobex_Extlantermination_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p => (int)p.Prop_Int_Value, ref result);
        }

        /// <summary>
        /// Reads from the table cache of contextId rather than the database, so it sees whatever
        /// that cache currently holds.
        /// </summary>
        public override int Read(int contextId, String propDescr, int dbId, string rowId, out Boolean valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                // Filters the cached table in memory on both the record id and the description.
                List<Belrobex_Extlantermination_Integer_Property> propList = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Extlantermination_Integer_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_ExtLanTerminations == dbId && i.Prop_Int_Descr == propDescr).ToList();

                // Exactly one match is required; zero or two matching rows both fall through to
                // propertyNotFound.
                if (propList.Count == 1)
                    return (int)propList[0].Prop_Int_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[] { propDescr, dbId }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetExtLanTerminationProperty value not found {0} for node {1}", propDescr, dbId);
                // The -1 sentinel also comes with an error code in result, so callers can tell it
                // from a stored -1 only by checking result.
                return -1;
            }
            catch (Exception ex)
            {
                // The message plus the inner exception text, when present, goes both into result
                // and into the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new[] { "ExtLanTerminationIntPropertyHandler::read", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                return -1;
            }
        }

        /// <summary>
        /// Unsupported for long ids: marks the value invalid and returns -1.
        /// </summary>
        public override Int32 Read(int contextId, String propDescr, Int64 dbId, string rowId, out Boolean valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }
        /// <summary>
        /// Upsert keyed on dbId and propDescr; valid and rowId are not used.
        /// </summary>
        public override void Write(int contextId, String propDescr, int value, Boolean valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                // perform the query
                List<Belrobex_Extlantermination_Integer_Property> results = compiledGetExtLanTerminationIntProps(ctx, propDescr, dbId).ToList();

                // No row yet: the insert goes through a stored procedure, whose out value is not
                // read afterwards.
                if (results.Count == 0)
                {
                    int? retVal = 0;
                    ctx.Sp_InsertExtLanTerminationIntegerProperty(propDescr, value, dbId, out retVal);
                    // Flags on the context that a stored procedure has run, since this path makes
                    // no SubmitChanges call.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first is updated; the change is saved by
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
        public override void Write(int contextId, String propDescr, Int32 value, Boolean valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Removes every row matching the record id and description, so duplicates are cleared too;
        /// no match means nothing is deleted.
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

                // All deletions queued in the loop are sent in this single call.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new[] { "ExtLanTerminationIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ExtLanTerminationIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }
        /// <summary>
        /// Unsupported for long ids; only reports and logs.
        /// </summary>
        public override void Delete(int contextId, String propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Unsupported; reports PropertyHandlerNotImplemented and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Returns null after logging; unlike the long overload it adds nothing to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
