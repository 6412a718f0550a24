using System.Collections.Generic;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    using BELROBEX.Common;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using Devart.Data.Linq;
    using Quavanex.Linq;

    /// <summary>
    /// Implementation of LSP bool property handler.
    /// </summary>
    public class LspBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled once and shared by all instances. It reads the live database rather than the
        /// cache, so the row it returns is tracked for the update in Write.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lsp_Bool_Property>>
            compiledGetLspBoolProps =
                CompiledQuery.Compile(
                    (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                        ctx.Belrobex_Lsp_Bool_Properties.Where(
                            i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Bool_Descr == propDescr));

        #region GetPropertyValue methods
        /// <summary>
        /// Get's the Bool property value from the input properties list.
        /// </summary>
        /// <param name="name">The lsp property description.</param>
        /// <param name="properties">List of properties as input.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        /// <returns>Value of the Property.</returns>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Matches by description within the given in-memory list only; no database access
            // happens.
            return GetPropertyValue<Belrobex_Lsp_Bool_Property>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, ref result);
        }
        #endregion

        #region Read methods

        /// <summary>
        /// Read the Bool property value for given property description 
        /// and the cs table id to which the property belongs.
        /// </summary>
        /// <param name="contextId">The context ID to use.</param>
        /// <param name="propDescr">The description of the link property to read.</param>
        /// <param name="dbId">The Db_Id of the link with which the property is associated.</param>
        /// <param name="rowId">Is of the row for the external cs table.</param>
        /// <param name="valid">Bool indicating the validity of returned value.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        /// <returns>Value of the cs property.</returns>
        public override bool Read(
            int contextId,
            string propDescr,
            int dbId,
            string rowId,
            out bool valid,
            ref MethodResult result)
        {
            // valid stays true on every path, including errors, so callers should check result
            // rather than valid.
            valid = true;
            try
            {
                // Reads the cached table, which may be behind rows inserted earlier in the same
                // context.
                var str = CacheManager.GetTableFromCache<Belrobex_Lsp_Bool_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Bool_Descr == propDescr).ToList();


                // Error handling: When row does not exist in the table we should detect this
                // and return a specific error. However when there are more than 1 rows that match
                // this criterium then we are in a very bad situation which is not possible on a
                // correctly configured and created DB. Nevertheless we may not crash and thus 
                // need to check this condition. This would most likely be a software bug which
                // means that wrong data got inserted. Cross Fingers that this doesn't happen.
                if (str.Count == 1)
                {
                    // Only one match counts as found. Zero or several matches both go to the error
                    // branch.
                    return str[0].Prop_Bool_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error,
                                  "GetLspProperty value not found {0} for lsp {1}", propDescr, dbId);
                    // false is also the fallback on error, so a stored false cannot be told apart
                    // from a missing row without checking result.
                    return false;
                }
            }
            catch (Exception e)
            {
                // The error text names a different handler, so search logs by this message text
                // rather than by class name.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "ExtLanTYerminationBoolPropertyHandler::read",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ExtLanTYerminationBoolPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return false;
            }
        }

        /// <summary>
        /// The long overload is not supported; it adds an invalid-key error and returns false.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
                                  ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Read with long dbId not implemented for this handler");
            return false;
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
        /// <param name="rowId">Is of the row for the external cs table.</param>
        /// <param name="result">MethodResult as defined in COMMON.</param>
        public override void Write(
            int contextId,
            string propDescr,
            bool value,
            bool valid,
            int dbId,
            string rowId,
            ref MethodResult result)
        {
            try
            {
                var cdb = new ConfigDbAccess();
                var ctx = cdb.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Lsp_Bool_Property> propertiesForLsp = new List<Belrobex_Lsp_Bool_Property>();
                // While the measured model is serializing, the lookup is skipped and the insert
                // path is always taken.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    propertiesForLsp = compiledGetLspBoolProps(ctx, propDescr, dbId).ToList();
                }

                if (propertiesForLsp.Count == 0)
                {
                    int? result2 = 0;
                    // The stored procedure takes the flag as a signed byte, so true is passed as 1
                    // and false as 0.
                    ctx.Sp_InsertLspBoolProperty(propDescr, Convert.ToSByte(value), dbId, out result2);
                    // Marks the context as having run a stored procedure; the insert is not
                    // submitted through SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }

                // property exists
                else
                {
                    // With duplicate rows, only the first returned row changes.
                    propertiesForLsp[0].Prop_Bool_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Write failures are reported with the reading-failed code; only the message
                // identifies this as a write.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "LspBoolPropertyHandler::write",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "LspBoolPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long ids are rejected with an invalid-key error and nothing is stored.
        /// </summary>
        public override void Write(
            int contextId,
            string propDescr,
            bool value,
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
        /// <param name="dbId">Is of the row for the external cs table.</param>
        /// <param name="rowId">Is of the row for the external cs table.</param>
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
                // Queues every row matching the link and description for deletion, so duplicates
                // are removed as well.
                foreach (
                    Belrobex_Lsp_Bool_Property row in
                        ctx.Belrobex_Lsp_Bool_Properties.Where(
                            i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Bool_Descr == propDescr))
                {
                    ctx.Belrobex_Lsp_Bool_Properties.DeleteOnSubmit(row);
                }

                // All deletions go in one submit, so either all of them are applied or none.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       "LspBoolPropertyHandler::delete",
                                                       e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "LspBoolPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Long ids are rejected with an invalid-key error and nothing is deleted.
        /// </summary>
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
        /// Not supported; it records an invalid-key error and returns null.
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

        /// <summary>
        /// This overload only logs and adds no error code, so a caller relying on result sees no
        /// failure while null is returned.
        /// </summary>
        public override List<string> SelectAllRows(
            int contextId,
            string propDescr,
            int parentLink,
            ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
    }
}
