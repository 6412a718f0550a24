/*
 * Maps unsigned 64-bit property values onto the same signed integer rows of
 * Belrobex_Lsp_Integer_Properties used for LSP records, converting between ulong and the stored
 * long on every read and write. Each database method creates a ConfigDbAccess and fetches the
 * context for contextId. It turns failures into MethodResult codes plus tracer log entries instead
 * of exceptions. Read and Write find rows through a static compiled query on LSP link and
 * description, and Delete uses an equivalent inline filter. The long-dbId overloads and
 * SelectAllRows do no database work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using System.Data;
using Devart.Data.Linq;
using System.Linq.Expressions;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LspULongPropertyHandler : PropertyHandler<ulong>
    {
        /// <summary>
        /// Requires exactly one match. Zero or several rows give propertyNotFound and a return of
        /// 0, the same value a stored zero yields, so only result tells them apart.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess AccessAPI = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = AccessAPI.GetDatabaseContext(contextId, ref result);
                
                List<Belrobex_Lsp_Integer_Property> props = compiledGetLspIntProps(ctx, propDescr, dbId).ToList();

                if (props.Count == 1)
                    return (ulong)props[0].Prop_Int_Value;
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLspProperty value not found {0} for node {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (Exception e)
            {
                // Context or query exceptions are logged with the inner exception's text and
                // reported as generalExceptionInMethod, and 0 is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LspIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// Static and compiled once per type, separate from the identical query in the signed
        /// handler; ToList executes it against the supplied context.
        /// </summary>
        private static System.Func<ConfigDatabaseDataContext, string, int, System.Linq.IQueryable<Belrobex_Lsp_Integer_Property>> compiledGetLspIntProps 
            = Devart.Data.Linq.CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, string propDescr, int dbId) 
                    =>  from i in ctx.Belrobex_Lsp_Integer_Properties 
                        where i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr 
                        select i 
            );

        /// <summary>
        /// Like the long-dbId Write and Delete below, this overload only reports
        /// PropertyHandlerNotImplemented; it also sets valid to false and returns 0.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Inserts or updates the named row for LSP dbId, storing value as a signed 64-bit number.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess AccessAPI = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = AccessAPI.GetDatabaseContext(contextId, ref result);

                // An empty list here means that during measured-model serialization this method
                // always inserts and never updates.
                List<Belrobex_Lsp_Integer_Property> props = new List<Belrobex_Lsp_Integer_Property>();

                /* Kludge:
                 * This check is for avoid that a node has two property in fact.
                 * It occurs because the method DeserializeFromMeasuredModel call backfire node properties after it
                 * create the node.
                 */
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    props = compiledGetLspIntProps(ctx, propDescr, dbId).ToList();
                }

                if (props.Count == 0)
                {
                    int? id = 0;
                    // Convert.ToInt64 throws OverflowException for a ulong above long.MaxValue,
                    // for example 9223372036854775808. The catch block then records the error and
                    // no row is inserted or changed. Values up to 9223372036854775807 are stored
                    // unchanged.
                    ctx.Sp_InsertLspIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out id);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // With duplicate rows, only the first one returned is overwritten.
                    props[0].Prop_Int_Value = Convert.ToInt64(value);
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Write errors, including the overflow above, reach the caller only through
                // result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LspIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Marks all rows matching the name and LSP for deletion, then removes them in one
        /// SubmitChanges; when nothing matches, nothing is deleted.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess AccessAPI = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = AccessAPI.GetDatabaseContext(contextId, ref result);

                foreach (var i in ctx.Belrobex_Lsp_Integer_Properties.Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Lsp_Integer_Properties.DeleteOnSubmit(i);
                }

                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LspIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Both SelectAllRows overloads return null without querying; the long-parent one also adds
        /// PropertyHandlerNotImplemented.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
