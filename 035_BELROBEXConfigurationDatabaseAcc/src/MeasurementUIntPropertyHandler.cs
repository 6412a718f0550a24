namespace BELROBEX.ConfigurationDatabaseAccess
{
   using System;
   using System.Collections.Generic;
   
   using System.Linq;
   using Devart.Data.Linq;

   using BELROBEX.Common;

    /// <summary>
   /// Specializzazione degli handlers delle properties.
   /// </summary>
   public class MeasurementUIntPropertyHandler : PropertyHandler<uint>
   {
      /// <summary>
      /// The query is compiled once per type and stored statically, so every instance and thread
      /// reuses the same translation. Each call supplies its own data context. It matches rows by
      /// measurement id and property name together.
      /// </summary>
      static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Integer_Property>> compiledGetMeasurementIntProps =
         CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
            ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr));

      /// <summary>
      /// Lettura del valore di una proprieta'.
      /// </summary>
      /// <remarks>E' l'unica versione disponibile</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Id della riga che contiene la proprieta'.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="valid">Indica se la proprieta' letta da vettore (false) o da cache (true).</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>Valore della proprieta'.</returns>
      public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
      {
         // Set to true only when exactly one row is read.
         valid = false;
         try
         {
            // Controllo gestione risorse interne
            ConfigDbAccess conf = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = conf.GetDatabaseContext(contextId, ref result);

            // ToList runs the query once, so the Count and First calls below read from memory
            // instead of going back to the database.
            List<Belrobex_Measurement_Integer_Property> gps = compiledGetMeasurementIntProps(ctx, propDescr, dbId).ToList();
            // Exactly one matching row is required. Zero rows and duplicate rows are both reported
            // as property-not-found, and the method returns 0. Because 0 is also a storable value,
            // callers must check valid or result to tell the two apart.
            if (gps.Count() == 1)
            {
               // The stored column value is converted to uint here. Values stored through the long
               // handler share the same table and column.
               valid = true;
               return (uint)gps.First().Prop_Int_Value;
            }
            else
            {
               // The error carries both the property name and the measurement id, so the trace
               // identifies which lookup failed.
               result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
               Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
            }
            // This is reached only after the not-found branch. A successful read has already
            // returned above.
            return 0u;
         }
         catch (Exception e)
         {
            // The exception is recorded and not rethrown, so callers learn of database failures
            // only through result and valid. The inner exception text is appended when present.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            // A database failure returns the same 0 as a missing property. Only valid and the
            // error code in result distinguish them.
            return 0u;
         }
      }

      /// <summary>
      /// Lettura del valore di una proprieta'.
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Non utilizzato.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="valid">Indica se la proprieta' letta da vettore (false) o da cache (true).</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>Valore intero di stato.</returns>
      public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
      {
         // valid is false only on this unsupported path. The supported read always reports true.
         valid = false;
         // Addressing a row by an int id is not handled by this handler. The call reports the
         // not-implemented code and returns 0.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
         return 0u;
      }

      /// <summary>
      /// Scrittura di una proprieta'
      /// </summary>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="value">Valore assegnato alla proprietà.</param>
      /// <param name="valid">Non utilizzato.</param>
      /// <param name="dbId">Id dellariga in cui e' contenuta la proprieta'.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
      {
         try
         {
            // Controllo gestione risorse interne
            ConfigDbAccess conf = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = conf.GetDatabaseContext(contextId, ref result);

            // This uses the same lookup as Read, so Write and Read agree on which row holds a
            // property.
            List<Belrobex_Measurement_Integer_Property> gps = compiledGetMeasurementIntProps(ctx, propDescr, dbId).ToList();
            // When no row exists, a new one is inserted through the stored procedure. Otherwise
            // only the first matching row is updated, and any duplicates keep their old values.
            if (gps.Count() == 0)
            {
               long? result1 = 0;

               // This flag is set on the context before the insert procedure runs.
               ctx.StoredProcedureExecuted = true;
               ctx.Sp_InsertMeasurementIntegerProperty(propDescr, value, dbId, out result1);
            }
            else
            {
               // valorizzo le proprietà
               gps[0].Prop_Int_Value = value;
               // Only the update path needs SubmitChanges. The change to the tracked gps[0] is
               // written here, and the insert path has already reached the database through the
               // procedure.
               ctx.SubmitChanges();
            }
         }
         catch (Exception e)
         {
            // Failures, including a missing context or a constraint error, are recorded in result
            // and logged. The method never throws.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
         }
      }

      /// <summary>
      /// Scrittura di una proprieta'
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="value">Valore assegnato alla proprietà.</param>
      /// <param name="valid">Non utilizzato.</param>
      /// <param name="dbId">Non utilizzato.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
      {
         // Int-id writes are rejected, and nothing is written to the database.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with int dbId not implemented for this handler");
      }

      /// <summary>
      /// Cancellazione di una proprieta'
      /// </summary>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Id dellariga in cui e' contenuta la proprieta'.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
      {
         try
         {
            // Controllo gestione risorse interne
            ConfigDbAccess conf = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = conf.GetDatabaseContext(contextId, ref result);

            // Every matching row is queued for deletion, so duplicates are removed as well. If
            // nothing matches, SubmitChanges runs with nothing pending and no error is recorded.
            foreach (Belrobex_Measurement_Integer_Property g in ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr))
            {
               ctx.Belrobex_Measurement_Integer_Properties.DeleteOnSubmit(g);
            }
            // All deletions are sent in one SubmitChanges after the loop. A failure there is
            // caught below.
            ctx.SubmitChanges();
         }
         catch (Exception e)
         {
            // The delete failure is recorded with the same generic database error code used by
            // read and write.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
         }
      }

      /// <summary>
      /// Cancellazione di una proprieta'
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Non utilizzato.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
      {
         // Int-id deletes are rejected, and the database is not touched.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with int dbId not implemented for this handler");
      }

      /// <summary>
      /// Selezione delle righe di una proprieta'.
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="parentLink">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>null</returns>
      public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
      {
         // Listing rows is not offered by this handler. Callers get null together with the
         // not-implemented code.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
         // The null return must be checked by callers before the list is used.
         return null;
      }

      /// <summary>
      /// Selezione delle righe di una proprieta'.
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="parentLink">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>null</returns>
      public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
      {
         // This overload only logs and returns null. No error code is added to result, so callers
         // see no error there.
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
         return null;
      }
   }
}

