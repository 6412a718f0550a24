using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using System.Data;
using System.Linq.Expressions;
using Devart.Data.Linq;

using Quavanex.Linq;
using Devart.Data.MySql;


namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// Retrieves a value of a service dependant int property from the configuration database
    public class ServiceDependantPropertiesIntPropertyHandler : PropertyHandler<int>
    {

        /// Reads a service dependant int property from passed property list (e.g Extended properties)
        /// property name
        /// list with properties where to search
        /// rturns a MethodResult item
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Searches the passed property list in memory, not the database. Rows are matched on
            // Prop_Int_Descr and the value is returned as int.
            return GetPropertyValue(properties, (Belrobex_Servicedependantproperty_Integer_Property p) => p.Prop_Int_Descr == name,
                                                                       (Belrobex_Servicedependantproperty_Integer_Property p) => (int)p.Prop_Int_Value, ref result);

        }

        /// Read a integer value of a service dependant int property 
        /// db context id (used to retrieve the db context object
        /// name of property to search
        /// optional: reference id
        /// rowId
        /// always set to true
        /// last value, will be set to -1 in case of value not found
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set to true before any lookup, so it stays true even when the property is
            // missing or an exception is caught. Callers must check result for errors rather than
            // rely on valid.
            valid = true;
            try
            {
                // This reads from the cache for this context, not from the database. Write and
                // Delete work on a fresh data context, so a value written there shows up here only
                // once the cache holds it.
                List<Belrobex_Servicedependantproperty_Integer_Property> servicedependantpropertys =
                    (from i in CacheManager.GetTableFromCache<Belrobex_Servicedependantproperty_Integer_Property>(contextId, ref result)
                     where i.Lnk_Belrobex_ServiceDependantProperty == dbId
                     && i.Prop_Int_Descr == propDescr
                     select i).ToList();
                // Exactly one match is required. No row and two or more rows with the same name
                // under the same parent both go to the not-found branch.
                if (servicedependantpropertys.Count == 1)
                {
                    return (int)servicedependantpropertys[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound,
                        propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "GetServiceDependantPropertiesProperty value not found {0} for node {1}",
                        propDescr, dbId);
                    // -1 is the not-found value, so a stored value of -1 comes back the same as a
                    // missing row. Only the error code added to result tells the two apart.
                    return -1;
                }
            }
            catch (Exception e)
            {
                // The recorded text is the exception message, a space, then the full inner
                // exception text. When there is no inner exception it is the message followed by a
                // space. No exception leaves this method; -1 is returned instead.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ServiceDependantPropertiesIntPropertyHandler::read", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "ServiceDependantPropertiesIntPropertyHandler::read {0}", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return -1;
            }
        }

        /// <summary>
        /// Only int parent ids are handled. This overload sets valid to false, records
        /// NOT_IMPLEMENTED and returns -1.
        /// </summary>
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// Writes an int value of a service dependant int property to the config db
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result);
                // This uses the compiled query on the same context that is later submitted. The
                // row found is then tracked by that context, so setting Prop_Int_Value and calling
                // SubmitChanges updates it in place.
                List<Belrobex_Servicedependantproperty_Integer_Property> servicedependantpropertys = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();
                if (servicedependantpropertys.Count == 0)
                {
                    // The out id from the stored procedure is received but not read afterwards.
                    int? id = 0;
                    // No row exists yet under this parent and name, so the new row goes in through
                    // the stored procedure instead of SubmitChanges.
                    context.Sp_InsertServiceDependantPropertyIntegerProperty(propDescr, value, dbId, out id);
                    // This flags on the context that a stored procedure ran. The insert path never
                    // calls SubmitChanges.
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // If duplicate rows exist, only the first one returned is updated. The others
                    // keep their old values.
                    servicedependantpropertys[0].Prop_Int_Value = value;
                    context.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Failures are recorded in result and logged, not rethrown. A caller sees a failed
                // write only through result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ServiceDependantPropertiesIntPropertyHandler::write", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "ServiceDependantPropertiesIntPropertyHandler::write {0}", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result);
                // Every row matching parent and name is queued for deletion, duplicates included.
                // With no match the loop does nothing and SubmitChanges has nothing to send.
                foreach (Belrobex_Servicedependantproperty_Integer_Property servicedependantproperty in
                        (context.Belrobex_Servicedependantproperty_Integer_Properties.Where(
                        i => (i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_Int_Descr == propDescr))))
                {
                    context.Belrobex_Servicedependantproperty_Integer_Properties.DeleteOnSubmit(servicedependantproperty);
                }
                // All queued deletes go to the database in a single SubmitChanges after the loop.
                context.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ServiceDependantPropertiesIntPropertyHandler::delete", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "ServiceDependantPropertiesIntPropertyHandler::delete {0}", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Delete with long dbId not implemented for this handler");
        }

        /// SelectAllRows of a service dependant int property in the config db
        /// contextId
        /// propDescr
        /// the parentLink of the props (e.g Belrobex_ServiceDependantProperty id)
        /// A method result item
        /// returns a list with the property row ids
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// SelectAllRows of a service dependant int property in the config db
        /// contextId
        /// propDescr
        /// the parentLink of the props (e.g Belrobex_ServiceDependantProperty id)
        /// A method result item
        /// returns a list with the property row ids
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this one adds no error code to result. It only logs and
            // returns null.
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The query is compiled once per class and shared by all instances and calls. It filters
        /// on parent link and property name, the same key Read and Delete use.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Servicedependantproperty_Integer_Property>> compiledGetServiceDependantPropertiesIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                        from p in ctx.Belrobex_Servicedependantproperty_Integer_Properties
                        where p.Lnk_Belrobex_ServiceDependantProperty == dbId
                        && p.Prop_Int_Descr == propDescr
                        select p);
    }

    /// Reads and writes a value of a service dependant uint property from/to the configuration database
    public class ServiceDependantPropertiesUIntPropertyHandler : PropertyHandler<uint>
    {

        /// <summary>
        /// Unlike the int handler, this reads through the compiled query on a fresh data context
        /// instead of the cache.
        /// </summary>
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is true on every path here, including not found and exceptions. Errors show up
            // only in result.
            valid = true;
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Servicedependantproperty_Integer_Property> servicedependantpropertys = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();
                // As in the int handler, a missing row and duplicate rows are both reported as not
                // found.
                if (servicedependantpropertys.Count == 1)
                {
                    return (uint)servicedependantpropertys[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound,
                        propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                        "GetServiceDependantPropertiesProperty value not found {0} for node {1}",
                        propDescr, dbId);
                    // 0 is the not-found value, so a stored 0 and a missing row return the same
                    // number. Only result distinguishes them.
                    return 0;
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ServiceDependantPropertiesIntPropertyHandler::read", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "ServiceDependantPropertiesIntPropertyHandler::read {0}", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                // Any exception during the lookup is recorded and logged, and 0 is returned.
                return 0;
            }
        }
        /// <summary>
        /// Only int parent ids are handled. This overload sets valid to false and returns 0.
        /// </summary>
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// Writes value for uint propery of a service dependant in the db
        /// value to write
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result);
                // The row is looked up on the same context that will be submitted, so the update
                // below is tracked and saved.
                List<Belrobex_Servicedependantproperty_Integer_Property> servicedependantpropertys = compiledGetServiceDependantPropertiesIntProps(context, propDescr, dbId).ToList();
                if (servicedependantpropertys.Count == 0)
                {
                    int? id = 0;
                    // No row exists yet for this parent and name, so the stored procedure inserts
                    // one. The returned id is not used.
                    context.Sp_InsertServiceDependantPropertyIntegerProperty(propDescr, value, dbId ,out id);
                    // As in the int handler, the context is flagged that a stored procedure ran,
                    // and SubmitChanges is not called on this path.
                    context.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist, only the first row returned receives the new value.
                    servicedependantpropertys[0].Prop_Int_Value = value;
                    context.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // The logged text reuses the int handler's method names. Failures are recorded and
                // logged, not rethrown.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ServiceDependantPropertiesIntPropertyHandler::write", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "ServiceDependantPropertiesIntPropertyHandler::write {0}", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }
        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = dbAccess.GetDatabaseContext(contextId, ref result);
                // All rows for this parent and name are removed, including duplicates. An empty
                // match is not reported as an error.
                foreach (Belrobex_Servicedependantproperty_Integer_Property servicedependantproperty in
                        (context.Belrobex_Servicedependantproperty_Integer_Properties.Where(
                        i => (i.Lnk_Belrobex_ServiceDependantProperty == dbId && i.Prop_Int_Descr == propDescr))))
                {
                    context.Belrobex_Servicedependantproperty_Integer_Properties.DeleteOnSubmit(servicedependantproperty);
                }
                // The deletions are sent together in one SubmitChanges.
                context.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ServiceDependantPropertiesIntPropertyHandler::delete", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                    "ServiceDependantPropertiesIntPropertyHandler::delete {0}", e.Message + " " +
                    ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Delete with long dbId not implemented for this handler");
        }

        /// SelectAllRows of a service dependant int property in the config db
        /// contextId
        /// propDescr
        /// the parentLink of the props (e.g Belrobex_ServiceDependantProperty id)
        /// A method result item
        /// returns a list with the property row ids
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// SelectAllRows of a service dependant int property in the config db
        /// contextId
        /// propDescr
        /// the parentLink of the props (e.g Belrobex_ServiceDependantProperty id)
        /// A method result item
        /// returns a list with the property row ids
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload logs and returns null without adding an error code to result.
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// This is a separate compiled copy of the same parent-and-name query. It is compiled once
        /// and shared across all instances of this class.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Servicedependantproperty_Integer_Property>> compiledGetServiceDependantPropertiesIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                        from p in ctx.Belrobex_Servicedependantproperty_Integer_Properties
                        where p.Lnk_Belrobex_ServiceDependantProperty == dbId
                        && p.Prop_Int_Descr == propDescr
                        select p);
    }
}
