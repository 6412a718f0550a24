using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Quavanex.Linq;
using System.Linq.Expressions;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Implements the access to the TxCare database for Pseudo wire objects of type long.
    /// </summary>
    public class PseudoWireLongPropertyHandler : PropertyHandler<long>
    {
        /// <summary>
        /// Compiled once per AppDomain and shared by all instances; used by Write to find existing
        /// rows for one pseudo wire and property name without rebuilding the query each call.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Pseudowire_Integer_Property>> compiledGetPseudoWireIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Pseudowire_Integer_Properties.Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads a Pseudo wire property of type long from the TxCare database.
        /// </summary>
        /// <param name="contextId">The identifier of the database context.</param>
        /// <param name="propDescr">The name of the property to read (from propDescr).</param>
        /// <param name="dbId">The identifier of the record in the parent table.</param>
        /// <param name="rowId">The identifier of the sub-row in the parent record (unused for this handler).</param>
        /// <param name="result">The method result with the errorcode and message if any.</param>
        /// <returns>The value read from the database or -1 if it fails.</returns>
        public override long Read(Int32 contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is never set false on this path, so a missing row or an exception is reported
            // only through result and the -1 return.
            valid = true;
            try
            {
                // Reads go through the cache, which Write and Delete clear. Nothing here refreshes
                // it, so a direct database change stays unseen until the next clear.
                List<Belrobex_Pseudowire_Integer_Property> table = CacheManager.GetTableFromCache<Belrobex_Pseudowire_Integer_Property>(
                                                                                contextId, ref result).Where(i =>
                                                                                     i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr).ToList();

                // Exactly one match is required. Both zero and two or more rows for the same
                // pseudo wire and property fall into the error branch.
                if (table.Count == 1)
                {
                    return (long)table[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetPseudoWireProperty value not found {0} for pseudo wire {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                // The inner exception is appended in full (ToString, with its stack) because the
                // outer message from the data layer often hides the cause.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Unimplemented read. Only there to comply to the system all read operations have a dbId and a rowId.
        /// </summary>
        /// <returns>A 'null' value</returns>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Pseudo wires are addressed by int dbId only. This overload exists because the base
            // class requires it, and it always fails.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return -1;
        }

        /// <summary>
        /// Writes a Pseudo wire property of type long from the TxCare database.
        /// </summary>
        /// <param name="contextId">The identifier of the database context.</param>
        /// <param name="propDescr">The name of the property to read (the propDescr).</param>
        /// <param name="value">The value of the property to write.</param>
        /// <param name="valid">Sets the property as valid or invalid.</param>
        /// <param name="dbId">The identifier of the record in the config database (from Belrobex_Pseudowires table).</param>
        /// <param name="rowId">The identifier of the sub-row in the parent record (unused for this property).</param>
        /// <param name="result">The method result with the errorcode and message if any.</param>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfgDbaccess = new ConfigDbAccess();
                // A new ConfigDbAccess is created per call. The context comes from contextId, so
                // the lookup, the insert and the update all run on that one context.
                ConfigDatabaseDataContext ctx = cfgDbaccess.GetDatabaseContext(contextId, ref result, null);

                List<Belrobex_Pseudowire_Integer_Property> table = new List<Belrobex_Pseudowire_Integer_Property>();

                //To speed up things:
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    // While IsMeasuredModelSerializing is set, the lookup is skipped, so table
                    // stays empty and every write takes the insert branch below, even if a row
                    // already exists.
                    table = compiledGetPseudoWireIntProps(ctx, propDescr, dbId).ToList();
                }

                if (table.Count == 0)
                {
                    int? outreturnval = 0;
                    // A new row is added by the stored procedure rather than through the context,
                    // so SubmitChanges is not needed on this branch; outreturnval is not read
                    // afterwards.
                    ctx.Sp_InsertPseudoWireIntegerProperty(propDescr, value, dbId, out outreturnval);
                    // The flag is set on the context right after the procedure runs, on the insert
                    // branch only.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first is updated; the others keep their old
                    // values.
                    table[0].Prop_Int_Value = value;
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
                // Runs on success and on failure, so the next Read reloads the table instead of
                // returning rows from before this change.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        /// <summary>
        /// Unimplemented write. Only there to comply to the system all write operations have a int dbId and a rowId.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes ALL properties with propDescr for a pseudo wire.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfgDbaccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cfgDbaccess.GetDatabaseContext(contextId, ref result, null);

                // Each matching row is only queued for deletion while the query is enumerated; the
                // rows are removed together by the single SubmitChanges below.
                foreach (var row in from i in ctx.Belrobex_Pseudowire_Integer_Properties
                                     where i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Int_Descr == propDescr
                                     select i)
                {
                    ctx.Belrobex_Pseudowire_Integer_Properties.DeleteOnSubmit(row);               
                }

                // With no matching rows nothing is queued, and the method completes without error.
                ctx.SubmitChanges();
            }
            catch (System.Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireIntPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireIntPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
            finally
            {
                // Cleared even when the delete throws, so Read never serves rows removed by a
                // partly applied change.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Pseudowire_Integer_Property>();
            }
        }

        /// <summary>
        /// Unimplemented delete. Only there to comply to the system all delete operations have a dbId and a rowId.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(Int32 contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            // Returns null rather than an empty list; callers must check for null.
            return null;
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
