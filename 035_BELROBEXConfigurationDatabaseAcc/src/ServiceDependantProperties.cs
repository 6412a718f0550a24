namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using BELROBEX.Common;

    /// <summary>
    /// The service dependant properties string prop handler.
    /// </summary>
    public class ServiceDependantPropertiesStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Instance of the internal function.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Servicedependantproperty_String_Property>> compiledGetServiceDependantPropertiesStringProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Servicedependantproperty_String_Properties.Where(i => i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_String_Descr == propDescr));

        #region manage in memory objects
        /// <summary>
        /// The read.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="properties">
        /// The properties.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Looks the value up by description in the list of in-memory objects that the caller
            // passes in. The database and the cache are not touched.
            return this.GetPropertyValue<Belrobex_Servicedependantproperty_String_Property>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, ref result);
        }

        #endregion

        #region manage persistent objects
        /// <summary>
        /// The read.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on this path even when the value is missing or an exception is
            // caught. Callers have to check result for error codes to tell a real value from a
            // failed read.
            valid = true;
            try
            {
                // Reads from the cached table copy for this context rather than querying the
                // database, so a value written a moment ago shows up here only once that cache
                // holds it. Matching needs both the service link id and the description to be
                // equal.
                List<Belrobex_Servicedependantproperty_String_Property> query = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Servicedependantproperty_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_String_Descr == propDescr).ToList<Belrobex_Servicedependantproperty_String_Property>();
                // Exactly one matching row is needed. No match and two or more matches with the
                // same description and link id are both reported as PropertyValueNotFound, and no
                // row is picked.
                if (query.Count == 1)
                {
                    return query[0].Prop_String_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                // The log entry names the description and the link id, so a missing setting can be
                // traced to its service.
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceDependantPropertiesProperty value not found {0} for L2 service {1}", propDescr, dbId);
                // A missing value comes back as null, which looks the same as a row whose stored
                // text is null. Only the error code added above tells the two apart.
                return null;
            }

            catch (Exception e)
            {
                // The error text joins the exception message with the full text of the inner
                // exception, when there is one, so driver errors that are wrapped by the data
                // layer still show up.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetServiceDependantPropertiesProperty::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceDependantPropertiesProperty::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty));
                return null;
            }
        }

        /// <summary>
        /// The long dbId is not supported
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Ids of type long are rejected for this table. valid is set to false so callers can
            // tell this refusal apart from a normal read.
            valid = false;

            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The write.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                // A new data context is obtained on every call, so tracked entities are never
                // shared between calls. The third argument is passed as null.
                ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);

                // The write path runs the compiled query against the live database context, not
                // the cache. So whether to insert or update depends on the rows stored right now,
                // not on what a cached read last saw.
                var query = compiledGetServiceDependantPropertiesStringProps.Invoke(dbContext, propDescr, dbId).ToList<Belrobex_Servicedependantproperty_String_Property>();

                // When no row exists, a new one is inserted through a stored procedure. Otherwise
                // the tracked entity is changed and submitted.
                if (query.Count == 0)
                {
                    // insert new record
                    int? id = 0;
                    // The new row is created by the stored procedure and not through the change
                    // tracker, so SubmitChanges is not needed here. The generated id written to
                    // the out parameter is not used afterwards.
                    dbContext.Sp_InsertServiceDependantPropertyStringProperty(propDescr, value, dbId, out id);
                    // Marks on the context that a stored procedure has run, because that change
                    // went around the tracked entities.
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // update
                    query[0].Prop_String_Value = value;
                    // When several rows match, only the first one returned is updated, and the
                    // others keep their old values.
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed and recorded in result, so callers see a write
                // failure only through the error code.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty));
            }
        }

        /// <summary>
        /// The write.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Ids of type long are not accepted here. Nothing is written, and the caller learns
            // this only from the ParameterNotSupported code.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);

                // Every row with this link id and description is marked for deletion, so
                // duplicates are removed as well. When nothing matches, the loop does nothing and
                // the submit below has no work to do.
                foreach (var stringProperty in (from i in dbContext.Belrobex_Servicedependantproperty_String_Properties
                                                     where i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_String_Descr == propDescr
                                                     select i))
                {
                    dbContext.Belrobex_Servicedependantproperty_String_Properties.DeleteOnSubmit(stringProperty);
                }

                // All deletions go to the database in one submit after the loop. If it throws, the
                // failure is only recorded in result and nothing is rethrown to the caller.
                dbContext.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty));
            }
        }

        /// <summary>
        /// The long dbId is not supported
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Ids of type long are not accepted here. Nothing is deleted and ParameterNotSupported
            // is recorded.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// The select all rows.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="parentLink">
        /// The parent link.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Listing all rows is not offered by this handler. The result gets
            // ParameterNotSupported and the return value is null.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The select all rows.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="parentLink">
        /// The parent link.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only writes a log entry and returns null. No error code is added to
            // result, so a caller that checks result alone sees no error.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
    }

    /// <summary>
    /// The service dependant properties bool prop handler.
    /// </summary>
    public class ServiceDependantPropertiesBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Instance of the internal function.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Servicedependantproperty_Bool_Property>> compiledGetServiceDependantPropertiesBoolProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Servicedependantproperty_Bool_Properties.Where(i => i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_Bool_Descr == propDescr));

        #region manage in memory objects
        /// <summary>
        /// The read.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="properties">
        /// The properties.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Looks the value up by description in the list of in-memory objects that the caller
            // passes in. The database and the cache are not touched.
            return this.GetPropertyValue<Belrobex_Servicedependantproperty_Bool_Property>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, ref result);
        }

        #endregion
        #region manage persistent objects
        /// <summary>
        /// The read.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                // Reads from the cached table copy, not the live table, and needs both the link id
                // and the description to match. A row is used only if it is the only match.
                List<Belrobex_Servicedependantproperty_Bool_Property> query = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Servicedependantproperty_Bool_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_Bool_Descr == propDescr).ToList<Belrobex_Servicedependantproperty_Bool_Property>();
                if (query.Count == 1)
                {
                    return query[0].Prop_Bool_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceDependantPropertiesProperty value not found {0} for node {1}", propDescr, dbId);
                // A missing value comes back as false, which looks the same as a stored false.
                // Check result for PropertyValueNotFound before trusting the returned value.
                return false;
            }

            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ExtLanTYerminationBoolPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ExtLanTYerminationBoolPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty));
                return false;
            }
        }

        /// <summary>
        /// The long dbId is not supported
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Ids of type long are rejected. valid is false and the returned false carries no
            // meaning.
            valid = false;

            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return false;
        }

        /// <summary>
        /// The write.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                // A new data context is obtained on every call for the given context id, so no
                // tracked entities carry over from earlier calls.
                ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);

                // Runs against the live database context, not the cache, so the choice between
                // insert and update follows the stored rows at this moment.
                var query = compiledGetServiceDependantPropertiesBoolProps.Invoke(dbContext, propDescr, dbId).ToList<Belrobex_Servicedependantproperty_Bool_Property>();

                if (query.Count == 0)
                {
                    // insert new record
                    int? id = 0;
                    // Convert.ToSByte turns the bool into 1 for true and 0 for false before it is
                    // passed to the stored procedure.
                    dbContext.Sp_InsertServiceDependantPropertyBoolProperty(propDescr, Convert.ToSByte(value), dbId, out id);
                    // Marks on the context that a stored procedure has run, because the insert did
                    // not go through the tracked entities.
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // update
                    query[0].Prop_Bool_Value = value;
                    // When several rows match, only the first one returned is updated and
                    // submitted.
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed and recorded in result, so callers see a failed write
                // only through its error code.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesBoolPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesBoolPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty));
            }
        }

        /// <summary>
        /// The write.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="valid">
        /// The valid.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Ids of type long are not accepted here. Nothing is written and ParameterNotSupported
            // is recorded.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);

                // Marks every matching row for deletion, duplicates included. No match leaves
                // nothing to delete.
                foreach (var listOfStringProperty in (from i in dbContext.Belrobex_Servicedependantproperty_Bool_Properties
                                                     where i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_Bool_Descr == propDescr
                                                     select i))
                {
                    dbContext.Belrobex_Servicedependantproperty_Bool_Properties.DeleteOnSubmit(listOfStringProperty);
                }

                // All marked rows are submitted in one call after the loop, and any failure is
                // reported through result.
                dbContext.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceDependantPropertiesBoolPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceDependantPropertiesBoolPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : string.Empty));
            }
        }

        /// <summary>
        /// The long dbId is not supported
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="dbId">
        /// The db id.
        /// </param>
        /// <param name="rowId">
        /// The row id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Ids of type long are not accepted here. Nothing is deleted and ParameterNotSupported
            // is recorded.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// The select all rows.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="parentLink">
        /// The parent link.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Listing all rows is not offered for this handler. ParameterNotSupported is recorded
            // and null is returned.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The select all rows.
        /// </summary>
        /// <param name="contextId">
        /// The context id.
        /// </param>
        /// <param name="propDescr">
        /// The prop descr.
        /// </param>
        /// <param name="parentLink">
        /// The parent link.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only writes a log entry and returns null. result is left without an
            // error code.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
    }
}
