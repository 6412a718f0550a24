using System;

using System.Linq;

using BELROBEX.Common;
using System.Collections.Generic;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Implementation of the IPropertyHandler interface for working with a Group property with ulong type.
    /// </summary>
    public class GroupULongPropertyHandler: PropertyHandler<ulong>
    {
        #region Fields

        /// <summary>
        /// compiled select of group int property by property description and db id
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Group_Integer_Property>> compiledGetGroupIntProps =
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
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)

        {
            // As in the signed handler, valid stays true even when the read fails; the error is
            // found only in result.
            valid = true;
            try
            {
                // A new context per call; nothing is cached between reads.
                ConfigDbAccess dbi = new ConfigDbAccess();

                ConfigDatabaseDataContext context = dbi.GetDatabaseContext(contextId,
                ref result,
                null);

                // The column holds a signed 64-bit value, so unsigned values share storage with
                // the signed handler's rows.
                List<Belrobex_Group_Integer_Property> groupProps = compiledGetGroupIntProps.Invoke(context, propDescr, dbId).ToList<Belrobex_Group_Integer_Property>();

                // Only a single match is accepted; zero or several rows are reported as not found.
                if (groupProps.Count == 1)
                {
                    // The cast to ulong reinterprets the bits in an unchecked context: a stored -1
                    // reads back as 18446744073709551615, and long.MinValue reads back as
                    // 9223372036854775808.
                    return (ulong)groupProps[0].Prop_Int_Value;
                }

                // Same not-found error as the signed handler, carrying description and group id.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGroupProperty value not found {0} for node {1}", propDescr, dbId);
                // 0 marks failure but is also a valid stored value, so check result to tell them
                // apart.
                return 0;
            }
            catch (Exception e)
            {
                // The inner exception text is appended for the database provider's detail.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GroupIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                // Exceptions are swallowed; the caller sees 0 plus the recorded error.
                return 0;
            }
        }

        /// <summary>
        /// Reading of ulong type value is not supported for this property type. Calling it will cause error.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Long group ids are rejected without a database call; the returned 0 comes with valid
            // set to false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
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
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Each write builds its own context, so it runs independently of other handler
                // calls.
                ConfigDbAccess dbi = new ConfigDbAccess();

                ConfigDatabaseDataContext context = dbi.GetDatabaseContext(contextId,
                ref result,
                null);

                // An existing row means update; no row means insert through the stored procedure.
                List<Belrobex_Group_Integer_Property> group_props = compiledGetGroupIntProps.Invoke(context, propDescr, dbId).ToList<Belrobex_Group_Integer_Property>();
                if (group_props.Count == 0)
                {
                    int? id = 0;
                    // Convert.ToInt64 is checked. Values above long.MaxValue (9223372036854775807)
                    // throw OverflowException, which the catch below turns into a recorded error,
                    // and nothing is written.
                    context.Sp_InsertGroupIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out id);
                    // Flag set on the context after the procedure call; the returned id is not
                    // used.
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // The same checked conversion applies on update. With duplicate rows only the
                    // first is changed.
                    group_props[0].Prop_Int_Value = Convert.ToInt64(value);
                    context.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Overflow and database failures both arrive here and are reported under the same
                // general error code.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GroupIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

            }
        }

        /// <summary>
        /// Writing of ulong type value is not supported for this property type. Calling it will cause error.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Long group ids are unsupported; the call only records the error and logs.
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
                // Delete uses a fresh context and removes only rows it loads itself.
                ConfigDbAccess dbi = new ConfigDbAccess();

                ConfigDatabaseDataContext context = dbi.GetDatabaseContext(contextId,
                 ref result,
                 null);

                // All rows for this group and description are marked, duplicates included. An
                // empty match is not an error.
                foreach (var prop in context.Belrobex_Group_Integer_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Int_Descr == propDescr))
                {
                    context.Belrobex_Group_Integer_Properties.DeleteOnSubmit(prop);
                }
                // A single SubmitChanges after the loop issues every delete; the collection is
                // never altered while it is enumerated.
                context.SubmitChanges();
            }
            catch (Exception e)
            {

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GroupIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GroupIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }

        }

        /// <summary>
        /// Deleting of ulong type value is not supported for this property type. Calling it will cause error.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Nothing is deleted for a long group id; only Unsupported is recorded.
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
            // Listing rows is not offered by this handler; callers receive null.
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
            // The int overload likewise returns null after logging.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion


    }
}
