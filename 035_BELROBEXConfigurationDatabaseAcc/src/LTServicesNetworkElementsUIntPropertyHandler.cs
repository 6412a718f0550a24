using Devart.Data.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Helper class to deal with UInt changes
    /// </summary>
    public class LTServicesNetworkElementsUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Same query as in the list handler; it returns every row of one property for one network
        /// element service.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property>> compiledGetLTServicesNetworkElementsIntProps = CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
            ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(
                i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr));
        /// <summary>
        /// Read from database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                var db = new ConfigDbAccess();
                var ctx = db.GetDatabaseContext(contextId, ref result);

                // The single value cache uses the key "link|description", with no sequence number,
                // so it is separate from the cache keyed by position in the list handler.
                if (LTServicesNetworkElementsIntPropertyHandler.GetCachedLTServicesNetworkElementsIntProps(contextId, ref result).ContainsKey($"{dbId}|{propDescr}"))
                {
                    // The stored value is cast to uint; a stored negative or out of range value
                    // comes back changed, not as an error.
                    return (uint)LTServicesNetworkElementsIntPropertyHandler.GetCachedLTServicesNetworkElementsIntProps(contextId, ref result)[$"{dbId}|{propDescr}"].Prop_Int_Value;
                }

                // Not found
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                // A missing value is reported both as PROPERTY_NOT_FOUND in result and in the log,
                // and valid is set to false.
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLTServicesNetworkElementsProperty uint value not found {0} for LT Services NetworkElements {1}", propDescr, dbId);
                // 0 is also a legal stored value, so callers must check valid or result to tell
                // "missing" from a real 0.
                valid = false;
                return 0;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::read uint", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::read uint {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                valid = false;
                return 0;
            }
        }
        /// <summary>
        /// Read from database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Long ids are not supported; valid is false and 0 is returned.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }
        /// <summary>
        /// Write database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var db = new ConfigDbAccess();
                var ctx = db.GetDatabaseContext(contextId, ref result);
                var intProps = new List<Belrobex_Lt_Networkelements_Services_Integer_Property>();
                // While the measured model is serialising, the lookup is skipped, so a new row is
                // always inserted, even if one exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    intProps = compiledGetLTServicesNetworkElementsIntProps(ctx, propDescr, dbId).ToList();
                }
                if (intProps.Count == 0)
                {
                    // Not found
                    int? id = 0;
                    // A single value is stored as list position 0, in the same table and layout as
                    // the integer list handler uses.
                    ctx.Sp_InsertLTServicesNetworkElementsIntegerProperty(propDescr, value, 0, dbId, out id);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When more rows exist for this property, only the first one returned is
                    // updated, and the others keep their old values.
                    intProps[0].Prop_Int_Value = (uint)value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::write uint", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::write uint {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Write database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Delete list. database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="result"></param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var db = new ConfigDbAccess();
                var ctx = db.GetDatabaseContext(contextId, ref result);

                // Deletes every row of this property, at all list positions, not only position 0.
                foreach (var lnkprop in ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.DeleteOnSubmit(lnkprop);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::delete uint", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::delete uint {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Delete list. database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="result"></param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Select all rows from table. database given dbcontextid, prop description and a parent link for row selection.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="parentLink"></param>
        /// <param name="result"></param>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Always reports an error and returns null.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Select all rows from table. database given dbcontextid, prop description and a parent link for row selection.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="parentLink"></param>
        /// <param name="result"></param>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // No error code is added here, so result.Success stays true even though null is
            // returned.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
