/*
 * Reads, writes and deletes pseudo wire properties of two kinds, strings and bools, where each
 * value is keyed by a pseudo wire id and a property descriptor. Database reads filter a cached
 * copy of the table held by CacheManager. Writes go through a database context: an existing row is
 * updated with SubmitChanges, and a missing one is inserted with a stored procedure. While the
 * static ConfigDbAccess.IsMeasuredModelSerializing flag is set, the lookup is skipped and every
 * write inserts. Failures are not thrown; they are added to the caller's MethodResult and logged.
 * The long-id overloads do no work beyond reporting that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BELROBEX.Common;
using System.Data;
using Devart.Data.Linq;
using Quavanex.Linq;

// ReSharper disable once CheckNamespace
namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Class to handle the PseudoWire String properties (getter and setter)
    /// </summary>
    public class PseudoWireStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// This query is compiled once and shared by every instance of this handler. Given a
        /// context, a descriptor and a pseudo wire id, it returns all matching string rows. Only
        /// Write uses it; Read filters the cache and Delete builds its own query.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Pseudowire_String_Property>> compiledGetPseudoWireStringProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Pseudowire_String_Properties.Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_String_Descr == propDescr));

        /// <summary>
        /// Hands the base GetPropertyValue a predicate that matches the descriptor to name and a
        /// selector that reads the string value. The search runs over property objects the caller
        /// has already loaded, without touching the database.
        /// </summary>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Pseudowire_String_Property>
                        (properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value,
                        ref result);
        }

        /// <summary>
        /// Looks the value up in the cached table, not in the database. It only succeeds when
        /// exactly one row matches the pseudo wire id and descriptor. If two rows match, the count
        /// is 2, so the call reports propertyNotFound and returns null, just as it does for zero
        /// matches.
        /// </summary>
        public override string Read(int contextId, string propDescr, int dbId, string rowId,  out bool valid, ref MethodResult result)
        {
            // valid is set here and is not changed afterwards, so it is still true on the
            // not-found and exception paths.
            valid = true;
            try
            {
                // ToList runs the filter at once, so the count check below sees a fixed snapshot
                // of the cache.
                List<Belrobex_Pseudowire_String_Property> list = CacheManager.GetTableFromCache<Belrobex_Pseudowire_String_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_String_Descr == propDescr).ToList();

                if(list.Count == 1)
                {
                    return list[0].Prop_String_Value;
                }
                // The error code carries the descriptor and the id so the caller can tell which
                // lookup failed.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr , dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetPseudoWireProperty value not found {0} for Pseudo wire {1}", 
                    propDescr, dbId);
                return null;
            }
            catch (Exception ex)
            {
                // The recorded text is the exception message, a space, and the full inner
                // exception text when there is one; otherwise it is the message followed by a
                // space.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetPseudoWireProperty::read", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetPseudoWireProperty::read: {0}", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// This overload does nothing but report PropertyHandlerNotImplemented. It sets valid to
        /// false and returns null.
        /// </summary>
        public override string Read(int contextId, string propDescr, long dbId, string rowId,  out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This is an upsert on a single row. If no row matches, a new one is inserted through the
        /// stored procedure. If one or more rows match, only the first is changed and submitted, so
        /// any duplicates keep their old values.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cda.GetDatabaseContext(contextId, ref result);

                var list = new List<Belrobex_Pseudowire_String_Property>();
                // While the model is serializing, the list stays empty. The count check below then
                // always takes the insert branch, even if a matching row already exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {   // Retrieve not necessary during serialize with measured...                
                    list = compiledGetPseudoWireStringProps(ctx, propDescr, dbId).ToList();
                }

                if (list.Count == 0)
                {
                    int? newIndex = 0;
                    // The stored procedure writes the row directly, so the new row does not go
                    // through SubmitChanges. The id it returns in newIndex is not read.
                    ctx.Sp_InsertPseudoWireStringProperty(propDescr, value, dbId, out newIndex);
                    // Marks the context so it is known that a stored procedure ran on it.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // The row came from the compiled query on this same context, so the change is
                    // tracked and SubmitChanges persists it.
                    list[0].Prop_String_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireStringPropertyHandler::write",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireStringPropertyHandler::write {0}", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Only records PropertyHandlerNotImplemented and logs it; nothing is written.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Queues every row that matches the id and descriptor, duplicates included, then commits
        /// them all in one SubmitChanges call. If nothing matches, the submit has no pending
        /// deletes.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cda.GetDatabaseContext(contextId, ref result);

                foreach(var item in ctx.Belrobex_Pseudowire_String_Properties.Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_String_Descr == propDescr))
                {
                    ctx.Belrobex_Pseudowire_String_Properties.DeleteOnSubmit(item);
                }

                // Nothing is deleted until this call, which is the point where queued deletes are
                // sent to the database.
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWirePropertyHandler::delete", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWirePropertyHandler::delete {0}", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Reports PropertyHandlerNotImplemented and logs it without deleting anything.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Adds PropertyHandlerNotImplemented to result, logs it and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Logs and returns null but adds no error code, so result is left unchanged.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

    }

    /// <summary>
    /// Class to handle the pseudo wire boolean properties (getter and setter)
    /// </summary>
    public class PseudoWireBoolPropertyHandler : PropertyHandler<bool>
    {

        /// <summary>
        /// This is the bool counterpart of the compiled string query. It is shared by all instances
        /// and used only by Write.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Pseudowire_Bool_Property>> compiledGetPseudoWireBoolProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                ctx.Belrobex_Pseudowire_Bool_Properties.Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Bool_Descr == propDescr));

        /// <summary>
        /// Works the same way as the string version, but selects Prop_Bool_Value from the loaded
        /// objects.
        /// </summary>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Pseudowire_Bool_Property>
                    (properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value,
                    ref result);
        }

        /// <summary>
        /// Needs exactly one match in the cached bool table. With zero or several matches, or after
        /// an exception, it returns false, so a stored false can only be told apart from a failure
        /// through result.
        /// </summary>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId,  out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                cda.GetDatabaseContext(contextId, ref result);

                // The filter uses the same key as the string handler: the pseudo wire id and the
                // descriptor.
                List<Belrobex_Pseudowire_Bool_Property> list = CacheManager.GetTableFromCache<Belrobex_Pseudowire_Bool_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Bool_Descr == propDescr).ToList();

                if(list.Count == 1)
                {
                    return list[0].Prop_Bool_Value;
                }
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetPseudoWireProperty value not found {0} for pseudo wire {1}", 
                    propDescr, dbId);
                // On this path valid stays true, as it was set on entry.
                return false;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWirePropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWirePropertyHandler::read {0}", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return false;
            }
        }

        /// <summary>
        /// Reports PropertyHandlerNotImplemented, sets valid to false and returns false.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId,  out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return false;
        }

        /// <summary>
        /// This follows the string Write: it inserts through the stored procedure when no row is
        /// found, and otherwise updates the first matching row and submits the change.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cda.GetDatabaseContext(contextId, ref result);

                var list = new List<Belrobex_Pseudowire_Bool_Property>();
                // While serializing, the lookup is skipped, so the insert branch is always taken.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {   // Retrieve not necessary during serialize with measured...                
                    list = compiledGetPseudoWireBoolProps(ctx, propDescr, dbId).ToList();
                }

                if (list.Count == 0)
                {
                    int? newIndex = 0;
                    // Convert.ToSByte turns true into 1 and false into 0, which is the numeric
                    // form the procedure takes.
                    ctx.Sp_InsertPseudoWireBoolProperty(propDescr, Convert.ToSByte(value), dbId, out newIndex);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated; other duplicates keep their old
                    // values.
                    list[0].Prop_Bool_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireBoolPropertyHandler::write",
                                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireBoolPropertyHandler::write {0}", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }

        }

        /// <summary>
        /// Records PropertyHandlerNotImplemented and logs it; nothing is stored.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every matching bool row in a single SubmitChanges call. Errors are recorded in
        /// result instead of being thrown.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = cda.GetDatabaseContext(contextId, ref result);

                // Each matching row is only queued here; the rows are removed when SubmitChanges
                // runs below.
                foreach(var item in ctx.Belrobex_Pseudowire_Bool_Properties.Where(i => i.Lnk_Belrobex_PseudoWires == dbId && i.Prop_Bool_Descr == propDescr))
                {
                    ctx.Belrobex_Pseudowire_Bool_Properties.DeleteOnSubmit(item);
                }

                ctx.SubmitChanges();

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "PseudoWireBoolPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "PseudoWireBoolPropertyHandler::delete {0}", 
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Reports PropertyHandlerNotImplemented and logs it without deleting anything.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Adds PropertyHandlerNotImplemented to result, logs it and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Like the string handler's int overload, this only logs and returns null, leaving result
        /// unchanged.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

    }

}
