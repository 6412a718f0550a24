/*
 * Reads, writes and deletes integer properties of a group, each row found by the pair of group
 * link id and property description. Read works on the table the cache manager holds for the
 * context and filters it in memory. Write and Delete instead get a database context for each call
 * and work against the database. Write changes the matched row and submits, or inserts through a
 * stored procedure when no row matches. The int-id methods catch exceptions and report them as
 * error codes in the caller's MethodResult and in the log, while the long-id overloads only report
 * not-implemented.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;

using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class GroupIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Chooses, from already loaded property objects, the one whose description equals name and
        /// converts its Prop_Int_Value to int; the search and any error reporting are done by the
        /// base class GetPropertyValue.
        /// </summary>
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Group_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p => (int)p.Prop_Int_Value, ref result);
        }

        /// <summary>
        /// Query compiled once, when the type is loaded, and shared by all instances; in this class
        /// only Write uses it, while Delete builds its own query.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Group_Integer_Property>> compiledGetGroupIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Group_Integer_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Int_Descr == propDescr));

        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set true before anything else and stays true on every path, including not
            // found and exceptions, so only the -1 return and the error codes in result mark a
            // failure.
            valid = true;
            try
            {
                // Filters the whole cached table for this context in memory by group link and
                // description, with no database round trip here.
                List<Belrobex_Group_Integer_Property> r = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Group_Integer_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Int_Descr == propDescr).ToList();
                // Exactly one match is required: with zero rows or with duplicates the code falls
                // through to propertyNotFound and returns -1.
                if (r.Count == 1)
                    return (int)r[0].Prop_Int_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetGroupProperty value not found {0} for node {1}", propDescr, dbId);
                return -1;
            }
            catch (Exception e)
            {
                // The error code and the log line both carry the exception message followed by the
                // full inner exception text, if there is one.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GroupIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Groups are read by int id only; this overload sets valid to false, records
        /// PropertyHandlerNotImplemented and returns -1 without touching the database.
        /// </summary>
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdbA = new ConfigDbAccess();
                // Writes use a context taken from contextId rather than the cache that Read
                // filters.
                ConfigDatabaseDataContext ctx = cdbA.GetDatabaseContext(contextId, ref result);

                // Materializes the matches so the count can be checked and the first row changed
                // as a tracked entity.
                List<Belrobex_Group_Integer_Property> r = compiledGetGroupIntProps(ctx, propDescr, dbId).ToList();

                if (r.Count == 0) // use stored prodecure because dbId of inserted item is not retrieved otherwise
                {
                    int? stringId = 0;

                    // value is widened to long for the procedure; the id it returns through
                    // stringId is not used afterward.
                    ctx.Sp_InsertGroupIntegerProperty(propDescr, (long)value, dbId, out stringId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist only the first row is changed; SubmitChanges then
                    // sends that tracked change.
                    r[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GroupIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Write with long dbId not implemented for this handler");
        }


        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cdbA.GetDatabaseContext(contextId, ref result);
                // Every row with this group link and description is marked for deletion,
                // duplicates included; when none match, SubmitChanges has nothing to send.
                foreach (Belrobex_Group_Integer_Property o in ctx.Belrobex_Group_Integer_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Group_Integer_Properties.DeleteOnSubmit(o);
                }
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GroupIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and returns null; callers get no list of rows from
        /// this handler.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs and returns null, adding no error code to
        /// result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
