/*
 * Reads, writes and deletes named boolean settings tied to a protocol type, matched by the
 * protocol type's integer id and the setting's description string. Reads by id filter the
 * per-context table cached by CacheManager, while writes and deletes get a database context from
 * ConfigDbAccess and work on the table directly. A write updates the first matching row through
 * change tracking, or inserts a row through a stored procedure when none exists. Errors in the
 * id-based overloads are caught, added to the caller's result as a DBMethodResult and logged, and
 * the method returns normally. The long-id overloads and SelectAllRows do no database work.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolTypeBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Because the field is static, the query is compiled once for the type and reused by every
        /// Write call, so it is not translated again each time. It returns rows whose protocol type
        /// link equals dbId and whose description equals propDescr.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Bool_Property>> compiledGetProtocolTypeBoolProps =
            CompiledQuery.Compile<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Bool_Property>>(
                   (ctx, dbId, propDescr) => ctx.Belrobex_Protocol_Type_Bool_Properties.Where(i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Bool_Descr == propDescr)
        );
    
        #region PropertyHandler members
        /// <summary>
        /// Looks the value up in property objects the caller has already loaded, picking the row
        /// whose description equals name. GetPropertyValue decides how a missing row is reported.
        /// </summary>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Protocol_Type_Bool_Property>(properties, p => p.Prop_Type_Bool_Descr == name, p => p.Prop_Type_Bool_Value, ref result);
        }

        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            try
            {
                ConfigDbAccess ctx = new ConfigDbAccess();
                ctx.GetDatabaseContext(contextId, ref result);

                // The cached table is filtered in memory by protocol type id and description.
                // rowId is not used in the match.
                List<Belrobex_Protocol_Type_Bool_Property> props = CacheManager.GetTableFromCache<Belrobex_Protocol_Type_Bool_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Protocol_Types == dbId
                        && i.Prop_Type_Bool_Descr == propDescr).ToList();

                // Only exactly one match counts as found. No match, or two or more duplicate rows,
                // both go to the not-found branch.
                if (props.Count == 1)
                {
                    valid = true;
                    return props[0].Prop_Type_Bool_Value;
                }
                else
                {
                    // valid stays false on this path, so callers can check valid or result to
                    // tell a missing setting from a stored false.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocolTypeProperty value not found {0} for protocol {1}", propDescr, dbId);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                // Any exception, including one from context or cache setup, ends here. The method
                // returns false with valid still false, and the inner exception's full text is
                // appended to the message when there is one.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeBoolPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeBoolPropertyHandler::read {0}", e.Message + " " + (e.InnerException!=null ? e.InnerException.ToString() : ""));
                return false;
            }
        }

        /// <summary>
        /// The long-id overloads of Read, Write and Delete only add PropertyHandlerNotImplemented
        /// to result and log. No row is read or changed, and this Read returns false with valid
        /// false.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return false;
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess ctx = new ConfigDbAccess();
                ConfigDatabaseDataContext belrobexDb = ctx.GetDatabaseContext(contextId, ref result);

                // Queried live from the database rather than the cache, so the rows are tracked by
                // belrobexDb and a change to them can be saved with SubmitChanges below.
                List<Belrobex_Protocol_Type_Bool_Property> props = compiledGetProtocolTypeBoolProps(belrobexDb, dbId, propDescr).ToList();

                // No row exists yet, so one is inserted through the stored procedure. The boolean
                // is passed as a signed byte, so true becomes 1 and false becomes 0. The output id
                // written to val is not read afterwards.
                if (props.Count == 0)
                {
                    int? val = 0;
                    belrobexDb.Sp_InsertProtocolTypeBoolProperty(propDescr, Convert.ToSByte(value), dbId, out val);
                    // Sets the context's StoredProcedureExecuted flag after the insert. This path
                    // does not call SubmitChanges.
                    belrobexDb.StoredProcedureExecuted = true;
                }
                else
                {
                    // When there are one or more matches, only the first row is updated. Any
                    // duplicate rows keep their old values.
                    props[0].Prop_Type_Bool_Value = value;
                    belrobexDb.SubmitChanges();
                }
            }
            catch (System.Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeBoolPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeBoolPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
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

                // Every matching row is queued for deletion, so duplicates are all removed. If
                // nothing matches, SubmitChanges has nothing to send.
                foreach (Belrobex_Protocol_Type_Bool_Property i in belrobexDb.Belrobex_Protocol_Type_Bool_Properties.Where(i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Bool_Descr == propDescr))
                {
                    belrobexDb.Belrobex_Protocol_Type_Bool_Properties.DeleteOnSubmit(i);
                }
                belrobexDb.SubmitChanges();
            }
            catch (System.Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeBoolPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeBoolPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Returns null rather than a list, so callers must check for null before using the result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");

            return null;
        }
        /// <summary>
        /// Like the long overload it returns null, but it only logs and leaves result unchanged, so
        /// only the null return shows that nothing was selected.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");

            return null;
        }
        #endregion
    }
}
