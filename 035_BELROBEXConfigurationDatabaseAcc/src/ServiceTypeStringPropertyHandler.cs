namespace BELROBEX.ConfigurationDatabaseAccess
{
    using Common;
    using Quavanex.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Handles text properties attached to service type rows. The reads and writes that work use an
    /// int dbId, and Read(int) goes to the cached table instead of the live context.
    /// </summary>
    public class ServiceTypeStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// The parameters are (context, dbId, description), which is the reverse of the measurement
        /// query, so calls must pass the id before the description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Service_Type_String_Property>> compiledGetServiceTypeStringProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                ctx.Belrobex_Service_Type_String_Properties.Where(i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_String_Descr == propDescr));

        /// <summary>
        /// Reads the value of the  property from the database using in memory copies of the database over HS
        /// </summary>
        /// <param name="name">The description of this property.</param>
        /// <param name="properties">The properties to be considered in reading the value from the 
        /// the database.</param>
        /// <param name="result">The result.</param>
        /// <returns>The property value for the parent's row with the matching description</returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Works only on the in-memory property objects passed in and does not query the
            // database. Matching is by description alone, because the list is expected to hold the
            // parent's rows already.
            return base.GetPropertyValue<Belrobex_Service_Type_String_Property>(properties,
                                                                           p => p.Prop_Type_String_Descr == name,
                                                                           p => p.Prop_Type_String_Value,
                                                                           ref result);
        }

        /// <summary>
        /// Reads the value of the property from the database. Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="valid">True if the value is valid (read from the database)</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// The property value
        /// </returns>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Set to false when the property is missing or an exception occurs; result also holds
            // the error.
            valid = true;
            try
            {
                // The rows come from the cache for this context, so a Write or Delete through a
                // database context may not show up here until that cache is refreshed.
                List<Belrobex_Service_Type_String_Property> props = CacheManager.GetTableFromCache<Belrobex_Service_Type_String_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_Service_Types == dbId && i.Prop_Type_String_Descr == propDescr).ToList();

                // Both zero and several matching rows count as not found, so duplicate rows make
                // the read return null.
                if (props.Count == 1)
                {
                    return props[0].Prop_Type_String_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound,
                                                           new object[] { propDescr, dbId }));
                    Logging.Write(KnownTracer.Database,
                        TracingLevel.Warning,
                        "GetServiceTypeProperty value not found {0} for Service type {1}",
                        new object[] { propDescr, dbId });
                    // A property that is missing and one whose stored value is null both return
                    // null; only valid and the error code in result separate them.
                    valid = false;
                    return null;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       new object[] { "ServiceTypeStringPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database,
                    TracingLevel.Warning,
                    "ServiceTypeStringPropertyHandler::read: {0}",
                    new object[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
                valid = false;
                return null;
            }
        }

        /// <summary>
        /// Reads the value of the property from the database. Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="valid">True if the value is valid (read from the database)</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// The property value
        /// </returns>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long overload reports valid as false, unlike the int overload above.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Writes the value of the  property to the database.  Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="value">The property value.</param>
        /// <param name="valid">If true, the value is being stored in the database. If false, any existing value is deleted.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            if (!valid)
            {
                Delete(contextId, propDescr, dbId, rowId, ref result);
                return;
            }
            try
            {
                ConfigDbAccess configDb = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = configDb.GetDatabaseContext(contextId, ref result);
                // The check goes to the database through the compiled query, not to the cache that
                // Read uses, so an insert decision here does not depend on the cache being
                // current.
                List<Belrobex_Service_Type_String_Property> props = compiledGetServiceTypeStringProps(dbContext, dbId, propDescr).ToList();
                // Inserts when nothing matches and otherwise updates only the first match. A call
                // with valid false has already been handled above by deleting the value.
                if (props.Count == 0)
                {
                    {
                        // This is only the out target for the generated id, which is not used
                        // after the call.
                        int? newId = 0;
                        dbContext.Sp_InsertServiceTypeStringProperty (propDescr,value, dbId, out newId);
                        // The row is inserted through a stored procedure, so this flag is raised
                        // on the context because SubmitChanges is not used for the write.
                        dbContext.StoredProcedureExecuted = true;
                    }
                }
                else
                {
                    // Any other duplicate rows are left unchanged, and Read will go on reporting
                    // them as not found.
                    props[0].Prop_Type_String_Value = value;
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                                                       new object[] { "ServiceTypeStringPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database,
                    TracingLevel.Warning,
                    "ServiceTypeStringPropertyHandler::write {0}",
                    new object[] { ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Writes the value of the  property to the database.  Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="value">The property value.</param>
        /// <param name="valid">If true, the value is being stored in the database. If false, any existing value is deleted.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes the property from the database
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDb = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = configDb.GetDatabaseContext(contextId, ref result);
                // Every matching row is queued for removal. If none match, the submit has nothing
                // to send and no error is added.
                foreach (Belrobex_Service_Type_String_Property prop in from i in dbContext.Belrobex_Service_Type_String_Properties
                                                                   where i.Lnk_Belrobex_Service_Types == dbId
                                                                   where i.Prop_Type_String_Descr == propDescr
                                                                   select i)
                {
                    dbContext.Belrobex_Service_Type_String_Properties.DeleteOnSubmit(prop);
                }
                // The queued deletions go to the database in this single submit. The cached table
                // Read uses is not touched here.
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"ServiceTypeStringPropertyHandler::delete",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceTypeStringPropertyHandler::delete {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
            }
        }

        /// <summary>
        /// Deletes the property from the database
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Selects all of the rows that match the property description and parent table link. This is likely to be an expensive operation in the 
        /// configuration database, so should be uswed sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="parentLink">The database id that links to the parent table.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of values of this property in different rows
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            // Returns null with an Unimplemented error, not an empty list.
            return null;
        }

        /// <summary>
        /// Selects all of the rows that match the property description and parent table link. This is likely to be an expensive operation in the 
        /// configuration database, so should be uswed sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="parentLink">The database id that links to the parent table.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of values of this property in different rows
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only logs and adds nothing to result, so a caller checking result
            // alone will not see the failure.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
