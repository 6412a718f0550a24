/*
 * Reads, writes and deletes a service's integer property rows, matched by service database id and
 * property description, and returns them as long values through the PropertyHandler<long>
 * callbacks. Each operation creates a new ConfigDbAccess and gets a data context for contextId.
 * Read and Write share one static compiled lookup. Errors are not thrown to the caller; they are
 * added to the ref MethodResult and written to the database trace. The long-id overloads and both
 * SelectAllRows overloads do no database work.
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
	public class ServiceLongPropertyHandler : PropertyHandler<long>
	{
		#region queries
		/// <summary>
		/// Compiled once and shared by Read and Write. It matches rows whose service link equals
		/// dbId and whose description equals propDescr, so more than one row can match.
		/// </summary>
		private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_Integer_Property>> compiledGetServiceIntProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
			ctx.Belrobex_Service_Integer_Properties
			.Where(i => i.Lnk_Belrobex_Services == dbId
				&& i.Prop_Int_Descr == propDescr));
		#endregion

		#region callback interface

		/// <summary>
		/// Returns the stored value only when exactly one row matches. No match, or several
		/// matches, reports propertyNotFound and returns -1, so a stored -1 looks the same as a
		/// failure unless result is checked. valid is set to true before the try and stays true on
		/// every path.
		/// </summary>
		public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;
			try
			{
				ConfigDbAccess config = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result, null);
				List<Belrobex_Service_Integer_Property> qDescription = compiledGetServiceIntProps(ctx, propDescr, dbId).ToList();

				if (qDescription.Count == 1)
				{
					return (long)qDescription[0].Prop_Int_Value;
				}
				else
				{
					result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
					Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetServiceProperty value not found {0} for node {1}", propDescr, dbId);
					return -1;
				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::read", e.Message + " "+
					(e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceIntPropertyHandler::read {0}", e.Message + " "+
					(e.InnerException != null ? e.InnerException.ToString() : ""));
				return -1;

			}
		}

		/// <summary>
		/// Reports PropertyHandlerNotImplemented, sets valid to false and returns -1 without
		/// opening a context.
		/// </summary>
		public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

			return -1;
		}

		/// <summary>
		/// Inserts or updates: if the lookup finds no row it calls the insert stored procedure,
		/// otherwise it updates the first match. The valid and rowId arguments are not read.
		/// </summary>
		public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess config = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result, null);

				List<Belrobex_Service_Integer_Property> qProperty = new List<Belrobex_Service_Integer_Property>();
				// While IsMeasuredModelSerializing is set, the lookup is skipped and qProperty
				// stays empty. The insert branch then runs even if a matching row already exists.
				if (!ConfigDbAccess.IsMeasuredModelSerializing)
				{
					qProperty = compiledGetServiceIntProps(ctx, propDescr, dbId).ToList();
				}
				
				if (qProperty.Count == 0)
				{
					int? newPropertyId = 0;
					// The new row id comes back in newPropertyId but is not used. The context is
					// flagged through StoredProcedureExecuted instead of calling SubmitChanges.
					ctx.Sp_InsertServiceIntegerProperty(propDescr, value, dbId, out newPropertyId);
					ctx.StoredProcedureExecuted = true;
				}
				else
				{
					// Only the first match changes; any other rows with the same service and
					// description keep their old values.
					qProperty[0].Prop_Int_Value = value;
					ctx.SubmitChanges();
				}

			}
			catch (Exception e)
			{
				// The message and, if present, the full inner exception text go into the error
				// code. Nothing is rethrown.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceIntPropertyHandler::write", e.Message + " " +
					(e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ServiceIntPropertyHandler::write {0}", e.Message + " " +
					(e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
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

				// Queues every matching row, duplicates included, and removes them all in one
				// SubmitChanges. With no match, the submit has nothing to do and no error is
				// reported.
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
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
			// Unlike the long overload, this one only logs and returns null. It adds nothing to
			// result.
			return null;
		}
		#endregion
	}
}
