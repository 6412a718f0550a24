/*
 * Reads, writes, deletes and lists string properties attached to network elements, where each
 * value is keyed by the element's parent link, a property description and a row id. Reads and row
 * listing filter a per-context table taken from CacheManager. Write and Delete open a database
 * context directly and then call CacheManager.ClearCacheForExceptionTable for this property type
 * in a finally block. The overloads taking a long id only record PropertyHandlerNotImplemented and
 * log an error. Failures are reported through the ref MethodResult and the log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using BELROBEX.Common;
using System.ComponentModel;
using Quavanex.Linq;
using System.Data.SqlClient;
using Devart.Data.Linq;
using Devart.Data.MySql;
using Devart.Data.MySql.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class NetworkElementStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Looks up by description alone in an already-loaded list, delegating to the base
        /// GetPropertyValue with a match predicate and a value selector.
        /// </summary>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Networkelement_String_Property>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, ref result);
        }

        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                // NetworkElements have a parent link, can have multiple props of the same type
                List<Belrobex_Networkelement_String_Property> propsFiltered = (from i in CacheManager.GetTableFromCache<Belrobex_Networkelement_String_Property>(contextId, ref result) where i.Lnk_Belrobex_NetworkElements == dbId
                                 && i.Prop_String_Descr == propDescr && i.Prop_String_Row_Id == rowId select i).ToList();

                // Exactly one row must match. Zero rows, or two rows sharing the same parent,
                // description and row id, both fall through to propertyNotFound with valid set to
                // false.
                if (propsFiltered.Count == 1)
                {
                    valid = propsFiltered[0].Prop_String_Valid;
                    return propsFiltered[0].Prop_String_Value;
                }
                else
                {
                    valid = false;
                    result.AddErrorCode(new DBMethodResult(BELROBEX.Common.DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetNetworkElementProperty value not found {0} for NetworkElement {1}", propDescr, dbId);
                }
            }
            catch (Exception e)
            {
                valid = false;
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementStringPropertyHandler::read", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementStringPropertyHandler::read {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }

            // Reached after a not-found result or an exception, and valid is false on both paths.
            return null;
        }

        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long-id read is not supported here, so it always returns null with valid false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Compiled once per type and reused by every Write call with whatever DataContext it is
        /// given. It filters on the same three keys that the cached Read uses.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_String_Property>> compiledGetNetworkElementStringPropsByRow =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr, string rowId) => from i in ctx.Belrobex_Networkelement_String_Properties where
                                       i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_String_Descr == propDescr && i.Prop_String_Row_Id == rowId select i);

        /// <summary>
        /// Upserts one value: it inserts when no row matches parent, description and row id, and
        /// otherwise updates the existing row.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "NetworkElement prop write {0} context: {1}", dbId, contextId);

            try
            {
                value = value == null ? "" : value; // do not store null, as null means not present

                ConfigDbAccess ctx = new ConfigDbAccess();
                // The context comes from ConfigDbAccess for the given contextId, not from the
                // cache, so the lookup below sees database rows.
                ConfigDatabaseDataContext db = ctx.GetDatabaseContext(contextId, ref result);

                // NetworkElements have a parent link, can have multiple props of the same type
                List<Belrobex_Networkelement_String_Property> props = compiledGetNetworkElementStringPropsByRow(db, dbId, propDescr, rowId).ToList();

                if (props.Count == 0)
                {
                    // Insert
                    int? output;
                    // valid is passed as an sbyte, so true becomes 1 and false becomes 0. The
                    // procedure's output value is received but not used.
                    db.Sp_InsertNetworkElementStringProperty(propDescr, value, Convert.ToSByte(valid), rowId, dbId, out output);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // Update
                    props[0].Prop_String_Valid = valid;
                    // Only the first match is changed, so any duplicate rows keep their old value
                    // and validity. SubmitChanges persists this tracked edit.
                    props[0].Prop_String_Value = value;

                    db.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementStringPropertyHandler::write", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }
            finally
            {
                // Runs whether the insert or update succeeded or threw, so the cache is cleared on
                // every Write call.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();
            }
        }

        /// <summary>
        /// The long-id write only records PropertyHandlerNotImplemented and writes nothing.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess ctx = new ConfigDbAccess();
                ConfigDatabaseDataContext db = ctx.GetDatabaseContext(contextId, ref result);

                // Queried against the database rather than the cache, so every matching row is
                // removed, duplicates included. With no matches, SubmitChanges has nothing to
                // delete.
                var list = from i in db.Belrobex_Networkelement_String_Properties
                                         where i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_String_Descr == propDescr && i.Prop_String_Row_Id == rowId
                                         select i;

                foreach (Belrobex_Networkelement_String_Property del in list)
                {
                    db.Belrobex_Networkelement_String_Properties.DeleteOnSubmit(del);
                }

                db.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementStringPropertyHandler::delete", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementStringPropertyHandler::delete {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
            }
            finally
            {
                // As in Write, the cache is cleared on both success and failure.
                CacheManager.ClearCacheForExceptionTable<Belrobex_Networkelement_String_Property>();
            }
        }

        /// <summary>
        /// The long-id delete is unsupported and leaves all rows untouched.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Unsupported for long parent links, and it returns null rather than an empty list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            try
            {
                // Regroups the whole cached table by parent link on every call before picking one
                // group.
                Dictionary<int, List<Belrobex_Networkelement_String_Property>> allPropsByNwElement = CacheManager.FromCacheDictionary((from x in CacheManager.GetTableFromCache<Belrobex_Networkelement_String_Property>(contextId, ref result)
                                                                                                   group x by x.Lnk_Belrobex_NetworkElements), g => g.Key, g => g.ToList());

                if (allPropsByNwElement.ContainsKey(parentLink))
                {
                    // Returns the row ids whose description matches, in the group's order. For
                    // example, rows for parent 7 with description "A" and row ids "1" and "2"
                    // yield ["1", "2"]. Repeated row ids appear repeatedly.
                    return (from x in allPropsByNwElement[parentLink] where x.Prop_String_Descr.Equals(propDescr) select x.Prop_String_Row_Id).ToList();
                }

                // An unknown parent gives an empty list, so null from this method signals only an
                // exception.
                return new List<string>();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementStringPropertyHandler::SelectAllRows", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementStringPropertyHandler::SelectAllRows {0}", e.Message + " " + (e.InnerException == null ? "" : e.InnerException.ToString()));
                return null;
            }
        }
    }
}
