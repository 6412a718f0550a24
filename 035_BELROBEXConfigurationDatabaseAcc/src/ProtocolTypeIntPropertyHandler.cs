/*
 * Reads, writes and deletes named integer settings tied to a protocol type, matched by the
 * protocol type's integer id and the setting's description string. Reads by id use only the
 * per-context cache from CacheManager, while writes and deletes get a context from ConfigDbAccess
 * and work on the database table. A write updates the first matching row or inserts a new one
 * through a stored procedure, and its elapsed time is logged. Failed reads return -1 and failures
 * of any kind are added to the caller's result and logged instead of being thrown. The long-id
 * overloads and SelectAllRows do no database work.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolTypeIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Because the field is static, this query is compiled once for the type and reused by
        /// Write, so it is not translated again on each call. It returns rows linked to protocol
        /// type dbId with description propDescr.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Integer_Property>> compiledGetIntProps =
            CompiledQuery.Compile<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Integer_Property>>(
                   (ctx, dbId, propDescr) => ctx.Belrobex_Protocol_Type_Integer_Properties.Where(i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Int_Descr == propDescr)
        );

        #region PropertyHandler members
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Matches the loaded row by description and converts its stored value to int with an
            // explicit cast.
            return GetPropertyValue<Belrobex_Protocol_Type_Integer_Property>(properties, p => p.Prop_Type_Int_Descr == name, p => (int)p.Prop_Type_Int_Value, ref result);
        }

        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            try
            {
                // Unlike Write and Delete, this does not open a database context. It filters the
                // cached table for contextId in memory and ignores rowId.
                List<Belrobex_Protocol_Type_Integer_Property> props = CacheManager.GetTableFromCache<Belrobex_Protocol_Type_Integer_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Protocol_Types == dbId
                        && i.Prop_Type_Int_Descr == propDescr).ToList();

                // Exactly one match is required. For example, two rows with the same id and
                // description fall through to the not-found branch and return -1.
                if (props.Count == 1)
                {
                    valid = true;
                    return (int)props[0].Prop_Type_Int_Value;
                }
                else
                {
                    // -1 is returned as a sentinel, but it could also be a stored value; only valid
                    // and result tell the two cases apart.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocolTypeProperty value not found {0} for protocol {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                // Any exception from the cache lookup or the filter ends here. The method returns
                // -1 with valid false, and the inner exception's text is added when there is one.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::read", e.Message + " " + (e.InnerException!=null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException!=null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// The long-id overloads of Read, Write and Delete only add PropertyHandlerNotImplemented
        /// to result and log. This Read returns -1 with valid false.
        /// </summary>
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return -1;
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {

                // Times context creation, the query and the insert or update together. The time is
                // logged at Information level only when the write completes without an exception.
                Stopwatch sw = Stopwatch.StartNew();
                ConfigDbAccess ctx = new ConfigDbAccess();
                ConfigDatabaseDataContext belrobexDb = ctx.GetDatabaseContext(contextId, ref result);

                // Runs against the database rather than the cache, so the returned rows are
                // tracked and can be saved with SubmitChanges.
                List<Belrobex_Protocol_Type_Integer_Property> props = compiledGetIntProps(belrobexDb, dbId, propDescr).ToList();

                if(props.Count ==0)
                {
                    int? val = 0;
                    // No row exists yet, so the value is inserted through the stored procedure as
                    // an int, and the procedure's output in val is ignored. SubmitChanges is not
                    // called on this path.
                    belrobexDb.Sp_InsertProtocolTypeIntegerProperty(propDescr, value, dbId, out val);
                    belrobexDb.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first of any matching rows is changed. Duplicates keep their
                    // previous values.
                    props[0].Prop_Type_Int_Value = value;
                    belrobexDb.SubmitChanges();
                }

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, " ProtocolTypeIntPropertyHandler write : {0}", sw.ElapsedMilliseconds);

            }
            catch (System.Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess ctx = new ConfigDbAccess();
                ConfigDatabaseDataContext belrobexDb = ctx.GetDatabaseContext(contextId, ref result);

                // Queues every row matching id and description for deletion, so duplicates are
                // removed together. An empty match leaves SubmitChanges with nothing to do.
                foreach (Belrobex_Protocol_Type_Integer_Property i in belrobexDb.Belrobex_Protocol_Type_Integer_Properties.Where(i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Int_Descr == propDescr))
                {
                    belrobexDb.Belrobex_Protocol_Type_Integer_Properties.DeleteOnSubmit(i);
                }
                belrobexDb.SubmitChanges();
            }
            catch (System.Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::delete", e.Message + " " + (e.InnerException!=null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException!=null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Returns null rather than a list, so callers must test for null before using it.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");

            return null;
        }

        /// <summary>
        /// Returns null and only logs. result is left unchanged, unlike the long overload above.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");

            return null;
        }
        #endregion
    }
}
