/*
 * Reads, writes and deletes ulong-valued pseudo-wire properties by implementing
 * PropertyHandler<ulong>. The values are kept in the Belrobex_Pseudowire_Integer_Property table,
 * where a row is found by its pseudo-wire link (dbId) and property description. Reads filter
 * CacheManager's cached copy of that table, while writes and deletes work through a data context
 * from ConfigDbAccess and then clear the cache for that table in a finally block. Only the int
 * dbId overloads do real work; the long dbId overloads and both SelectAllRows return defaults. No
 * exception escapes: errors are added to the ref MethodResult and logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Quavanex.Linq;
using System.Linq.Expressions;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class PseudoWireULongPropertyHandler : PropertyHandler<ulong>
    {
        /// <summary>
        /// Built once for the type and used only by Write, it returns the database rows for one
        /// pseudo wire and property description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Pseudowire_Integer_Property>> compiledGetPseudoWireIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Pseudowire_Integer_Properties.Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr));
        

        /// <summary>
        /// valid is set to true even when the property is missing or an exception occurs. Failure
        /// returns 0, so callers must inspect result to tell a stored 0 from an error.
        /// </summary>
        public override ulong Read(Int32 contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                // The filter runs in memory over the cached list rather than as a database query.
                List<Belrobex_Pseudowire_Integer_Property> table = CacheManager.GetTableFromCache<Belrobex_Pseudowire_Integer_Property>(
                                                                                contextId, ref result).Where(i =>
                                                                                     i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr).ToList();

                // Exactly one match is required. Zero rows and duplicate rows both end up in the
                // propertyNotFound branch.
                if (table.Count == 1)
                {
                    // The explicit cast does not reject negative stored values. In the default
                    // unchecked context, a stored -1 comes back as 18446744073709551615.
                    return (ulong)table[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetPseudoWireProperty value not found {0} for pseudo wire {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// This overload only records PropertyHandlerNotImplemented; it reports valid as false and
        /// returns 0.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return 0;
        }

        /// <summary>
        /// The valid argument is ignored. The method updates the existing row if there is one, and
        /// otherwise inserts a new row through a stored procedure.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfgDbaccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cfgDbaccess.GetDatabaseContext(contextId, ref result, null);

                // The list starts empty so that, when IsMeasuredModelSerializing is set and the
                // lookup is skipped, the write always takes the insert path.
                List<Belrobex_Pseudowire_Integer_Property> table = new List<Belrobex_Pseudowire_Integer_Property>();

                //To speed up things:
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    table = compiledGetPseudoWireIntProps(ctx, propDescr, dbId).ToList();                    
                }

                // The stored procedure's out value is never examined. StoredProcedureExecuted is
                // set on the context after the call.
                if (table.Count == 0)
                {
                    int? outreturnval = 0;
                    // Convert.ToInt64 throws OverflowException for values above
                    // 9223372036854775807, such as ulong.MaxValue. The catch block turns that into
                    // a generalExceptionInMethod entry, and nothing is written.
                    ctx.Sp_InsertPseudoWireIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out outreturnval);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first one is changed before SubmitChanges
                    // persists it.
                    table[0].Prop_Int_Value = Convert.ToInt64(value);
                    ctx.SubmitChanges();
                }
            }
            catch (System.Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
            finally
            {
                // This runs on both success and failure, so the cache is cleared even after a
                // failed write.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Every row matching dbId and propDescr is marked for deletion and removed in a single
        /// SubmitChanges. When nothing matches, nothing is deleted and no error is added.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfgDbaccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cfgDbaccess.GetDatabaseContext(contextId, ref result, null);

                foreach (var row in from i in ctx.Belrobex_Pseudowire_Integer_Properties
                                     where i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr
                                     select i)
                {
                    ctx.Belrobex_Pseudowire_Integer_Properties.DeleteOnSubmit(row);               
                }
                ctx.SubmitChanges();
            }
            catch (System.Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireIntPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireIntPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
            finally
            {
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        /// <summary>
        /// This overload only records PropertyHandlerNotImplemented and logs it; the database is
        /// not touched.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// It returns null after adding PropertyHandlerNotImplemented to result.
        /// </summary>
        public override List<string> SelectAllRows(Int32 contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs and adds nothing to result, so the caller
        /// receives null with no error code.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
