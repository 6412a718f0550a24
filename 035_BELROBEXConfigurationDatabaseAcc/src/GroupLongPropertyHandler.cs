using System;

using System.Linq;

using BELROBEX.Common;
using System.Collections.Generic;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Implementation of the IPropertyHandler interface for working with a Group property with long type.
    /// </summary>
    public class GroupLongPropertyHandler: PropertyHandler<long>
    {
        #region Fields

        /// <summary>
        /// compiled select of group int property by property description and db id
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int,IQueryable<Belrobex_Group_Integer_Property>> compiledGetGroupIntProps =
        CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) => (from i in ctx.Belrobex_Group_Integer_Properties where i.Lnk_Belrobex_Group == dbId &&
        i.Prop_Int_Descr == propDescr select i));

        #endregion

        #region Public Methods

        /// <summary>
        /// Retrieves the value of the group property, configured to this properties handler instance.
        /// </summary>
        /// <param name="contextId">The database context descriptor.</param>
        /// <param name="propDescr">Description of the property.</param>
        /// <param name="dbId">The group identifier.</param>
        /// <param name="rowId">The set this property instance belongs to.</param>
        /// <param name="valid">Validity information of the returned value.</param>
        /// <param name="result">Here any detailed information of the operation is returned.</param>
        /// <returns></returns>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path of this overload, including not-found and exception,
            // so callers must check result for errors rather than valid.
            valid = true;
            try
            {
                // A fresh accessor and data context are built on each call; no context is kept
                // between calls on this handler.
                ConfigDbAccess dbi = new ConfigDbAccess();

                // The null third argument and the result passed by ref go straight to
                // GetDatabaseContext, so any error it records lands in the caller's result before
                // the query runs.
                ConfigDatabaseDataContext context = dbi.GetDatabaseContext(contextId,
                ref result,
                null);

                // ToList runs the compiled query once, so the count test and the returned value
                // come from the same snapshot of rows for this group and description.
                List<Belrobex_Group_Integer_Property> groupProps = compiledGetGroupIntProps.Invoke(context, propDescr, dbId).ToList<Belrobex_Group_Integer_Property>();

                // Only exactly one matching row counts as a value. Zero rows and duplicate rows
                // are both reported as not found.
                if (groupProps.Count == 1)
                {
                    return groupProps[0].Prop_Int_Value;
                }

                // The error carries the description and group id so the failing lookup can be
                // identified from the caller's result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGroupProperty value not found {0} for node {1}", propDescr, dbId);
                // -1 marks failure here but can also be a stored value, so the returned number
                // alone does not show whether the read succeeded.
                return -1;
            }
            catch (Exception e)
            {
                // The inner exception is appended in full, because provider errors often carry the
                // useful database message only there.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GroupIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                // Exceptions are never rethrown; the caller learns of them only through result and
                // the log.
                return -1;
            }
        }

        /// <summary>
        /// Reading of long type value is not supported for this property type. Calling it will cause error.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This overload never touches the database; it only reports Unsupported and returns -1
            // with valid set to false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Writes the value to a group property, represented by this properties hander instance.
        /// </summary>
        /// <param name="contextId">The database context descriptor.</param>
        /// <param name="propDescr">Description of the property.</param>
        /// <param name="value">Value to write</param>
        /// <param name="valid"> Validity information of the value.</param>
        /// <param name="dbId">The group identifier.</param>
        /// <param name="rowId">The property set this property belongs to.</param>
        /// <param name="result">Here any detailed information of the operation is returned.</param>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // As in Read, every write opens its own context, so changes from other calls are
                // not tracked here.
                ConfigDbAccess dbi = new ConfigDbAccess();

                ConfigDatabaseDataContext context = dbi.GetDatabaseContext(contextId,
                ref result,
                null);

                // Reading the rows first decides between insert and update.
                List<Belrobex_Group_Integer_Property> group_props = compiledGetGroupIntProps.Invoke(context, propDescr, dbId).ToList<Belrobex_Group_Integer_Property>();

                // With no row, the stored procedure inserts one. The id it hands back is not used
                // afterwards.
                if (group_props.Count == 0)
                {
                    int? id = 0;
                    context.Sp_InsertGroupIntegerProperty(propDescr, value, dbId, out id);
                    // The context is flagged after the procedure call.
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicate rows exist, only the first in query order is updated, and
                    // SubmitChanges sends just that change.
                    group_props[0].Prop_Int_Value = (long)value;
                    context.SubmitChanges();
                }
            }

            catch (Exception e)
            {
                // Failures from the insert or from SubmitChanges end here, so a partial write is
                // reported only through result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GroupIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

            }
        }

        /// <summary>
        /// Writing of long type value is not supported for this property type. Calling it will cause error.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // No database work is done for a long group id; the call only records Unsupported and
            // logs.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes the described property for the operative group.
        /// </summary>
        /// <param name="contextId">The database context descriptor.</param>
        /// <param name="propDescr">Description of the property.</param>
        /// <param name="rowId"></param>
        /// <param name="dbId">The group identifier.</param>
        /// <param name="result">Here any detailed information of the operation is returned.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Delete also works on its own context, so only rows loaded in this call are
                // marked for removal.
                ConfigDbAccess dbi = new ConfigDbAccess();

                ConfigDatabaseDataContext context = dbi.GetDatabaseContext(contextId,
                 ref result,
                 null);

                // Every matching row is marked, so duplicates for the same group and description
                // are all removed. No match leaves nothing to delete, and the call still succeeds.
                foreach (var prop in context.Belrobex_Group_Integer_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Int_Descr == propDescr))
                {
                    context.Belrobex_Group_Integer_Properties.DeleteOnSubmit(prop);
                }
                // All deletions go to the database in one SubmitChanges after the loop; nothing is
                // removed while enumerating.
                context.SubmitChanges();
            }
            catch (Exception e)
            {

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GroupIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }

        }

        /// <summary>
        /// Deleting of long type value is not supported for this property type. Calling it will cause error.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Unsupported for a long group id; nothing is deleted.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Not supported for this property type. Always return null.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="parentLink"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Row listing is not available for this property type; callers get null, not an empty
            // list.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Not supported for this property type. Always return null.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="parentLink"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This int overload also returns null, and only logs.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion

    }

}
