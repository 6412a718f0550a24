/*
 * Reads, writes and deletes integer properties of an access-external-LAN entry, stored one row per
 * (Lnk_Belrobex_AccessExternalLans, Prop_Int_Descr) pair in the
 * Belrobex_Accessexternallan_Integer_Property table. Database reads filter a cached copy of that
 * table for the given context id, while writes and deletes open a data context from ConfigDbAccess
 * and query it directly. A write inserts through a stored procedure when no row exists, and
 * otherwise updates the row and calls SubmitChanges. In the database methods, failures are added
 * to the ref MethodResult and logged rather than thrown, and reads signal failure with -1. The
 * overloads taking a long id only add PropertyHandlerNotImplemented and return a sentinel.
 */
using BELROBEX.Common;
using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// The int type argument fixes the value type for every Read and Write overload in this
    /// handler.
    /// </summary>
    public class AccessExtLanIntPropertyHandler  : PropertyHandler<int>
    {
        #region Handling of INotifyPropertyChanged

        /// <summary>
        /// Reads from objects already in memory, not from the database: the base GetPropertyValue
        /// is given the row whose Prop_Int_Descr equals name and a converter that casts
        /// Prop_Int_Value to int.
        /// </summary>
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Accessexternallan_Integer_Property>(
                                                                properties,
                                                                p => p.Prop_Int_Descr == name,
                                                                p => (int)p.Prop_Int_Value,
                                                                ref result);
        }

        #endregion Handling of INotifyPropertyChanged

        #region Read from / Write to database

        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path here, including not-found and exception, so callers
            // must inspect result (or the -1 return) to detect failure.
            valid = true;

            try
            {
                // The filter runs in memory over the cached table, matching both the owning id and
                // the descriptor.
                List<Belrobex_Accessexternallan_Integer_Property> props =
                    Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Accessexternallan_Integer_Property>(contextId ,ref result)
                    .Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr)
                    .ToList();

                // Exactly one match is required; zero rows and duplicates are both reported as
                // propertyNotFound. For example, two rows for descriptor "X" on node 5 produce the
                // error and return -1.
                if (props.Count == 1)
                {
                    return (int)props[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetAccessExtLanProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The error text joins the exception message with the full inner exception, if
                // any, and is recorded both in result and in the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "AccessExtLanIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Compiled once per class and reused for any data context passed in; unlike the cached
        /// read above, it queries through that context, so Write sees the rows as they are in the
        /// database at call time.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_Integer_Property>> compiledGetAccessExtLanIntProps =
    CompiledQuery.Compile<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_Integer_Property>>((ctx, propDescr, dbId) =>
                ctx.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr));

        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Unlike the int overload, this one sets valid to false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configData = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configData.GetDatabaseContext(contextId, ref result);
                // ToList runs the query so that the returned rows are tracked by db and later
                // changes can be submitted.
                List<Belrobex_Accessexternallan_Integer_Property> props = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                // No existing row means an insert through the stored procedure; the value is
                // widened to long and the output row id is not used.
                if ( props.Count == 0)
                {
                    int? pOutRowId = 0;
                    db.Sp_InsertAccessExternalLanIntegerProperty(propDescr, (long)value, dbId, out pOutRowId);
                    // Only the insert branch sets StoredProcedureExecuted; the update branch
                    // relies on SubmitChanges instead.
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated; if duplicates exist, the others keep
                    // their old values.
                    props[0].Prop_Int_Value = value;
                    db.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "AccessExtLanIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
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
                ConfigDbAccess configData = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configData.GetDatabaseContext(contextId, ref result);

                // Every matching row, including duplicates, is marked for deletion; when nothing
                // matches, the loop body never runs.
                foreach (Belrobex_Accessexternallan_Integer_Property i in db.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr))
                {
                        db.Belrobex_Accessexternallan_Integer_Properties.DeleteOnSubmit(i);
                }

                // All marked deletions are sent in one SubmitChanges after the loop, so no row is
                // removed while the query is still being enumerated.
                db.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "AccessExtLanIntPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }

        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs and adds no error code to result before
        /// returning null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        #endregion Read from / Write to database
    }
}
