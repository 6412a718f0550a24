using System.Collections.Generic;
using System.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    using Devart.Data.Linq;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Linq.Expressions;

    /// <summary>
    /// Implementation of LSP string property handler.
    /// </summary>
    public class LspStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Compiled once per type and shared by all instances, so repeated writes skip translating
        /// the expression tree again. It reads the live database through the given context, not the
        /// cache, so the row it returns is tracked and can be updated by SubmitChanges.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lsp_String_Property>>
            compiledGetLspStringProps =
                CompiledQuery.Compile(
                    (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                        ctx.Belrobex_Lsp_String_Properties.Where(
                            i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_String_Descr == propDescr));

        #region GetPropertyValue methods
        /// <summary>
        /// Get's the String property value from the input properties list.
        /// </summary>
        /// <param name="name">The lsp property description.</param>
        /// <param name="properties">List of properties as input.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        /// <returns>Value of the Property.</returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Looks only in the supplied in-memory list, matching on the description alone; the
            // database and the link id play no part here.
            return GetPropertyValue<Belrobex_Lsp_String_Property>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, ref result);
        }
        #endregion

        #region Read methods
        /// <summary>
        /// Read the String property value for given property description 
        /// and the cs table id to which the property belongs.
        /// </summary>
        /// <param name="contextId">The context ID to use.</param>
        /// <param name="propDescr">The description of the link property to read.</param>
        /// <param name="dbId">The Db_Id of the link with which the property is associated.</param>
        /// <param name="rowId">Id of the row for the external cs table.</param>
        /// <param name="valid">Bool indicating the validity of returned value.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        /// <returns>Value of the cs property.</returns>
        public override string Read(
            int contextId,
            string propDescr,
            int dbId,
            string rowId,
            out bool valid,
            ref MethodResult result)
        {
            // valid is always reported as true, even when the lookup fails or throws; callers must
            // check result or a null return to detect a miss.
            valid = true;
            try
            {
                // Filters the cached copy of the table, so a value written in this context may not
                // appear here until the cache is refreshed.
                var str = CacheManager.GetTableFromCache<Belrobex_Lsp_String_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_String_Descr == propDescr).ToList();

                // Error handling: When row does not exist in the table we should detect this
                // and return a specific error. However when there are more than 1 rows that match
                // this criterium then we are in a very bad situation which is not possible on a
                // correctly configured and created DB. Nevertheless we may not crash and thus 
                // need to check this condition. This would most likely be a software bug which
                // means that wrong data got inserted. Cross Fingers that this doesn't happen.
                if (str.Count == 1)
                {
                    // Only an exact single match counts as found. Zero rows and duplicate rows
                    // both fall through to the error branch below.
                    return str[0].Prop_String_Value;
                }
                else
                {
                    // The same error code is used for a missing row and for duplicates, so the two
                    // cases cannot be told apart from result alone.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error,
                        "GetLspProperty value not found {0} for Lsp {1}", propDescr, dbId);
                    // null means "no value" to callers; a stored null string cannot be told apart
                    // from a missing row by the return value.
                    return null;
                }
            }
            catch (Exception e)
            {
                // Exceptions are turned into an error code and a log entry instead of being
                // rethrown; the inner exception text is appended when present.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetLspProperty::read",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetLspProperty::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Only int ids are supported by this handler; the long overload reports an invalid key and
        /// returns no value.
        /// </summary>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Read with long dbId not implemented for this handler");
            return null;
        }
        #endregion

        #region Write methods
        /// <summary>
        /// Write the property name given to the assoicated value for the imput external cs table.
        /// </summary>
        /// <param name="contextId">The Context Id.</param>
        /// <param name="propDescr">The description of the link property to which the the value has to be written.</param>
        /// <param name="value">Value of the property.</param>
        /// <param name="valid">Bool indicating the validity of the value to be stored.</param>
        /// <param name="dbId">The Db_ID of the link to which the property has to be associated with.</param>
        /// <param name="rowId">Id of the row for the external cs table.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        public override void Write(
            int contextId,
            string propDescr,
            string value,
            bool valid,
            int dbId,
            string rowId,
            ref MethodResult result)
        {
            try
            {
                var cdb = new ConfigDbAccess();
                var ctx = cdb.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Lsp_String_Property> propertiesForLsp = new List<Belrobex_Lsp_String_Property>();
                // While the measured model is serializing, the database lookup is skipped and the
                // list stays empty, so every write takes the insert path below.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                   // The compiled query has the same filter as Read, so both agree on which row
                   // belongs to a description and link id.
                   propertiesForLsp = compiledGetLspStringProps(ctx, propDescr, dbId).ToList();
                }

                if (propertiesForLsp.Count == 0)
                {
                    int? result2 = 0;
                    // A new row is created through the stored procedure rather than
                    // InsertOnSubmit, so no SubmitChanges is needed on this path. The procedure's
                    // output value is not checked.
                    ctx.Sp_InsertLspStringProperty(propDescr, value, dbId, out result2);
                    // Records on the context that a stored procedure ran, for code that inspects
                    // this flag later.
                    ctx.StoredProcedureExecuted = true;
                }

                // property exists
                else
                {
                    // When duplicates exist, only the first returned row is updated and the others
                    // keep their old values.
                    propertiesForLsp[0].Prop_String_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // The error code says reading failed even though this is a write; the message text
                // names the write method.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "LspStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "LspStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long ids are rejected with an invalid-key error and nothing is written.
        /// </summary>
        public override void Write(
            int contextId,
            string propDescr,
            string value,
            bool valid,
            long dbId,
            string rowId,
            ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Write with long dbId not implemented for this handler");
        }
        #endregion

        #region Delete methods
        /// <summary>
        /// Delete the property name given for the assoicated value for the imput external cs table.
        /// </summary>
        /// <param name="contextId">The Context Id.</param>
        /// <param name="propDescr">The name of the link property which has to be deleted.</param>
        /// <param name="dbId">Id of the row for the external cs table.</param>
        /// <param name="rowId">Id of the row for the external cs table.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        public override void Delete(
            int contextId,
            string propDescr,
            int dbId,
            string rowId,
            ref MethodResult result)
        {
            try
            {
                var cdb = new ConfigDbAccess();
                var ctx = cdb.GetDatabaseContext(contextId, ref result);
                // Deletes every matching row, so duplicates are removed together. When nothing
                // matches, SubmitChanges below runs with no changes.
                foreach (Belrobex_Lsp_String_Property row in ctx.Belrobex_Lsp_String_Properties.Where(
                    i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_String_Descr == propDescr))
                {
                    ctx.Belrobex_Lsp_String_Properties.DeleteOnSubmit(row);
                }

                // A single submit sends all queued deletes, so they succeed or fail together.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "LspPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "LspPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(
            int contextId,
            string propDescr,
            long dbId,
            string rowId,
            ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Delete with long dbId not implemented for this handler");
        }
        #endregion

        #region SelectAll Methods
        /// <summary>
        /// Not supported here; it adds an invalid-key error and returns null instead of an empty
        /// list.
        /// </summary>
        public override List<string> SelectAllRows(
            int contextId,
            string propDescr,
            long parentLink,
            ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "SelectAllRows not implemented for this handler");
            return null;
        }

        public override List<string> SelectAllRows(
            int contextId,
            string propDescr,
            int parentLink,
            ref MethodResult result)
        {
            // Unlike the long overload, this one only logs and adds no error code, so result shows
            // success while null is returned.
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion

    }
}
