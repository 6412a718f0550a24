/*
 * Keeps a boolean value and a validity flag for each network element property, keyed by element
 * id, property description and row id. Reads come from a list of change-notifying objects or from
 * a cached copy of the table, while writes, deletes and row listings run against a database
 * context fetched per call from the context id. Failures are not thrown to the caller: each path
 * adds an error code to the MethodResult, logs, and returns false or null. The overloads taking a
 * long key only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO.Compression;
using System.ComponentModel;
using Quavanex.Linq;
using Devart.Data.MySql.Linq;
using Devart.Data.MySql;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class NetworkElementBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled once and shared by every call; it matches all three key parts and is used by
        /// Write to decide between inserting a new row and updating an existing one.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_Bool_Property>> compiledGetNetworkElementBoolPropsByRow =
            CompiledQuery.Compile<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_Bool_Property>>(
                (ctx, dbId, propDescr, rowId) =>
                ctx.Belrobex_Networkelement_Bool_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Bool_Descr == propDescr && i.Prop_Bool_Row_Id == rowId));

        /// <summary>
        /// Returns only the row ids for one element and description; the list has no Distinct, so
        /// duplicated rows would show their id more than once.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<string>> compiledGetNetworkElementBoolProps =
            CompiledQuery.Compile<ConfigDatabaseDataContext, int, string, IQueryable<string>>(
                (ctx, dbId, propDescr) =>
                ctx.Belrobex_Networkelement_Bool_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Bool_Descr == propDescr).Select(i => i.Prop_Bool_Row_Id));


        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // The predicate compares only the description, and the selector returns only
            // Prop_Bool_Value, so this overload gives no validity flag back.
            return GetPropertyValue<Belrobex_Networkelement_Bool_Property>(properties, p => p.Prop_Bool_Descr == name,
                v => v.Prop_Bool_Value,
                ref result);
        }

        /// <summary>
        /// Lezen van specifieke eigenschap
        /// </summary>
        /// <param name="contextId">database context</param>
        /// <param name="propDescr">eigenschap naam</param>
        /// <param name="dbId">key in Belrobex_NetworkElements</param>
        /// <param name="valid">true als eigenschap geldig</param>
        /// <param name="result">fout retour</param>
        /// <returns></returns>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Starts as true, and every failure path below sets it to false before returning.
            valid = true;
            try
            {
                // Filters the cached table in memory rather than querying the database, using the
                // same three keys as the compiled row query.
                List<Belrobex_Networkelement_Bool_Property> props =
                CacheManager.GetTableFromCache<Belrobex_Networkelement_Bool_Property>(contextId, ref result).Where(
                    i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Bool_Descr == propDescr && i.Prop_Bool_Row_Id == rowId).ToList();
                // Exactly one match is required; both zero rows and duplicates go to the not-found
                // branch, so two rows for the same key still report propertyNotFound.
                if (props.Count() == 1)
                {
                    valid = props[0].Prop_Bool_Valid;
                    return props[0].Prop_Bool_Value;
                }
                else
                {
                    valid = false;
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[] { propDescr, dbId }));
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetNetworkElementProperty value not found {0} for node {1}", propDescr, dbId);
                    // A missing property returns false, just like a stored false, so callers must
                    // check valid or result to tell them apart.
                    return false;
                }
            }
            catch (Exception ex)
            {
                valid = false;
                // The error text joins the exception message with the full inner exception, if
                // there is one, so the cause of a wrapped database error is kept.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementBoolPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementBoolPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return false;
            }
        }

        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long-key overloads are not supported by this handler: the call is refused with
            // an error code and valid is false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return false;
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess c = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = c.GetDatabaseContext(contextId, ref result);

                // ToList runs the query now, so the count and the update below use rows loaded by
                // this context and tracked for SubmitChanges.
                var props = compiledGetNetworkElementBoolPropsByRow(ctx, dbId, propDescr, rowId).ToList();

                // With no existing row, the insert runs through a stored procedure.
                // Convert.ToSByte turns true into 1 and false into 0, and the returned id is not
                // used.
                if (props.Count() == 0)
                {
                    int? id = 0;
                    ctx.Sp_InsertNetworkElementBoolProperty(propDescr, Convert.ToSByte(value), Convert.ToSByte(valid), rowId, dbId, out id);
                    // The insert path only sets this flag on the context and does not call
                    // SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first match is updated; if duplicate rows exist, the others keep
                    // their old values.
                    props[0].Prop_Bool_Valid = valid;
                    props[0].Prop_Bool_Value = value;
                    ctx.SubmitChanges();
                }

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementBoolPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementBoolPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writes with a long key are refused with an error code and no database access.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Verwijder specifieke eigenschap
        /// </summary>
        /// <param name="contextId">database context</param>
        /// <param name="propDescr">eigenschap naam</param>
        /// <param name="dbId">key in Belrobex_NetworkElements</param>
        /// <param name="result">fout retour</param>
        /// <returns></returns>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess c = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = c.GetDatabaseContext(contextId, ref result);

                // Every matching row is marked for deletion, so duplicates are all removed; zero
                // matches is not an error.
                foreach (Belrobex_Networkelement_Bool_Property belrobex_Networkelement_Bool_Property in
                    ctx.Belrobex_Networkelement_Bool_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Bool_Descr == propDescr && i.Prop_Bool_Row_Id == rowId))
                    ctx.Belrobex_Networkelement_Bool_Properties.DeleteOnSubmit(belrobex_Networkelement_Bool_Property);

                // The marked deletions reach the database only here; an exception at this point is
                // caught below and reported.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementBoolPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementBoolPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Deletes with a long key are refused with an error code and no database access.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Row listing with a long parent key is not supported and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Lijst met alle keys voor bepaalde eigenschap
        /// </summary>
        /// <param name="contextId">database context</param>
        /// <param name="propDescr">eigenschap naam</param>
        /// <param name="parentLink">key in Belrobex_NetworkElements</param>
        /// <param name="result">fout retour</param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess c = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = c.GetDatabaseContext(contextId, ref result);

                // With no matching rows this returns an empty list; null comes back only from the
                // catch branch.
                var Properties = compiledGetNetworkElementBoolProps(ctx, parentLink, propDescr).ToList();

                return Properties;
            }
            catch (Exception ex)
            {
                // The error code and the log name SelectAllRows as the method that failed, and the
                // caller gets null instead of a list.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementBoolPropertyHandler::SelectAllRows", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementBoolPropertyHandler::SelectAllRows {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
    }
}
