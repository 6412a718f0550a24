/*
 * Reads, writes and deletes named string properties attached to one LT links LSPs row, keyed by an
 * int id and a property description. Reads use the CacheManager table cache for the given context,
 * while Write and Delete query the live table through a context from ConfigDbAccess. Write inserts
 * through a stored procedure when no matching row exists, or when a measured model is serializing,
 * and otherwise updates the first match. Long-id overloads and the long SelectAllRows record
 * PropertyHandlerNotImplemented, and errors go into MethodResult and the Database log rather than
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LTLinksLspsStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Static compiled query shared by all calls to Write. It filters on both the link id and
        /// the description, and the caller takes the first row when there are several.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Links_Lsps_String_Property>> compiledGetLTLinksLspsStringProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) => ctx.Belrobex_Lt_Links_Lsps_String_Properties.Where(i => i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_String_Descr == propDescr));

        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Looks the value up in an in-memory property list by description only, with no
            // database access.
            return GetPropertyValue<Belrobex_Lt_Links_Lsps_String_Property>(properties, p => (p.Prop_String_Descr == name), p => p.Prop_String_Value, ref result);
        }

        /// <summary>
        /// Returns the value only when exactly one cached row matches. With zero or several matches
        /// it records propertyNotFound and returns null. Because a stored value may itself be null,
        /// result must be checked to tell the two apart. valid stays true on every path, and rowId
        /// is unused.
        /// </summary>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                var props = CacheManager.GetTableFromCache<Belrobex_Lt_Links_Lsps_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_String_Descr == propDescr).ToList();

                if (props.Count == 1)
                {
                    return props[0].Prop_String_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLTLinksLspsProperty value not found {0} for LT links Lsps {1}", propDescr, dbId);

                return null;
            }
            catch (Exception e)
            {
                // The message combines the exception text with the inner exception's full
                // ToString, or a trailing space if there is none.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetLTLinksLspsProperty::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLTLinksLspsProperty::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

                return null;
            }
        }

        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return null;
        }

        /// <summary>
        /// Example: Write("Label", "A", 7) with no row for 7 and "Label" inserts one through the
        /// procedure. Calling it again with "B" finds that row, overwrites its value and submits.
        /// valid and rowId are ignored.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var b = new ConfigDbAccess();
                var ctx = b.GetDatabaseContext(contextId, ref result, null);
                var stringProps = new List<Belrobex_Lt_Links_Lsps_String_Property>();

                // Skipping the lookup during measured model serialization forces the insert
                // branch, whatever rows already exist.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    stringProps = compiledGetLTLinksLspsStringProps(ctx, propDescr, dbId).ToList();
                }

                if (stringProps.Count == 0)
                {
                    int? dbIdObj = 0;
                    // The string is passed to the procedure unchanged, including null.
                    ctx.Sp_InsertLTLinksLspsStringProperty(propDescr, value, dbId, out dbIdObj); // store to database
                    // Flags on the context that a stored procedure has been executed.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first of several matching rows is updated.
                    stringProps[0].Prop_String_Value = value; // update
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }


        /// <summary>
        /// Queues every row with this link id and description for deletion and commits once. An
        /// empty match still calls SubmitChanges, with no change.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var b = new ConfigDbAccess();
                var ctx = b.GetDatabaseContext(contextId, ref result, null);

                foreach (Belrobex_Lt_Links_Lsps_String_Property forDelete in ctx.Belrobex_Lt_Links_Lsps_String_Properties.Where(i => i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_String_Descr == propDescr))
                {
                    ctx.Belrobex_Lt_Links_Lsps_String_Properties.DeleteOnSubmit(forDelete);
                }
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTlinksLspsPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTlinksLspsPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This overload only logs and returns null; it adds nothing to result, unlike the long
        /// version.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

    }
}
