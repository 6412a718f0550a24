namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Quavanex.Linq;
    using BELROBEX.Common;
    using Devart.Data.Linq;

    #region Belrobex_Lt_Networkelements_Services_String_PropertyPropertyHandler For string type properties

    /// <summary>
    /// class for getting and setting Lt Service NetworkElements string properties
    /// </summary>
    public class LTServicesNetworkElementsStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Compiled once and shared by all calls; note the parameter order is description first,
        /// then network element id, unlike the service type handler.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_String_Property>> compiledGetLTSericesNetworkElementsStringProps =
                CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                    from i in ctx.Belrobex_Lt_Networkelements_Services_String_Properties
                    where i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_String_Descr == propDescr
                    select i);

        /// <summary>
        /// Read a property from a list of objects.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="result">The result.</param>
        /// <returns>the new value</returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Reads from an already loaded list of entity objects instead of the database;
            // matching is by exact description.
            return this.GetPropertyValue<Belrobex_Lt_Networkelements_Services_String_Property>(
                properties,
                (p) => { return p.Prop_String_Descr == name; },
                (p) => { return p.Prop_String_Value; },
             ref result);
        }

        /// <summary>
        /// Read the string property from the cache
        /// </summary>
        /// <param name="contextId">the read context id</param>
        /// <param name="propDescr">the property description</param>
        /// <param name="dbId">the db id of lt management service network element</param>
        /// <param name="rowId">the row id - only for the PropertyHandling - not used for LTMAssociation network element properties</param>
        /// <param name="valid">Flag indication a valid property</param>
        /// <param name="result">the method result</param>
        /// <returns>the property value in the db for the specified property</returns>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                // Reads from the cached table for the context, not the database, so a value
                // written without refreshing the cache may not be seen here.
                List<Belrobex_Lt_Networkelements_Services_String_Property> domesLtMngmntNEStrProps =
                    CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Services_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_String_Descr == propDescr).ToList();

                // Exactly one match is required; zero or several matching rows both give
                // ValueNotFound and a null return.
                if (domesLtMngmntNEStrProps.Count == 1)
                {
                    return domesLtMngmntNEStrProps[0].Prop_String_Value;
                }
                else
                {
                    // valid is set to false on this path, and result holds the error.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTServicesNetworkElementsProperty, string value not found {0} for LT Services NetworkElements {1}", propDescr, dbId);
                    valid = false;
                    return null;
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetLTServicesNetworkElementsProperty::read string", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTServicesNetworkElementsProperty::read: string {0}", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString()));
                valid = false;
                return null;
            }
        }

        /// <summary>
        /// Read the string property from the cache - not implemented
        /// </summary>
        /// <param name="contextId">the read context id</param>
        /// <param name="propDescr">the property description</param>
        /// <param name="dbId">the db id of lt management service network element</param>
        /// <param name="rowId">the row id - only for the PropertyHandling - not used for LTMAssociation network element properties</param>
        /// <param name="valid">Flag indication a valid property</param>
        /// <param name="result">the method result</param>
        /// <returns>the property value in the db for the specified property</returns>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long-id overloads only report NotImplemented, mark the value invalid and return
            // null.
            valid = false;
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Write a LT Services NetworkElements string property to the database.
        /// </summary>
        /// <param name="contextId">the write context id</param>
        /// <param name="propDescr">the property description</param>
        /// <param name="value">the new db value</param>
        /// <param name="dbId">the db id of lt service network element</param>
        /// <param name="rowId">the row id - only for the PropertyHandling - not used for LTMAssociation network element properties</param>
        /// <param name="valid">Flag indication a valid property</param>
        /// <param name="result">the method result</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDatabase = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDatabase.GetDatabaseContext(contextId, ref result);
                // Starts empty so that, when the lookup is skipped, the code below always takes
                // the insert path.
                List<Belrobex_Lt_Networkelements_Services_String_Property> domesLtServNEStrProps = new List<Belrobex_Lt_Networkelements_Services_String_Property>();
                // Do not read prop val if applying serialised data
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    domesLtServNEStrProps = compiledGetLTSericesNetworkElementsStringProps(ctx, propDescr, dbId).ToList();
                }

                if (domesLtServNEStrProps.Count == 0)
                {
                    int? noOfRowsAffected = 0;
                    // New rows are always inserted with status 0; the valid flag passed in is not
                    // stored.
                    ctx.Sp_InsertLTServicesNetworkElementsStringProperty(propDescr, value, 0/*Status*/, dbId, out noOfRowsAffected);
                    // Flags the context that a stored procedure ran, since the insert bypasses
                    // change tracking.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated when duplicates exist.
                    domesLtServNEStrProps[0].Prop_String_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Any exception, including from context creation, is reported as
                // DBConnectionFailed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsStringPropertyHandler::write string ", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsStringPropertyHandler::write string {0}", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Write a LT Services NetworkElements string property to the database - not implemented
        /// </summary>
        /// <param name="contextId">the write context id</param>
        /// <param name="propDescr">the property description</param>
        /// <param name="value">the new db value</param>
        /// <param name="dbId">the db id of lt service network element</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for LTMAssociation network element properties</param>
        /// <param name="valid">Flag indication a valid property</param>
        /// <param name="result">the method result</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Delete a LT Services NetworkElements string property from the database.
        /// </summary>
        /// <param name="contextId">The write context id.</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The db id of lt service network element</param>
        /// <param name="rowId">The row id - only for the PropertyHandling - not used for LTMAssociation network element properties</param>
        /// <param name="result">The method result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDatabase = new ConfigDbAccess();

                ConfigDatabaseDataContext ctx = configDatabase.GetDatabaseContext(contextId, ref result);
                var domesLtServNEStrProps = from i in ctx.Belrobex_Lt_Networkelements_Services_String_Properties
                                            where i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_String_Descr == propDescr
                                            select i;

                // Every matching row is marked for deletion, so duplicate properties are removed
                // together.
                foreach (Belrobex_Lt_Networkelements_Services_String_Property prop in domesLtServNEStrProps)
                {
                    ctx.Belrobex_Lt_Networkelements_Services_String_Properties.DeleteOnSubmit(prop);
                }

                // Runs even when nothing matched; deleting a missing property does not report an
                // error.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsPropertyHandler::delete string", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString())));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsPropertyHandler::delete string {0}", e.Message + " " + (e.InnerException == null ? string.Empty : e.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Reports NotImplemented only; this handler works only with int network element ids.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one adds no error code, so result still reports success
        /// while null is returned.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
    #endregion
}
