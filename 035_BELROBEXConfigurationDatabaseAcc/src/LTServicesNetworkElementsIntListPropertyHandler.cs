using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Sub handler for dealing with an integer list
    /// </summary>
    public class LTServicesNetworkElementsIntListPropertyHandler : PropertyHandler<List<int>>
    {
        /// <summary>
        /// Compiled once per type and shared by every call; it selects all rows of one property for
        /// one network element service, in every list position.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property>> compiledGetLTServicesNetworkElementsIntProps = CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
            ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(
                i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr));
        /// <summary>
        /// Read list from propery list using the propery name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="properties"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<int> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Values come back ordered by list sequence number, so the list keeps the order it was
            // written in.
            return (GetPropertyValueList<Belrobex_Lt_Networkelements_Services_Integer_Property, int>(properties,
                        p => p.Prop_Int_Descr == name,
                        p => (int)p.Prop_Int_Value,
                        p => p.Prop_Int_ListSeqNr, ref result));
        }
        /// <summary>
        /// Read list from database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<int> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                var db = new ConfigDbAccess();
                var ctx = db.GetDatabaseContext(contextId, ref result);
                // Each cached row is keyed as "link|description|sequence", and the table is
                // ordered by sequence before the dictionary is built, so the values read below
                // come out in list order.
                var cacheProps = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Services_Integer_Property>(contextId, ref result).OrderBy(x => x.Prop_Int_ListSeqNr),
                    x => $"{x.Lnk_Belrobex_Lt_Networkelements_Services}|{x.Prop_Int_Descr}|{x.Prop_Int_ListSeqNr}",
                    x => (int)x.Prop_Int_Value);

                // An empty cache table means no rows at all for this context; a missing property
                // alone still passes this check and returns an empty list without a log entry.
                if (cacheProps.Count != 0)
                {
                    // The trailing separator stops a description from matching a longer one that
                    // starts with it, and an id such as 1 from matching 12.
                    string key = $"{dbId}|{propDescr}|";
                    // Order depends on the dictionary keeping insertion order; a key like "7|x|10"
                    // would sort before "7|x|2" as text, so re-sorting by key would break the list
                    // order.
                    return cacheProps
                                   .Where(k => k.Key.StartsWith(key))
                                   .Select(kvp => kvp.Value)
                                   .ToList();
                }

                // Not found
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetLTServicesNetworkElementsProperty integer value not found {0} for LT Services NetworkElements {1}", propDescr, dbId);
                // An empty list is returned rather than null, and valid stays true.
                return new List<int>();
            }
            catch (Exception ex)
            {
                // The failure is recorded in result as well as in the log, so callers must check
                // result; valid is still true here.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntListPropertyHandler::read integer", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTServicesNetworkElementsIntListPropertyHandler::read integer {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return new List<int>();
            }
        }
        /// <summary>
        /// Read list from database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<int> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Long ids are not supported by this handler: valid is false and null is returned,
            // unlike the empty list from the int overload.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Write list. database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, List<int> value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var db = new ConfigDbAccess();
                var ctx = db.GetDatabaseContext(contextId, ref result);
                var intProps = new List<Belrobex_Lt_Networkelements_Services_Integer_Property>();
                // While the measured model is serialising, the lookup is skipped and every value
                // is inserted without first deleting old rows.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    intProps = compiledGetLTServicesNetworkElementsIntProps(ctx, propDescr, dbId).ToList();
                }
                if (intProps.Count != 0)
                {
                    // Existing rows are removed before inserting, so a shorter list leaves no old
                    // entries behind at higher sequence numbers.
                    Delete(contextId, propDescr, dbId, rowId, ref result);
                }
                // A failed delete, or any earlier error already in result, stops the insert, so
                // two versions of the list never get mixed.
                if (result.Success)
                {
                    // Sequence numbers start at 0 and increase by one per element; for [5, 9, 2]
                    // the rows get positions 0, 1, 2.
                    int seqNumber = 0;
                    foreach (int val in value)
                    {
                        int? id = 0;
                        // An empty list leaves no rows behind once the delete has run; that list
                        // then reads back as empty.
                        ctx.Sp_InsertLTServicesNetworkElementsIntegerProperty(propDescr, val, seqNumber, dbId, out id);
                        // Marks the context so it is known that stored procedures wrote data
                        // outside SubmitChanges.
                        ctx.StoredProcedureExecuted = true;
                        seqNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntListPropertyHandler::write integer", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTServicesNetworkElementsIntListPropertyHandler::write integer {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Write list. database given dbcontextid, prop description and foreign link.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="rowId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, List<int> value, bool valid, long dbId, string rowId, ref MethodResult result)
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

                // Rows are queued for deletion and only removed when SubmitChanges runs, as one
                // operation.
                foreach (var lnkprop in ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.DeleteOnSubmit(lnkprop);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntListPropertyHandler::delete integer", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTServicesNetworkElementsIntListPropertyHandler::delete integer {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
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
            // Always reports an error and returns null; callers must not expect row ids from this
            // handler.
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
            // Unlike the long overload, this one adds no error code to result, so result.Success
            // stays true even though null is returned.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
