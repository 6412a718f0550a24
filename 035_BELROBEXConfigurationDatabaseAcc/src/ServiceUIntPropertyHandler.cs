/*
 * Gives the same service integer property rows as the long handler, but reads and writes them as
 * uint values through the PropertyHandler<uint> callbacks. Each call creates a new ConfigDbAccess
 * and gets a context for contextId. Read and Write share one static compiled lookup. Failures are
 * added to the ref MethodResult and traced, not thrown. The long-id overloads and both
 * SelectAllRows overloads only report and return a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Devart.Data.Linq;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// This class handles one generic attribut of a service 
	/// </summary>
	public class ServiceUIntPropertyHandler : PropertyHandler<uint>
	{
		#region queries
		/// <summary>
		/// Compiled once for all instances of this handler. It selects rows for service dbId with
		/// description propDescr, and that pair can match several rows.
		/// </summary>
		private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_Integer_Property>> compiledGetServiceIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
			ctx.Belrobex_Service_Integer_Properties
			.Where(i => i.Lnk_Belrobex_Services == dbId
				&& i.Prop_Int_Descr == propDescr));
		#endregion

		#region callback interface

		/// <summary>
		/// Casts the value of the single matching row to uint. Zero matches, several matches or an
		/// exception all return 0, which a caller can only tell apart from a stored 0 through
		/// result. valid stays true throughout.
		/// </summary>
		public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;
			try
			{
				ConfigDbAccess config = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result, null);
				List<Belrobex_Service_Integer_Property> qDescription = compiledGetServiceIntProps(ctx, propDescr, dbId).ToList();

				if (qDescription.Count == 1)
				{
					return (uint)qDescription[0].Prop_Int_Value;
				}
				else
				{
					result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
					Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceProperty value not found {0} for node {1}", propDescr, dbId);
					return 0;
				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::read", e.Message + " "+
					(e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceIntPropertyHandler::read {0}", e.Message + " "+
					(e.InnerException != null ? e.InnerException.ToString() : ""));
				return 0;

			}
		}

		/// <summary>
		/// Sets valid to false, records PropertyHandlerNotImplemented and returns 0 without
		/// touching the database.
		/// </summary>
		public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

			return 0;
		}

		/// <summary>
		/// Writes by insert or update depending on the lookup result. The valid and rowId arguments
		/// play no part.
		/// </summary>
		public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess config = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result, null);

				List<Belrobex_Service_Integer_Property> qProperty = new List<Belrobex_Service_Integer_Property>();
				// With IsMeasuredModelSerializing set, the lookup is skipped and the empty list
				// sends every call to the stored-procedure insert.
				if(!ConfigDbAccess.IsMeasuredModelSerializing) {
					qProperty = compiledGetServiceIntProps(ctx, propDescr, dbId).ToList();
				}
				
				if (qProperty.Count == 0)
				{
					int? newPropertyId = 0;
					// The inserted row's id arrives in newPropertyId and is dropped.
					// StoredProcedureExecuted is set on the context in place of a SubmitChanges
					// call.
					ctx.Sp_InsertServiceIntegerProperty(propDescr, value, dbId, out newPropertyId);
					ctx.StoredProcedureExecuted = true;
				}
				  else
				{
					// Changes only the first matching row and then submits the context.
					qProperty[0].Prop_Int_Value = value;
					ctx.SubmitChanges();
				}

			}
			catch (Exception e)
			{
				// The exception and any inner exception text are recorded in result and traced.
				// The method then returns normally.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::write", e.Message + " " +
					(e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceIntPropertyHandler::write {0}", e.Message + " " +
					(e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
		}

		public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess config = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result, null);

				// Runs the same filter as compiledGetServiceIntProps without compiling it. It
				// deletes all matches, or none, in a single SubmitChanges.
				foreach (Belrobex_Service_Integer_Property i in ctx.Belrobex_Service_Integer_Properties.Where(i => i.Lnk_Belrobex_Services == dbId
					&& i.Prop_Int_Descr == propDescr))
				{
					ctx.Belrobex_Service_Integer_Properties.DeleteOnSubmit(i);
				}
				ctx.SubmitChanges();
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntegerPropertyHandler::delete", e.Message + " " +
					(e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceIntegerPropertyHandler::delete {0}", e.Message + " " +
					(e.InnerException != null ? e.InnerException.ToString() : ""));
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

		public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
		{
			// Logs and returns null without adding an error code to result, unlike the long
			// overload above.
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
			return null;
		}
		#endregion
	}
}
