using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Property handler for a Protocol table containing a list of string values
	/// </summary>
	public class ProtocolStringListPropertyHandler : PropertyHandler<List<string>>
	{
        /// <summary>
        /// Same query as the single value handler. Both handlers share one table and tell a single
        /// value from a list only by how many rows and which sequence numbers they hold.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_String_Property>> compiledGetProtocolStringProps =
            Devart.Data.Linq.CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, int dbId, string propDescr) => ctx.Belrobex_Protocol_String_Properties.Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_String_Descr == propDescr));
		
        /// <summary>
		/// Retrieves a list of properties (from a list of properties) corresponding to the inputted name.
		/// For a Protocol this is always a string list.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="properties"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override List<string> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
		{
			// The third selector orders the in-memory rows by sequence number, so the list comes
			// back in the order it was written.
			return GetPropertyValueList<Belrobex_Protocol_String_Property, string>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, p => p.Prop_String_ListSeqNr, ref result);
		}

		/// <summary>
		/// Retrieves a list of properties (from database) corresponding to the inputted name.
		/// For a Protocol this is always a string list.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="dbId"></param>
		/// <param name="valid"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public override List<string> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;

			try
			{
				// Ordered by sequence number. For example, rows with numbers 2, 0 and 1 come back
				// as the values of 0, 1 and 2.
				var propValues = (from i in Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Protocol_String_Property>(contextId, ref result)
									where i.Lnk_Belrobex_Protocols == dbId && i.Prop_String_Descr == propDescr
														orderby i.Prop_String_ListSeqNr
														select i.Prop_String_Value).ToList();

				// Not found is logged but added to result as no error, so an empty list is a valid
				// answer for a missing setting.
				if (propValues.Count > 0)
				{
					return propValues;
				}

				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringListPropertyHandler, string value not found {0} for Protocols {1}", propDescr, dbId);
				// A new empty list for not found but null after an exception, so callers can tell
				// the two apart only by result or a null check.
				return new List<string>();
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolStringListPropertyHandler::read string", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringListPropertyHandler::read: string {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
				return null;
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
		public override List<string> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with long dbId not implemented for this handler");
			return default(List<string>);
		}

		/// <summary>
		/// Writes a property value (list of string) to database.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="value"></param>
		/// <param name="valid"></param>
		/// <param name="dbId"></param>
		/// <param name="rowId"></param>
		/// <param name="result"></param>
		public override void Write(int contextId, string propDescr, List<string> value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess db = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

				// Delete any existing rows potentially with a write starting for this item
				List<Belrobex_Protocol_String_Property> props = new List<Belrobex_Protocol_String_Property>();
				// While the measured model is serializing, the lookup is skipped, props stays
				// empty and no delete runs. Inserts then add to whatever rows already exist.
				if(!ConfigDbAccess.IsMeasuredModelSerializing)
					props = compiledGetProtocolStringProps(ctx, dbId, propDescr).ToList();

				if (props.Count != 0)
				{
					// Delete uses its own new context and submits at once. The old rows are gone
					// before the inserts below run, and nothing rolls them back if an insert
					// fails.
					Delete(contextId, propDescr, dbId, rowId, ref result);
				}

				// If no errors initiating the write, we can start writing
				if (result.Success)
				{
					// Sequence numbers start at 0 and follow the list order. For example, the list
					// a, b, c is stored with numbers 0, 1 and 2, which Read sorts back into the
					// same order.
					int index = 0;
					// A null list throws here and is recorded as a generic error. An empty list
					// leaves the setting with no rows at all.
					foreach (string s in value)
					{
						int? spResult = 0;
						ctx.Sp_InsertProtocolStringProperty(propDescr, s, index, dbId, out spResult);
						// Set after each insert so the context records that a stored procedure
						// changed data without SubmitChanges.
						ctx.StoredProcedureExecuted = true;
						index++;
					}
				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolStringListPropertyHandler::write string ", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringListPropertyHandler::write string {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		/// <summary>
		/// NOT IMPLEMENTED. Only included because Handlers are abstract, and all three classes are required to use StorageHandler generic.
		/// </summary>
		/// <param name="contextId"></param>
		/// <param name="propDescr"></param>
		/// <param name="value"></param>
		/// <param name="valid"></param>
		/// <param name="dbId"></param>
		/// <param name="rowId"></param>
		/// <param name="result"></param>
		public override void Write(int contextId, string propDescr, List<string> value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Information, "Write with long dbId not implemented for this handler");
		}

		/// <summary>
		/// Deletes property in database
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
				// Removes every element of the list in one submit. If the submit fails, the error
				// is recorded in result and Write then skips its inserts.
				foreach (Belrobex_Protocol_String_Property i in ctx.Belrobex_Protocol_String_Properties.Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_String_Descr == propDescr))
				{
					ctx.Belrobex_Protocol_String_Properties.DeleteOnSubmit(i);
				}
				ctx.SubmitChanges();
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolStringListPropertyHandler::delete string", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolStringListPropertyHandler::delete string {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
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
