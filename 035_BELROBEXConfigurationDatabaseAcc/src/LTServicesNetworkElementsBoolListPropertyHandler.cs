/*
 * Reads, writes and deletes a list-valued boolean property of an LT services network element,
 * stored as one row per element keyed by the element's link id and the property description and
 * ordered by a list sequence number. Reads come from the per-context table cache, while writes and
 * deletes use a database context from ConfigDbAccess. A write replaces the whole list: it removes
 * existing rows through Delete, then inserts one row per value with a stored procedure. The
 * long-id overloads and both SelectAllRows overloads do nothing but log, and all of them except
 * the Int32 SelectAllRows also add PropertyHandlerNotImplemented to result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using System.ComponentModel;
using System.Linq.Expressions;
using Quavanex.Linq;
using Devart.Data.Linq;
namespace BELROBEX.ConfigurationDatabaseAccess
{
  public class LTServicesNetworkElementsBoolListPropertyHandler : PropertyHandler<List<bool> >
  {
    /// <summary>
    /// Compiled once and shared by every instance. Given a context, it returns all rows for one
    /// element (dbId) and one description, in no set order. Write uses it to decide whether old
    /// rows must be deleted first.
    /// </summary>
    private static Func<ConfigDatabaseDataContext, string, Int32, IQueryable<Belrobex_Lt_Networkelements_Services_Bool_Property> >
      compiledGetLTServicesNetworkElementsBoolProps =
        CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, Int32 dbId) =>
          ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties.Where(
            i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Bool_Descr == propDescr));

    /// <summary>
    /// Reads the list from an in-memory collection of property objects rather than the database. It
    /// passes the base helper a description filter, the value selector and the list sequence number
    /// selector.
    /// </summary>
    public override List<bool> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
    {
      return
        GetPropertyValueList<Belrobex_Lt_Networkelements_Services_Bool_Property, bool>(properties,
          p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, p => p.Prop_Bool_ListSeqNr, ref result);
    }

    public override List<bool> Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid,
      ref MethodResult result)
    {
      // valid is never set to false here: a missing property and a caught exception both return an
      // empty list with valid still true, so callers must check result or the list length.
      valid = true;
      try
      {
        // Sorting by Prop_Bool_ListSeqNr returns values in stored order. For example, rows with
        // sequence numbers 2, 0, 1 holding true, false, true give [false, true, true].
        var lst = CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Services_Bool_Property>(contextId, ref result)
          .Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Bool_Descr == propDescr)
          .OrderBy(i => i.Prop_Bool_ListSeqNr).Select(i => i.Prop_Bool_Value).ToList();
        if (lst.Count > 0)
          return lst;
        // An empty result is only logged as a warning and is not added to result as an error.
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsBoolListPropertyHandler bool value not found {0} for LT Services NetworkElements {1}",
          propDescr, dbId);
        return new List<bool>();
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsBoolListPropertyHandler::read bool ",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsBoolListPropertyHandler::read bool {0}",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
        return new List<bool>();
      }
    }

    public override List<bool> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
      ref MethodResult result)
    {
      valid = false;
      result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
      Logging.Write(KnownTracer.Database, TracingLevel.Warning,
        "Read with long dbId not implemented for this handler");
      return null;
    }

    public override void Write(int contextId, string propDescr, List<bool> value, bool valid, Int32 dbId,
      string rowId, ref MethodResult result)
    {
      try
      {
        var configDb = new ConfigDbAccess();
        var ctx = ( ConfigDatabaseDataContext )configDb.GetDatabaseContext(contextId, ref result);
        //Get all
        var lst = new List<Belrobex_Lt_Networkelements_Services_Bool_Property>();
        // While the measured model is serializing, the lookup is skipped. lst stays empty, so no
        // delete runs and the new values are only inserted.
        if (!ConfigDbAccess.IsMeasuredModelSerializing)
          lst = compiledGetLTServicesNetworkElementsBoolProps(ctx, propDescr, dbId).ToList();

        //If a value exists, delete all the values.
        if (lst.Count > 0)
        {
          // Delete gets its own context through ConfigDbAccess and submits the removal of every
          // matching row at any position. Any error it records makes result.Success false and
          // stops the inserts below.
          Delete(contextId, propDescr, dbId, rowId, ref result);
        }

        // result is shared with callers and earlier steps, so any failure already recorded in it,
        // not only one from Delete, skips the inserts.
        if (result.Success)
        {
          // Positions start at 0 and follow the order of value, and Convert.ToSByte maps true to 1
          // and false to 0. For example, [true, false, true] becomes inserts of (1, pos 0), (0,
          // pos 1), (1, pos 2). An empty list inserts nothing.
          var posInList = 0;
          foreach (var val in value)
          {
            int? newId;
            ctx.Sp_InsertLTServicesNetworkElementBoolProperty(propDescr, Convert.ToSByte(val), posInList, dbId, out newId);
            ctx.StoredProcedureExecuted = true;
            posInList = posInList + 1;
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsBoolListPropertyHandler::write bool",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsBoolListPropertyHandler::write bool {0}",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
      }
    }

    public override void Write(int contextId, string propDescr, List<bool> value, bool valid, long dbId,
      string rowId, ref MethodResult result)
    {
      result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
      Logging.Write(KnownTracer.Database, TracingLevel.Warning,
        "Write with long dbId not implemented for this handler");
    }

    public override void Delete(int contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
    {
      try
      {
        var configDb = new ConfigDbAccess();
        var ctx = ( ConfigDatabaseDataContext )configDb.GetDatabaseContext(contextId, ref result);
        // Rows are read from the database context, not the cache. Each one is queued with
        // DeleteOnSubmit, and nothing is removed until SubmitChanges sends all deletions together;
        // with no matching rows there is nothing to send.
        var ltServicesNetworkElementsIntProperties = ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties
          .Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Bool_Descr == propDescr);

        foreach (var element in ltServicesNetworkElementsIntProperties)
        {
          ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties.DeleteOnSubmit(element);
        }
        ctx.SubmitChanges();
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsBoolListPropertyHandler::delete bool",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsBoolListPropertyHandler::delete bool {0}",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
      }
    }

    public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
    {
      result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
      Logging.Write(KnownTracer.Database, TracingLevel.Warning,
        "Delete with long dbId not implemented for this handler");
    }

    public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
    {
      result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
      Logging.Write(KnownTracer.Database, TracingLevel.Warning,
        "SelectAllRows not implemented for this handler");
      return null;
    }

    /// <summary>
    /// Unlike the long overload, this one only logs and adds no error code, so result.Success is
    /// unaffected even though null is returned.
    /// </summary>
    public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
    {
      Logging.Write(KnownTracer.Database, TracingLevel.Warning,
        "SelectAllRows not implemented for this handler");
      return null;
    }
  }
}
