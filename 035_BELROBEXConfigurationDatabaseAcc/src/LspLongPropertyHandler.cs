/*
 * Reads, writes and deletes named 64-bit integer properties of an LSP record, kept as rows of
 * Belrobex_Lsp_Integer_Properties keyed by LSP link and description. Each working method opens a
 * fresh ConfigDbAccess and takes the data context chosen by contextId. It reports problems by
 * adding codes to the caller's MethodResult and logging to the database tracer rather than
 * throwing. Read and Write share one static compiled lookup, and only the int-dbId overloads reach
 * the database.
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
    public class LspLongPropertyHandler : PropertyHandler<long>
    {
        /// <summary>
        /// Exactly one matching row is required. A missing row and a duplicated name both land in
        /// the not-found branch and return -1, so a stored -1 can be told apart from a failure only
        /// through result.
        /// </summary>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess AccessAPI = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = AccessAPI.GetDatabaseContext(contextId, ref result);
                
                List<Belrobex_Lsp_Integer_Property> props = compiledGetLspIntProps(ctx, propDescr, dbId).ToList();

                if (props.Count == 1)
                    return props[0].Prop_Int_Value;
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLspProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Exceptions from getting the context or running the query are recorded and logged
                // with the inner exception's full text, then -1 is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LspIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Held in a static field, so the query is translated once and reused by every instance;
        /// calling ToList on its result is what actually runs it against the given context.
        /// </summary>
        private static System.Func<ConfigDatabaseDataContext, string, int, System.Linq.IQueryable<Belrobex_Lsp_Integer_Property>> compiledGetLspIntProps 
            = Devart.Data.Linq.CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, string propDescr, int dbId) 
                    =>  from i in ctx.Belrobex_Lsp_Integer_Properties 
                        where i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr 
                        select i 
            );

        /// <summary>
        /// Sets valid to false, adds PropertyHandlerNotImplemented and returns -1 without touching
        /// the database; the long-dbId Write and Delete overloads likewise only report that code.
        /// </summary>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Upserts: it inserts through a stored procedure when no matching row is known, otherwise
        /// it overwrites the first match and submits it.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess AccessAPI = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = AccessAPI.GetDatabaseContext(contextId, ref result);

                // Starts empty so that, while measured-model serialization skips the lookup below,
                // the insert branch is always taken.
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
                    // The insert runs as a stored procedure call on ctx, not through the
                    // change-tracked SubmitChanges path used by the update branch.
                    ctx.Sp_InsertLspIntegerProperty(propDescr, value, dbId, out id);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist, only the first returned row gets the new value.
                    props[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Nothing is rethrown, so the caller sees a failed insert or update only through
                // result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LspIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes every row with this name under LSP dbId, duplicates included; when nothing
        /// matches, SubmitChanges has nothing pending.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess AccessAPI = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = AccessAPI.GetDatabaseContext(contextId, ref result);

                // Rows are only marked here; the DELETE statements are issued by SubmitChanges
                // below.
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
        /// Neither SelectAllRows overload queries the table, and both return null, so callers must
        /// expect a null list.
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
