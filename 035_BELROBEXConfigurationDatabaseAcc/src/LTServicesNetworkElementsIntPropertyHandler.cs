/*
 * Reads, writes and deletes a single integer property of an LT services network element, stored as
 * a row keyed by the element's link id and the property description. Reads use the per-context
 * table cache, turned into a dictionary keyed by "linkId|description" over rows at list position
 * 0. Writes and deletes work through a database context from ConfigDbAccess. A write updates the
 * first existing row if one is found, and otherwise inserts a row at position 0 with a stored
 * procedure. The long-id overloads and SelectAllRows only log, and all except the Int32
 * SelectAllRows also add PropertyHandlerNotImplemented to result.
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
  public class LTServicesNetworkElementsIntPropertyHandler : PropertyHandler<int>
  {
    /// <summary>
    /// Static compiled query shared by all instances. It returns every row for one element and
    /// description, regardless of list position. Write uses it to choose between insert and update.
    /// </summary>
    private static Func<ConfigDatabaseDataContext, string, Int32, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property> >
      compiledGetLTServicesNetworkElementsIntProps =
        CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, Int32 dbId) =>
          ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(
            i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr));

    /// <summary>
    /// Reads from an in-memory property collection rather than the database. The base helper does
    /// the lookup, and Prop_Int_Value is cast to int.
    /// </summary>
    public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
    {
      return GetPropertyValue<Belrobex_Lt_Networkelements_Services_Integer_Property>(properties, p => p.Prop_Int_Descr == name,
        p => ( int )p.Prop_Int_Value, ref result);
    }

    /// <summary>
    /// Only rows with Prop_Int_ListSeqNr 0 enter the dictionary, so rows at higher positions are
    /// never seen by Read. Keys join link id and description with a pipe: for example, link 42 and
    /// description "Mode" give "42|Mode". Read must build the same format to find a match.
    /// </summary>
    public static Dictionary<string, Belrobex_Lt_Networkelements_Services_Integer_Property> GetCachedLTServicesNetworkElementsIntProps(Int32 contextId, ref MethodResult result)
    {
      return
                       CacheManager.FromCacheDictionary(
                           CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Services_Integer_Property>(contextId, ref result)
                               .Where(i => i.Prop_Int_ListSeqNr == 0),
                                  i =>
                                  i.Lnk_Belrobex_Lt_Networkelements_Services + "|" + i.Prop_Int_Descr,
                                  i => i);
    }

    /// <summary>
    /// Cache lookup only; the context obtained here is not used for the read. Missing values return
    /// -1 with valid set to false.
    /// </summary>
    public override int Read(int contextId, string propDescr, Int32 dbId, string rowId, out bool valid, ref MethodResult result)
    {
      // valid starts true and is set to false on both failure paths.
      valid = true;
      try
      {
        var configDb = new ConfigDbAccess();
        var ctx = ( ConfigDatabaseDataContext )configDb.GetDatabaseContext(contextId, ref result);

        // The key is built in the same "dbId|propDescr" format as the dictionary. On a hit the
        // dictionary helper is called twice, once for ContainsKey and once for the indexer.
        if (GetCachedLTServicesNetworkElementsIntProps(contextId, ref result).ContainsKey(dbId + "|" + propDescr))
          return ( int )GetCachedLTServicesNetworkElementsIntProps(contextId, ref result)[dbId + "|" + propDescr].
            Prop_Int_Value;
        // Unlike the bool list handler, a missing value is recorded in result as propertyNotFound
        // as well as being logged.
        result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "GetLTServicesNetworkElementsProperty integer value not found {0} for LT Services NetworkElements {1}",
          propDescr, dbId);
        valid = false;
        // -1 is also a storable integer, so valid, not the returned number, tells whether a value
        // was found.
        return -1;
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::read integer for",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsIntPropertyHandler::read integer for {0} ({1}) {2}", propDescr, dbId,
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
        valid = false;
        return -1;
      }
    }

    public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
    {
      valid = false;
      result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
      Logging.Write(KnownTracer.Database, TracingLevel.Warning,
        "Read with long dbId not implemented for this handler");
      return -1;
    }

    public override void Write(int contextId, string propDescr, int value, bool valid, Int32 dbId, string rowId, ref MethodResult result)
    {
      try
      {
        var configDb = new ConfigDbAccess();
        var ctx = ( ConfigDatabaseDataContext )configDb.GetDatabaseContext(contextId, ref result);
        //Get all
        var lst = new List<Belrobex_Lt_Networkelements_Services_Integer_Property>();
        // During measured-model serialization the lookup is skipped and lst stays empty. A new row
        // is then always inserted rather than an existing one updated.
        if (!ConfigDbAccess.IsMeasuredModelSerializing)
          lst = compiledGetLTServicesNetworkElementsIntProps(ctx, propDescr, dbId).ToList();

        //Check if exists
        if (lst.Count == 0)
        {
          int? newId;
          // New rows go to list position 0, the only position the cached Read picks up.
          ctx.Sp_InsertLTServicesNetworkElementsIntegerProperty(propDescr, value, 0, dbId, out newId);
          ctx.StoredProcedureExecuted = true;
        }
        else
        {
          // Only the first matching row is changed, and the change is sent with SubmitChanges on
          // the same context that loaded it. If several rows share the element and description,
          // the rest keep their old values.
          lst[0].Prop_Int_Value = value;
          ctx.SubmitChanges();

        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::write integer",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsIntPropertyHandler::write integer {0}",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
      }
    }

    public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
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
        // Matches rows at every list position, not only position 0. Each match is queued with
        // DeleteOnSubmit, and all are sent in one SubmitChanges; with no match nothing is sent.
        var ltServicesNetworkElementsIntProperties =
          ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(
            i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr);

        foreach (var element in ltServicesNetworkElementsIntProperties)
        {
          ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.DeleteOnSubmit(element);
        }
        ctx.SubmitChanges();
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::delete integer",
          ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
        Logging.Write(KnownTracer.Database, TracingLevel.Warning,
          "LTServicesNetworkElementsIntPropertyHandler::delete integer {0}",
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
