/*
 * Reads, writes and deletes signed integer properties of an LT link LSP, stored one row per
 * description in the Belrobex_Lt_Links_Lsps_Integer_Properties table. Reads by an Int32 id go
 * through the per-context table cache, while writes and deletes open a database context through
 * ConfigDbAccess and query the table directly. Failures are not thrown. Each one adds an error
 * code to the caller's MethodResult, logs a warning on the database tracer, and ends the method
 * with -1 or nothing. The overloads taking a long id, and both SelectAllRows overloads, do no data
 * access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LTLinksLspsIntPropertyHandler : PropertyHandler<Int32>
    {
        /// <summary>
        /// Compiled once and shared by every instance, this query selects the rows whose link
        /// column equals dbId and whose description equals propDescr. Write uses it to choose
        /// between update and insert.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, Int32, IQueryable<Belrobex_Lt_Links_Lsps_Integer_Property>> compiledGetLTLinksLspsIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, Int32 dbId) =>
            ctx.Belrobex_Lt_Links_Lsps_Integer_Properties.Where(i => (i.Lnk_Belrobex_LT_Links_Lsps == dbId) && (i.Prop_Int_Descr == propDescr)));

        /// <summary>
        /// Searches an already loaded property list instead of the database. The first delegate
        /// matches a row by description, the second converts its stored value to Int32, and the
        /// base class's GetPropertyValue applies them.
        /// </summary>
        public override Int32 Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Lt_Links_Lsps_Integer_Property>(properties,
                delegate(Belrobex_Lt_Links_Lsps_Integer_Property p)
                {
                    return p.Prop_Int_Descr == name;
                },
                delegate(Belrobex_Lt_Links_Lsps_Integer_Property p)
                {
                    return (Int32)(p.Prop_Int_Value);
                }, ref result);
        }

        public override Int32 Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path of this overload, including not-found and exception,
            // so success is known only from result and the return value.
            valid = true;

            try
            {
                var properties = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Lt_Links_Lsps_Integer_Property>(contextId, ref result);
                // Keys are built from the link id, a bar and the description, so dbId 42 with
                // description "Mode" is stored under "42|Mode". The lookup below must build its
                // key the same way.
                var dict = Quavanex.Linq.CacheManager.FromCacheDictionary(properties, x => x.Lnk_Belrobex_LT_Links_Lsps + "|" + x.Prop_Int_Descr, x => x.Prop_Int_Value);
                if (dict.ContainsKey(dbId + "|" + propDescr))
                    return (Int32)dict[dbId + "|" + propDescr];

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTLinksLpsProperty value not found {0} for node {1}", propDescr, dbId);
                // -1 also marks not-found, so a stored -1 can only be told apart from a missing
                // value by checking result.
                return -1;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTLinksLspsIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        public override Int32 Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This overload always marks the value invalid and returns -1 without touching the
            // cache or the database.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, Int32 value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext context = cda.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Lt_Links_Lsps_Integer_Property> link;
                // While the measured model is serializing, the lookup is skipped and the empty
                // list forces the insert branch, so an existing row is not updated in that mode.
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
                    // The new row is added by the stored procedure, not through the change set, so
                    // no SubmitChanges follows. The context's StoredProcedureExecuted flag is set
                    // instead.
                    context.Sp_InsertLTLinksLspsIntegerProperty(propDescr, value, dbId, out linkId);
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is changed. Any further rows with the same link
                    // id and description keep their old values.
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

        public override void Write(int contextId, string propDescr, Int32 value, bool valid, long dbId, string rowId, ref MethodResult result)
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
                // Every row matching the link id and description is queued for deletion and
                // removed by the single SubmitChanges. When nothing matches, nothing is queued and
                // no error code is added.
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
        /// Unlike the long overload, this one adds no error code to result, so the caller only
        /// receives null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
