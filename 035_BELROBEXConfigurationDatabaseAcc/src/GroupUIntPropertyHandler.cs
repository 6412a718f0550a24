/*
 * Handles unsigned 32-bit properties kept in the same group integer property table that
 * GroupIntPropertyHandler uses, each row found by group link id and description. Unlike that
 * handler, Read runs the compiled query against a database context made for the call rather than
 * filtering a cache, and it returns 0 on failure. Write changes the first matching row or inserts
 * through the stored procedure when none exists, and Delete removes every match. Error and log
 * texts use the GroupIntPropertyHandler names, so a log search by that name finds entries from
 * both handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;

using BELROBEX.Common;
namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class GroupUIntPropertyHandler : PropertyHandler<UInt32>
    {
        /// <summary>
        /// Same compiled group and description query as in GroupIntPropertyHandler, here shared by
        /// Read and Write.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Group_Integer_Property>> compiledGetGroupIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Group_Integer_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Int_Descr == propDescr));

        public override UInt32 Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path, including not found and exceptions; only result
            // tells a failure apart.
            valid = true;
            try
            {
                ConfigDbAccess cdbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cdbA.GetDatabaseContext(contextId, ref result);
                // Queries the database directly through a context for contextId, so each call
                // makes a round trip.
                List<Belrobex_Group_Integer_Property> r = compiledGetGroupIntProps(ctx, propDescr, dbId).ToList();
                // Only a single match gives a value. The stored value is cast to UInt32, and none,
                // duplicates or an exception all return 0, the same as a stored 0, so result must
                // be checked.
                if (r.Count == 1)
                    return (UInt32)r[0].Prop_Int_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetGroupProperty value not found {0} for node {1}", propDescr, dbId);
                return 0;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GroupIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// This overload sets valid to false and returns 0 without touching the database.
        /// </summary>
        public override UInt32 Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with long dbId not implemented for this handler");
            return 0;
        }

        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cdbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cdbA.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Group_Integer_Property> r = compiledGetGroupIntProps(ctx, propDescr, dbId).ToList();

                if (r.Count == 0) // use stored prodecure because dbId of inserted item is not retrieved otherwise
                {
                    int? stringId = 0;

                    // UInt32 widens to long without loss, so for example 4000000000 reaches the
                    // procedure unchanged; the returned stringId is not used afterward.
                    ctx.Sp_InsertGroupIntegerProperty(propDescr, (long)value, dbId, out stringId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first match is changed when duplicates exist; SubmitChanges sends
                    // that one tracked change.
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

        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, long dbId, string rowId, ref MethodResult result)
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
                // Every row with this group link and description is marked for deletion; with no
                // match SubmitChanges sends nothing.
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
        /// Records PropertyHandlerNotImplemented and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Only logs and returns null; unlike the long overload, nothing is added to result.
        /// </summary>
        public override  List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
