using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// This class handles reading, writing and deleting protocol property container string properties.
    /// </summary>
    public class ProtocolPropContainerStringPropertyHandler : PropertyHandler<string>
    {
        #region Private members

        /// <summary>
        /// The compiled query is keyed by the container link plus the property description and
        /// shared by Write. Each pair is expected to match at most one row.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_String_Property>> compiledGetProtocolPropContStringProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                ctx.Belrobex_Protocol_Property_Container_String_Properties.Where(
                    i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_String_Descr == propDescr)
        );

        #endregion Private members

        /// <summary>
        /// Method to read a container property from a collection of already loaded properties.
        /// </summary>
        /// <param name="name">Name of the property within the structure</param>
        /// <param name="properties">Collection of container properties to read this property from</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>String version of the value of the property requested</returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // The lookup runs over properties the caller has already loaded and does not touch the
            // database. Matching is by exact description, and the base helper reports into result.
            return GetPropertyValue<Belrobex_Protocol_Property_Container_String_Property>(properties,
                                    p => p.Prop_String_Descr == name,
                                    p => p.Prop_String_Value,
                                    ref result);
        }


        /// <summary>
        /// Read the value of a protocol container string property from the CDB
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the read was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Property description</param>
        /// <param name="dbId">The database id of the entry to read</param>
        /// <param name="rowId">Not relevant for protocol container string properties</param>
        /// <param name="valid">Valid if value retrieval succeeded</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Value of the property or null in error case</returns>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This is set before the try so the out parameter is assigned on every path. Failures
            // are reported through result, the null return and valid staying false.
            valid = false;

            try
            {
                // Reads come from the table cached for this client context rather than from the
                // database. Write and Delete go to the database directly, so a read reflects
                // whatever the cache holds.
                var pList =
                    CacheManager.GetTableFromCache
                        <Belrobex_Protocol_Property_Container_String_Property>(contextId, ref result).Where(
                            i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_String_Descr == propDescr
                        ).ToList();

                // Only exactly one row counts as found. Zero rows and duplicate rows both fall
                // through to PROPERTY_NOT_FOUND.
                if (pList.Count == 1)
                {
                    // A stored null is returned as null, the same value used for the error cases.
                    // Callers must check valid or result to tell them apart.
                    valid = true;
                    return pList[0].Prop_String_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetProtocolPropertyContainer Property value not found {0} for protocol container {1}",
                    propDescr, dbId);
                return null;
            }
            catch (Exception e)
            {
                // The inner exception's ToString is appended so its message and stack are kept.
                // When there is no inner exception, only the outer message and a trailing space
                // remain.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, 
                    "ProtocolPropContainerStringPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ProtocolPropContainerStringPropertyHandler::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Reading with a long database id is not supported for protocol container string properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the read was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Property description</param>
        /// <param name="dbId">Not relevant for protocol container string properties</param>
        /// <param name="rowId">Not relevant for protocol container string properties</param>
        /// <param name="valid">Valid if value retrieval succeeded.
        /// Only present to ensure compatibility. Always false in this method</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Null. Only present to ensure compatibility.</returns>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long key variant always reports INTERNAL_METHOD, returns null and sets valid to
            // false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Write a container string protocol container property to the CDB
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the write was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="value">Value of the container property</param>
        /// <param name="valid">Only present to ensure compatibility.</param>
        /// <param name="dbId">The database id of the entry to write</param>
        /// <param name="rowId">The row id of the entry to write</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var cdb = new ConfigDbAccess();
                var ctx = cdb.GetDatabaseContext(contextId, ref result);

                // ToList runs the query once, so the count decides between insert and update on
                // one set of rows.
                var pList = compiledGetProtocolPropContStringProps(ctx, dbId, propDescr).ToList();
                // When no row exists, it is inserted through a stored procedure. Otherwise the
                // loaded row is updated through change tracking.
                if (pList.Count == 0)
                {
                    // The out argument needs an initialised local. Its returned value is not used
                    // afterwards.
                    int? i = 0;
                    ctx.Sp_InsertProtocolPropContStringProperty(propDescr, value, 0, dbId, out i);
                    // This flag is raised only on the insert path, which bypasses SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If duplicate rows match, only the first one is updated.
                    pList[0].Prop_String_Value = value;
                    // The change is submitted on the same context that loaded and tracks the row.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolPropContainerStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ProtocolPropContainerStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writing with a long database id is not supported for protocol container string properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the write was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="value">Value of the container property</param>
        /// <param name="valid">Only present to ensure compatibility.</param>
        /// <param name="dbId">The database id of the entry to write</param>
        /// <param name="rowId">Not relevant for property containers</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // The long key variant always reports INTERNAL_METHOD and writes nothing.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Delete string protocol container properties in the CDB
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the delete was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="dbId">The database id of the entry to write</param>
        /// <param name="rowId">Not relevant for property containers</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var sw = new ConfigDbAccess();
                var ctx = sw.GetDatabaseContext(contextId, ref result);
                
                // Every matching row is removed, duplicates included. Rows are only marked here,
                // so enumerating the query is not disturbed.
                foreach (var pdo in (from i in ctx.Belrobex_Protocol_Property_Container_String_Properties where i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_String_Descr == propDescr select i))
                {                    
                    ctx.Belrobex_Protocol_Property_Container_String_Properties.DeleteOnSubmit(pdo);
                }
                // All marked deletions go in one submit. With no matching rows nothing is pending
                // and no error is recorded.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolPropContainerStringPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ProtocolPropContainerStringPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Deleting with a long database id is not supported for protocol container string properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the delete was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="dbId">Not relevant for protocol container string properties</param>
        /// <param name="rowId">Not relevant for protocol container string properties</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // The long key variant always reports INTERNAL_METHOD and deletes nothing.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Selecting all rows is not supported for protocol container string properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the call was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="parentLink">Not relevant in this context</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Null. Only present to ensure compatibility.</returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Always reports INTERNAL_METHOD and returns null, so callers must handle a null list.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Selecting all rows is not supported for protocol container string properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the call was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the property</param>
        /// <param name="parentLink">Not relevant in this context</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Null. Only present to ensure compatibility.</returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this variant adds no error code to result. It only logs
            // and returns null.
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
            "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