namespace BELROBEX.ConfigurationDatabaseAccess
{
   using System;
   using System.Collections.Generic;
   
   using System.Linq;
   using Devart.Data.Linq;

   using BELROBEX.Common;

    /// <summary>
   /// Specializzazione degli handlers delle properties.
   /// </summary>
   public class MeasurementLongPropertyHandler : PropertyHandler<long>
   {
      /// <summary>
      /// This handler reads the same integer property table as the uint handler, with the same
      /// compiled query per type.
      /// </summary>
      static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Integer_Property>> compiledGetMeasurementIntProps =
         CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
            ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr));

      /// <summary>
      /// Lettura del valore di una proprieta'.
      /// </summary>
      /// <remarks>E' l'unica versione disponibile</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Id della riga che contiene la proprieta'.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="valid">Indica se la proprieta' letta da vettore (false) o da cache (true).</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>Valore della proprieta'.</returns>
      public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
      {
         // Set to true only when exactly one row is read.
         valid = false;
         // This follows the same pattern as the uint handler. Failures are caught, recorded in
         // result and logged, and a sentinel value is returned.
         try
         {
            // Controllo gestione risorse interne
            ConfigDbAccess conf = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = conf.GetDatabaseContext(contextId, ref result);

            // ToList materialises the rows once, so the count check and First do not query the
            // database again.
            List<Belrobex_Measurement_Integer_Property> gps = compiledGetMeasurementIntProps(ctx, propDescr, dbId).ToList();
            // Exactly one matching row is required. Zero rows or duplicate rows give the not-found
            // error.
            if (gps.Count() == 1)
            {
               valid = true;
               return gps.First().Prop_Int_Value;
            }
            else
            {
               // The not-found error records the property name and the measurement id.
               result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
               Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for node {1}", propDescr, dbId);
            }
            // In this handler -1 is the value for not-found and error cases, where the uint
            // handler uses 0. A stored -1 can only be told apart through valid or result.
            return -1;
         }
         catch (Exception e)
         {
            // The exception message and any inner exception text go into the error code and the
            // trace. The exception is not rethrown.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            return -1;
         }
      }

      /// <summary>
      /// Lettura del valore di una proprieta'.
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Non utilizzato.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="valid">Indica se la proprieta' letta da vettore (false) o da cache (true).</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>Valore intero di stato.</returns>
      public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
      {
         // Only this unsupported path reports valid as false.
         valid = false;
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
         // Int-id reads return -1 along with the not-implemented code.
         return -1;
      }

      /// <summary>
      /// Scrittura di una proprieta'
      /// </summary>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="value">Valore assegnato alla proprietà.</param>
      /// <param name="valid">Non utilizzato.</param>
      /// <param name="dbId">Id dellariga in cui e' contenuta la proprieta'.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
      {
         try
         {
            // Controllo gestione risorse interne
            ConfigDbAccess conf = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = conf.GetDatabaseContext(contextId, ref result);

            // The row lookup matches Read, so a value written here is found by a later Read with
            // the same name and id.
            List<Belrobex_Measurement_Integer_Property> gps = compiledGetMeasurementIntProps(ctx, propDescr, dbId).ToList();
            // With no existing row the value is inserted through the stored procedure. Otherwise
            // the first matching row is updated and any duplicates are left as they were.
            if (gps.Count() == 0)
            {
               long? result1 = 0;
               // Here the procedure runs before the context flag is set.
               ctx.Sp_InsertMeasurementIntegerProperty(propDescr, value, dbId, out result1);
               ctx.StoredProcedureExecuted = true;
               
            }
            else
            {
               // valorizzo le proprietà
               gps[0].Prop_Int_Value = value;
               // SubmitChanges writes the tracked change to the existing row. The insert path does
               // not call it.
               ctx.SubmitChanges();
            }
         }
         catch (Exception e)
         {
            // Write failures are recorded in result and logged. The method never throws, so
            // callers must inspect result.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
         }
      }

      /// <summary>
      /// Scrittura di una proprieta'
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="value">Valore assegnato alla proprietà.</param>
      /// <param name="valid">Non utilizzato.</param>
      /// <param name="dbId">Non utilizzato.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
      {
         // Int-id writes are refused without touching the database.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with int dbId not implemented for this handler");
      }

      /// <summary>
      /// Cancellazione di una proprieta'
      /// </summary>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Id dellariga in cui e' contenuta la proprieta'.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
      {
         // Delete uses the same catch-and-record pattern as read and write.
         try
         {
            // Controllo gestione risorse interne
            ConfigDbAccess conf = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = conf.GetDatabaseContext(contextId, ref result);

            // All rows with this name and measurement id are queued for deletion, including
            // duplicates. With no match nothing is deleted and no error is reported.
            foreach (Belrobex_Measurement_Integer_Property g in ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr))
            {
               ctx.Belrobex_Measurement_Integer_Properties.DeleteOnSubmit(g);
            }
            // Queued deletions are sent together, and a failure here is caught below.
            ctx.SubmitChanges();
         }
         catch (Exception e)
         {
            // The delete failure is recorded in result and traced, and is not rethrown.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "MeasurementIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
         }
      }

      /// <summary>
      /// Cancellazione di una proprieta'
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="dbId">Non utilizzato.</param>
      /// <param name="rowId">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
      {
         // Int-id deletes are refused, and no rows are touched.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with int dbId not implemented for this handler");
      }

      /// <summary>
      /// Selezione delle righe di una proprieta'.
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="parentLink">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>null</returns>
      public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
      {
         // Row listing is not offered. The method returns null with the not-implemented code.
         result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
         return null;
      }

      /// <summary>
      /// Selezione delle righe di una proprieta'.
      /// </summary>
      /// <remarks>Non implementata per questo handler</remarks>
      /// <param name="contextId">Id del thread chiamante.</param>
      /// <param name="propDescr">Nome della proprieta'.</param>
      /// <param name="parentLink">Non utilizzato.</param>
      /// <param name="result"><see cref="MethodResult"/></param>
      /// <returns>null</returns>
      public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
      {
         // This overload logs and returns null without adding an error code to result.
         Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
         return null;
      }
   }
}
