using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Property handler for a Protocol table containing a string value
	/// </summary>
	public class ProtocolStringPropertyHandler : PropertyHandler<string>
	{
        /// <summary>
        /// Compiled once per type and shared by every instance. It selects the rows of one protocol
        /// with one description straight from the database context, not from the cache, so Write
        /// sees rows the cache may not hold yet.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_String_Property>> compiledGetProtocolStringProps =
                Devart.Data.Linq.CompiledQuery.Compile(
                    (ConfigDatabaseDataContext ctx, int dbId, string propDescr) => ctx.Belrobex_Protocol_String_Properties.Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_String_Descr == propDescr));

		/// <summary>
		/// Retrieves a property value (from list of properties) corresponding to the inputted name. For a Protocol this must always be a single property.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="properties"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
		{
			// Picks the value out of properties already loaded in memory. No database or cache is
			// touched here.
			return GetPropertyValue<Belrobex_Protocol_String_Property>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, ref result);
		}

		/// <summary>
		/// Retrieves a property value (from database), in this case string, corresponding to the inputted name. 
		/// For a Protocol this must always be a single property.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="dbId"></param>
		/// <param name="valid"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			// Set before the try, so every return path leaves it true, including not found and
			// exceptions. Callers must check result rather than valid to detect a failure.
			valid = true;

			try
			{
				// Reads from the cache of this context, not the database, so a value written
				// through another context may not be visible yet.
				var props = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Protocol_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_String_Descr == propDescr).ToList();

				// Exactly one row counts as found. Zero rows and two or more rows both fall
				// through to the not found error, so a duplicate description reads as missing.
				if (props.Count == 1)
				{
					return props[0].Prop_String_Value;
				}

				result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetProtocolProperty value not found {0} for protocol {1}", propDescr, dbId);
				// The caller gets null both for a missing setting and for a stored null value.
				// Only result tells them apart.
				return default(string);
			}
			catch (Exception e)
			{
				// The inner exception goes in whole, with its stack trace, because the provider
				// usually wraps the useful database message.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolStringPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringPropertyHandler::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
				return default(string);
			}
		}

		/// <summary>
		/// NOT IMPLEMENTED. Only included because Handlers are abstract, and all three classes are required to use StorageHandler generic.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="dbId"></param>
		/// <param name="valid"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			// The long id overloads exist only for the shared base signature. They always fail
			// with not implemented and never touch the database.
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with long dbId not implemented for this handler");
			return default(string);
		}

		/// <summary>
		/// Writes a property value (string) to database.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <param name="valid"></param>
		/// <param name="dbId"></param>
		/// <param name="rowId"></param>
		/// <param name="result"></param>
		public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
				// Runs against the live context so the choice between insert and update sees rows
				// stored since the cache was filled.
				var props = compiledGetProtocolStringProps(ctx, dbId, propDescr).ToList();

				if (props.Count == 0)
				{
					// Inserts through the stored procedure with list index 0, the same sequence
					// number the list handler uses for its first element.
					int? spResult = 0;
					ctx.Sp_InsertProtocolStringProperty(propDescr, value, 0, dbId, out spResult);
					// Marks the context so code outside this method knows that a stored procedure
					// changed data without SubmitChanges.
					ctx.StoredProcedureExecuted = true;
				}
				else
				{
					// With duplicates present, only the first row returned is updated and the
					// others keep their old values.
					props[0].Prop_String_Value = value;
					ctx.SubmitChanges();
				}

			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		/// <summary>
		/// NOT IMPLEMENTED. Only included because Handlers are abstract, and all three classes are required to use StorageHandler generic.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <param name="valid"></param>
		/// <param name="dbId"></param>
		/// <param name="rowId"></param>
		/// <param name="result"></param>
		public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "Write with long dbId not implemented for this handler");
		}

		/// <summary>
		/// Deletes a property in the database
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
				ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
				// Deletes every row that matches, so duplicates are all removed. Nothing matching
				// still reaches SubmitChanges, which then has no changes to send.
				foreach (Belrobex_Protocol_String_Property i in ctx.Belrobex_Protocol_String_Properties.Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_String_Descr == propDescr))
				{
					ctx.Belrobex_Protocol_String_Properties.DeleteOnSubmit(i);
				}
				ctx.SubmitChanges();
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolStringPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		/// <summary>
		/// NOT IMPLEMENTED. Only included because Handlers are abstract, and all three classes are required to use StorageHandler generic.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="dbId"></param>
		/// <param name="result"></param>
		public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "Delete with long dbId not implemented for this handler");
		}

		/// <summary>
		/// NOT IMPLEMENTED. Only included because Handlers are abstract, and all three classes are required to use StorageHandler generic.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="parentLink"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
			return null;
		}

		/// <summary>
		/// NOT IMPLEMENTED. Only included because Handlers are abstract, and all three classes are required to use StorageHandler generic.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="parentLink"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
		{
			// Unlike the long overload, this one adds no error code, so result still reports
			// success even though it returns null.
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
			return null;
		}
	}
}
