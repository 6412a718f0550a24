/*
 * Reads, writes and deletes unsigned 32-bit properties of an LT link LSP, kept in the same integer
 * property table the signed handler uses. Unlike that handler, Read queries the database directly
 * through a compiled query instead of the table cache, and reports a missing value as 0. Write
 * updates the first matching row or inserts one through a stored procedure, and Delete removes
 * every match. Failures are added to the caller's MethodResult and logged as warnings rather than
 * thrown. The overloads taking a long id do no data access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LTLinksLspsUIntPropertyHandler : PropertyHandler<UInt32>
    {
        /// <summary>
        /// Compiled once and shared by all instances, this query filters on link id and
        /// description. It backs both Read and the update-or-insert choice in Write.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, Int32, IQueryable<Belrobex_Lt_Links_Lsps_Integer_Property>> compiledGetLTLinksLspsIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, Int32 dbId) =>
            ctx.Belrobex_Lt_Links_Lsps_Integer_Properties.Where(i => (i.Lnk_Belrobex_LT_Links_Lsps == dbId) && (i.Prop_Int_Descr == propDescr)));

        public override UInt32 Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cda.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Lt_Links_Lsps_Integer_Property> props = compiledGetLTLinksLspsIntProps(context, propDescr, dbId).ToList();
                // Only exactly one row counts as found. Zero rows, and also two or more rows for
                // the same link and description, both take the not-found branch.
                if (props.Count == 1)
                {
                    return (UInt32)(props[0].Prop_Int_Value);
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTLinksLpsProperty value not found {0} for node {1}", propDescr, dbId);
                    // 0 is both the not-found and the error return, so a stored 0 can only be told
                    // apart through result. valid stays true here as well.
                    return 0;
                }
            }
            catch (Exception e)
            {
                // The method label in these messages is the signed handler's, so log lines from
                // the two handlers read alike.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTLinksLspsIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return 0;
            }
        }

        public override UInt32 Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is false and 0 is returned without any database access.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return 0;
        }

        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cda.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Lt_Links_Lsps_Integer_Property> link;
                // During measured-model serialization the lookup is skipped, so the insert branch
                // always runs and existing rows are never updated.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    link = compiledGetLTLinksLspsIntProps(context, propDescr, dbId).ToList();
                }
                else
                {
                    link = new List<Belrobex_Lt_Links_Lsps_Integer_Property>();
                }
                 

                if (link.Count == 0)
                {
                    Int32? linkId = 0;
                    // The value is widened to long before it goes to the stored procedure, so
                    // every UInt32 up to 4294967295 keeps its value and sign.
                    context.Sp_InsertLTLinksLspsIntegerProperty(propDescr, (long)value, dbId, out linkId);
                    // The insert bypasses the change set, so no SubmitChanges is needed. The
                    // context's StoredProcedureExecuted flag is set instead.
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated, and SubmitChanges on this context
                    // saves it.
                    link[0].Prop_Int_Value = value;
                    context.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTLinksLspsIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cda.GetDatabaseContext(contextId, ref result);
                // Every row with this link id and description is deleted in one SubmitChanges. If
                // nothing matches, the table is left as it is and no error is added.
                var props = context.Belrobex_Lt_Links_Lsps_Integer_Properties.Where(i => (i.Lnk_Belrobex_LT_Links_Lsps == dbId) && (i.Prop_Int_Descr == propDescr));
                foreach (var p in props)
                    context.Belrobex_Lt_Links_Lsps_Integer_Properties.DeleteOnSubmit(p);

                context.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTLinksLspsIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This overload only logs. It adds no error code, so the caller sees just the null return.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
