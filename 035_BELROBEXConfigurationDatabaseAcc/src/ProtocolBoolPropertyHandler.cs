/*
 * Stores one boolean per protocol and property description as a single row. Read takes the row
 * from the per-context cache and accepts only exactly one match. Write queries the database
 * itself: with no row it inserts through a stored procedure, otherwise it changes the first row
 * found and submits. Errors are added to the MethodResult passed by ref and logged instead of
 * thrown; the overloads taking a long id only report that they are not implemented.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	public class ProtocolBoolPropertyHandler : PropertyHandler<bool>
	{
		/// <summary>
		/// Static compiled query for the rows of one protocol id and description. Write uses it to
		/// choose between insert and in-place update.
		/// </summary>
		private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Bool_Property>> compiledGetProtocolBoolProps = CompiledQuery.Compile<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Bool_Property>>((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => from i in ctx.Belrobex_Protocol_Bool_Properties
		where i.Lnk_Belrobex_Protocols == dbId && i.Prop_Bool_Descr == propDescr
		select i);

		public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
		{
			// Hands the base helper a description match and a value selector; there is no ordering
			// key because only one value is kept.
			return base.GetPropertyValue<Belrobex_Protocol_Bool_Property>(properties, (Belrobex_Protocol_Bool_Property p) => p.Prop_Bool_Descr == name, (Belrobex_Protocol_Bool_Property p) => p.Prop_Bool_Value, ref result);
		}

		/// <summary>
		/// valid is set to true on all paths, so a missing value is only visible through result.
		/// </summary>
		public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;
			bool result2;
			try
			{
				List<Belrobex_Protocol_Bool_Property> list = CacheManager.GetTableFromCache<Belrobex_Protocol_Bool_Property>(contextId, ref result).Where((Belrobex_Protocol_Bool_Property i) => i.Lnk_Belrobex_Protocols == dbId && i.Prop_Bool_Descr == propDescr).ToList<Belrobex_Protocol_Bool_Property>();
				// Zero rows and duplicate rows are treated alike: two matching rows, even if both
				// hold true, give false plus a propertyNotFound error.
				if (list.Count == 1)
				{
					result2 = list[0].Prop_Bool_Value;
				}
				else
				{
					result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[]
					{
						propDescr,
						dbId
					}));
					Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocolProperty value not found {0} for protocol {1}", new object[]
					{
						propDescr,
						dbId
					});
					// false is also the fallback value, so callers must check result to tell a
					// stored false from a missing or duplicated property.
					result2 = false;
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"ProtocolBoolPropertyHandler::read",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolPropertyHandler::read {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
				// An exception also returns false, with the message and the inner exception text
				// recorded in result.
				result2 = false;
			}
			return result2;
		}

		public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			// Long ids are not handled: valid is false and false is returned, along with a
			// not-implemented error.
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented, new object[0]));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler", new object[0]);
			return false;
		}

		public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess configDbAccess = new ConfigDbAccess();
				ConfigDatabaseDataContext databaseContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);
				// The query runs against the database context, not the cache, so Write sees rows
				// the cached table used by Read may not hold yet.
				List<Belrobex_Protocol_Bool_Property> list = ProtocolBoolPropertyHandler.compiledGetProtocolBoolProps(databaseContext, dbId, propDescr).ToList<Belrobex_Protocol_Bool_Property>();
				if (list.Count == 0)
				{
					int? num = new int?(0);
					// Inserts with sequence number 0; Convert.ToSByte stores true as 1 and false
					// as 0, and the output id in num is discarded.
					databaseContext.Sp_InsertProtocolBoolProperty(propDescr, new sbyte?(Convert.ToSByte(value)), new int?(0), new int?(dbId), out num);
					databaseContext.StoredProcedureExecuted = true;
				}
				else
				{
					// Only the first matching row is changed; if duplicates exist the others keep
					// their old values and Read still reports not found.
					list[0].Prop_Bool_Value = value;
					databaseContext.SubmitChanges();
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"ProtocolBoolPropertyHandler::write",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolPropertyHandler::write {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
			}
		}

		public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented, new object[0]));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler", new object[0]);
		}

		/// <summary>
		/// Marks every matching row for deletion and commits them in one SubmitChanges call; when
		/// nothing matches, no rows are removed and no error is added.
		/// </summary>
		public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess configDbAccess = new ConfigDbAccess();
				ConfigDatabaseDataContext databaseContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);
				foreach (Belrobex_Protocol_Bool_Property current in from i in databaseContext.Belrobex_Protocol_Bool_Properties
				where i.Lnk_Belrobex_Protocols == dbId && i.Prop_Bool_Descr == propDescr
				select i)
				{
					databaseContext.Belrobex_Protocol_Bool_Properties.DeleteOnSubmit(current);
				}
				databaseContext.SubmitChanges();
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"ProtocolBoolPropertyHandler::delete",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolPropertyHandler::delete {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
			}
		}

		public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented, new object[0]));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler", new object[0]);
		}

		public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
		{
			// Adds a not-implemented error code and returns null.
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented, new object[0]));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler", new object[0]);
			return null;
		}

		public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
		{
			// Logs but adds no error code, so result stays successful while null is returned.
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler", new object[0]);
			return null;
		}
	}
}
