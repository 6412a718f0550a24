/*
 * Stores an ordered list of integers for one protocol property container and one description, with
 * one table row per element and the element's position in Prop_Int_ListSeqNr. Reads come from one
 * of two sources: an in-memory property collection, or the per-context table cache filtered by a
 * "container|description|" key prefix. Write removes the existing rows through Delete and then
 * inserts each element with a stored procedure, numbering them from zero. A read after a write
 * therefore returns the elements in the order written. The overloads taking a long dbId and both
 * SelectAllRows overloads only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolPropContainerIntListPropertyHandler : PropertyHandler<List<int>>
    {
        /// <summary>
        /// Picks the rows whose Prop_Int_Descr equals name from the supplied property objects. It
        /// hands the base helper three selectors: the match test, the value cast to int, and the
        /// list sequence number that positions each value.
        /// </summary>
        public override List<int> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValueList<Belrobex_Protocol_Property_Container_Integer_Property, int>(properties,
                                                                                               (p => p.Prop_Int_Descr == name),
                                                                                               (p => (int)p.Prop_Int_Value),
                                                                                               (p => p.Prop_Int_ListSeqNr),
                                                                                               ref result);
        }

        /// <summary>
        /// Builds a lookup from the whole cached integer-property table, keyed
        /// "container|description|sequence". It then keeps the entries whose key begins with the
        /// requested container and description.
        /// </summary>
        public override List<int> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                var configDbAccess = new ConfigDbAccess();
                configDbAccess.GetDatabaseContext(contextId, ref result);
                // Sorting by Prop_Int_ListSeqNr before building the lookup feeds the values in
                // list order. Each key carries its sequence number, so equal values at different
                // positions stay distinct entries.
                var intFromCacheDictionary = CacheManager.GetTableFromCache<Belrobex_Protocol_Property_Container_Integer_Property>(contextId, ref result)
                    .OrderBy(x => x.Prop_Int_ListSeqNr).FromCacheDictionary(x => x.Lnk_Belrobex_Protocol_Property_Containers + "|" + x.Prop_Int_Descr + "|" + x.Prop_Int_ListSeqNr, x => (int)x.Prop_Int_Value);

                // This tests the whole cache, not the matches. A non-empty cache with no rows for
                // this container and description yields an empty list without a log entry.
                if (intFromCacheDictionary.Count != 0)
                {
                    // For dbId 42 and propDescr "Speed" the prefix is "42|Speed|". The trailing
                    // separator keeps a key such as "42|SpeedMax|0" from matching.
                    string key = dbId + "|" + propDescr + "|";
                    return intFromCacheDictionary
                        .Where(k => k.Key.StartsWith(key))
                        .Select(kvp => kvp.Value)
                        .ToList();
                }
                else
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntListPropertyHandler integer value not found {0} for Protocol {1}", propDescr, dbId);
                    return new List<int>();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded in result with the inner exception text appended, then
                // logged and turned into an empty list rather than rethrown.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntListPropertyHandler::read integer",
                                                       ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntListPropertyHandler::read integer {0}",
                                 ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

                return new List<int>();
            }

        }

        /// <summary>
        /// Only int container ids are handled. This overload flags PropertyHandlerNotImplemented,
        /// sets valid false and returns null.
        /// </summary>
        public override List<int> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }


        /// <summary>
        /// Compiled once per process and used by Write to fetch every row stored for one container
        /// id and description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Integer_Property>> compiledGetIntProps =
    CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => ctx.Belrobex_Protocol_Property_Container_Integer_Properties
         .Where(i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Replaces the stored list. Existing rows for this container and description are deleted
        /// first, then each element of value is inserted in order.
        /// </summary>
        public override void Write(int contextId, string propDescr, List<int> value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                var configDatabaseDataContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                var integerValues = new List<Belrobex_Protocol_Property_Container_Integer_Property>();

                // While measured-model serialization is flagged, the lookup is skipped and
                // integerValues stays empty. Delete is then not called, so the elements are
                // inserted without clearing earlier rows.
                if (ConfigDbAccess.IsMeasuredModelSerializing == false)
                    integerValues = compiledGetIntProps.Invoke(configDatabaseDataContext, dbId, propDescr).ToList();
                if (integerValues.Count != 0)
                {
                    Delete(contextId, propDescr, dbId, rowId, ref result);
                }
                // Any error already in result, for example from Delete, stops the inserts, so no
                // new rows are added after a failed delete.
                if (result.Success)
                {
                    // index becomes Prop_Int_ListSeqNr. For value [7, 3, 7] the rows get sequence
                    // numbers 0, 1 and 2.
                    int index = 0;
                    foreach (var item in value)
                    {
                        int? res = 0;
                        configDatabaseDataContext.Sp_InsertProtocolPropContIntegerProperty(propDescr, item, index, dbId, out res);
                        configDatabaseDataContext.StoredProcedureExecuted = true;
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntListPropertyHandler::write integer",
                                                       ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntListPropertyHandler::write integer {0}",
                                 ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));


            }
        }


        public override void Write(int contextId, string propDescr, List<int> value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Queues every row matching the container id and description for deletion and sends them
        /// all in one SubmitChanges. With no matches nothing is queued. Errors go into result,
        /// which Write checks before inserting.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {

                var configDbAccess = new ConfigDbAccess();
                var configDatabaseDataContext = configDbAccess.GetDatabaseContext(contextId, ref result);

                foreach (var delEvent in
                    configDatabaseDataContext.Belrobex_Protocol_Property_Container_Integer_Properties.Where(
                        i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr))
                {
                    configDatabaseDataContext.Belrobex_Protocol_Property_Container_Integer_Properties.DeleteOnSubmit(delEvent);
                }

                configDatabaseDataContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntListPropertyHandler::delete integer",
                                                       ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntListPropertyHandler::delete integer {0}",
                                 ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs. result gets no error code, and null is
        /// returned.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
