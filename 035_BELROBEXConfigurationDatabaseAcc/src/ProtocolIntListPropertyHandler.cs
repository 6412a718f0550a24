/*
 * Stores an integer-list property per protocol as one Belrobex_Protocol_Integer_Property row per
 * element. Each row is tagged with the protocol link, the property description and a list sequence
 * number. Reads come either from property objects already loaded, through the base class, or from
 * the cached table, where rows are keyed by protocol, description and sequence number and then
 * matched by prefix. Write replaces the whole list: it looks up existing rows with a compiled
 * query, calls Delete to remove them, then inserts each element through a stored procedure. The
 * overloads taking a long dbId, and row selection, only report or log that they are not
 * implemented.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolIntListPropertyHandler : PropertyHandler<List<int>>
    {
        /// <summary>
        /// Compiled once and shared by all instances of this class. It returns every row for one
        /// protocol link and description, that is, all elements of one stored list. Write uses it
        /// only to decide whether old rows must be deleted first.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Integer_Property>> compiledGetIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                from i in ctx.Belrobex_Protocol_Integer_Properties
                where i.Lnk_Belrobex_Protocols == dbId &&
                      i.Prop_Int_Descr == propDescr
                select i);

        /// <summary>
        /// Works only on the property objects passed in, with no database or cache access; the
        /// third selector supplies the sequence number the base helper needs.
        /// </summary>
        override public List<int> Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // get all possible Integer List property values
            return GetPropertyValueList<Belrobex_Protocol_Integer_Property, int>(properties,
                        // first need to find the proper table with the correct description (name)
                              p => p.Prop_Int_Descr == name,
                        // after finding select the property thaht contains the value
                              p => (int)p.Prop_Int_Value,
                        // and select the sequence number that is necessary to rebuild the list
                              p => p.Prop_Int_ListSeqNr, ref result);
        }

        /// <summary>
        /// Reads the list from the table cache, not the database. valid is set to true on every
        /// path, including not-found and exception paths, so failure shows only as an empty list
        /// and, on exception, an error code in result.
        /// </summary>
        override public List<int> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess cm = new ConfigDbAccess();
                cm.GetDatabaseContext(contextId, ref result);

                // Every cached row, from all protocols, is sorted by Prop_Int_ListSeqNr and turned
                // into a key "link|description|seqNr" that maps to its value; filtering for this
                // property happens afterwards.
                var list = CacheManager.FromCacheDictionary(
                    from x in CacheManager.GetTableFromCache<Belrobex_Protocol_Integer_Property>(contextId, ref result)
                    orderby x.Prop_Int_ListSeqNr
                    select x,
                    x => x.Lnk_Belrobex_Protocols + "|" + x.Prop_Int_Descr + "|" + x.Prop_Int_ListSeqNr,
                    x => (int)x.Prop_Int_Value);
                // list.Count counts the rows of the whole cached table, not of this property. If
                // the table has rows but none match, the result is an empty list and the log entry
                // below is not written.
                if (list.Count > 0)
                {
                    // The trailing "|" bounds the description. For dbId 5 and "Speed" the prefix
                    // is "5|Speed|", which matches "5|Speed|0" and "5|Speed|1" but not
                    // "5|SpeedMax|0" or "55|Speed|0".
                    string key = "" + dbId + "|" + propDescr + "|";
                    return (from k in list where k.Key.StartsWith(key) select k.Value).ToList();
                }

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntListPropertyHandler integer value not found {0} for Protocol {1}", propDescr, dbId);
                return new List<int>();
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; the error code carries the message plus the full
                // inner exception text, and the caller gets an empty list.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntListPropertyHandler::read integer", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntListPropertyHandler::read integer {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                // return invalid value 
                return new List<int>();
            }
        }

        /// <summary>
        /// Long ids are rejected: valid is false, result gets PropertyHandlerNotImplemented, and
        /// null is returned rather than an empty list.
        /// </summary>
        override public List<int> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Replaces the stored list for (dbId, propDescr) as a whole; the valid and rowId
        /// parameters are not used.
        /// </summary>
        override public void Write(int contextId, string propDescr, List<int> value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                var ctx = cfg.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Protocol_Integer_Property> query = new List<Belrobex_Protocol_Integer_Property>();

                // While the measured model is serializing, the existing-row lookup is skipped, so
                // query stays empty and nothing is deleted before inserting.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    query = compiledGetIntProps.Invoke(ctx, dbId, propDescr).ToList();
                }
                // Removal goes through Delete, which opens its own ConfigDbAccess, selects the
                // same rows and submits their removal before any insert starts.
                if (query.Count > 0)
                {
                    // delete old values
                    Delete(contextId, propDescr, dbId, rowId, ref result);
                }

                // If result is not Success, for instance because Delete added an error code, no
                // element is inserted.
                if (result.Success)
                {
                    // insert
                    int i = 0;
                    // Elements are inserted in list order with sequence numbers 0, 1, 2 and so on.
                    // For value [7, 3] the rows are (7, 0) and (3, 1), the order Read sorts by. An
                    // empty list leaves no rows, and a null list throws here and is caught below.
                    foreach (int o in value)
                    {
                        int? retVal = 0;
                        // The stored procedure's out value retVal is not examined.
                        ctx.Sp_InsertProtocolIntegerProperty(propDescr, o, i, dbId, out retVal);
                        ctx.StoredProcedureExecuted = true;
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntListPropertyHandler::write integer", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntListPropertyHandler::write integer {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        override public void Write(int contextId, string propDescr, List<int> value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes all elements of the list: every matching row is marked for deletion and a single
        /// SubmitChanges sends them together.
        /// </summary>
        override public void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                var ctx = cfg.GetDatabaseContext(contextId, ref result);

                // get entry
                var values = from i in ctx.Belrobex_Protocol_Integer_Properties
                             where i.Lnk_Belrobex_Protocols == dbId &&
                                   i.Prop_Int_Descr == propDescr
                             select i;

                foreach (var v in values)
                {
                    ctx.Belrobex_Protocol_Integer_Properties.DeleteOnSubmit(v);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntListPropertyHandler::delete integer", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntListPropertyHandler::delete integer {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        override public void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        override public List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs: result gets no error code, so the caller
        /// sees success together with a null list.
        /// </summary>
        override public List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
