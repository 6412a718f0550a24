/*
 * Handles UInt32 values in the same Belrobex_Lsp_Integer_Property table, keyed by Int32 link and
 * description, with errors recorded in the ref result instead of thrown. Unlike the Int32 handler,
 * Read takes no cache path: it queries the database through a compiled query on a context from
 * ConfigDbAccess. Write upserts through that same query, and Delete removes all matching rows. The
 * Int64 overloads and SelectAllRows only log, and some also record an error.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

#endregion

namespace BELROBEX.ConfigurationDatabaseAccess
{
	public class LspUIntPropertyHandler : PropertyHandler<UInt32>
	{

		public override UInt32 Read(int contextId, string propDescr, Int32 dbId, string rowId, out Boolean valid,
								  ref MethodResult result)
		{
			valid = true;
			try
			{
				var access = new ConfigDbAccess();
				var ctx = access.GetDatabaseContext(contextId, ref result);
				// Reads go straight to the database on every call, using the static compiled query
				// declared below.
				var matchingRows = compiledGetLspIntProps.Invoke(ctx, propDescr, dbId).ToList();

				// A value is returned only when exactly one row matches; zero or several matches
				// both fall through to the not-found path.
				if (matchingRows.Count == 1)
				{
					return (UInt32)matchingRows[0].Prop_Int_Value;
				}

				// The not-found path records propertyNotFound with the description and id, logs a
				// warning and returns 0, so 0 here cannot be told apart from a stored 0 without
				// checking result.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning,
							  "GetLspProperty value not found {0} for node {1}", propDescr, dbId);
				return 0;
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::read",
													   e.Message + " " +
													   (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning,
							  "LspIntPropertyHandler::read {0}",
							  e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
				return 0;
			}
		}

		/// <summary>
		/// The Int64 Read sets valid to false and returns 0 along with the not-implemented error.
		/// </summary>
		public override UInt32 Read(int contextId, string propDescr, Int64 dbId, string rowId, out Boolean valid,
								  ref MethodResult result)
		{
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning,
						  "Read with long dbId not implemented for this handler");
			return 0;
		}

		/// <summary>
		/// A static initializer runs before the type is first used, so Read can use this field even
		/// though it is declared after Read.
		/// </summary>
		private static Func<ConfigDatabaseDataContext, String, Int32, IQueryable<Belrobex_Lsp_Integer_Property>> compiledGetLspIntProps =
			CompiledQuery.Compile((ConfigDatabaseDataContext ctx, String propDescr, Int32 dbId) =>
								  ctx.Belrobex_Lsp_Integer_Properties.Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr));
		public override void Write(Int32 contextId, string propDescr, UInt32 value, Boolean valid, Int32 dbId, string rowId,
								  ref MethodResult result)
		{
			try
			{
				var access = new ConfigDbAccess();
				var ctx = access.GetDatabaseContext(contextId, ref result);
				var matchingRows = new List<Belrobex_Lsp_Integer_Property>();
				// During measured-model serialization the lookup is skipped, so Write always
				// inserts a new row through the stored procedure.
				if (!ConfigDbAccess.IsMeasuredModelSerializing)
				{
					matchingRows = compiledGetLspIntProps.Invoke(ctx, propDescr, dbId).ToList();
				}

				if (matchingRows.Count == 0)
				{
					int? retVal = 0; //some arbitary value as return value is needed out parameter is expected by this API.
					// value is passed to the stored procedure unchanged; the returned retVal is
					// not used.
					ctx.Sp_InsertLspIntegerProperty(propDescr, value, dbId, out retVal);
					ctx.StoredProcedureExecuted = true;
				}
				else
				{
					// Only the first matching row is updated before the change is submitted.
					matchingRows[0].Prop_Int_Value = value;
					ctx.SubmitChanges();
				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::write",
													   e.Message + " " +
													   (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning,
							  "LspIntPropertyHandler::write {0}",
							  e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}


		public override void Write(Int32 contextId, string propDescr, UInt32 value, Boolean valid, Int64 dbId,
								  string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning,
						  "Write with long dbId not implemented for this handler");
		}

		public override void Delete(Int32 contextId, string propDescr, Int32 dbId, string rowId, ref MethodResult result)
		{
			try
			{
				var access = new ConfigDbAccess();
				var ctx = access.GetDatabaseContext(contextId, ref result);
				// Deletes every row with this link and description in a single submit.
				foreach (var i in ctx.Belrobex_Lsp_Integer_Properties.Where(i => i.Lnk_Belrobex_Lsps == dbId && i.Prop_Int_Descr == propDescr))
				{
					ctx.Belrobex_Lsp_Integer_Properties.DeleteOnSubmit(i);
				}
				ctx.SubmitChanges();
			}
			catch (Exception e)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LspIntPropertyHandler::delete",
													   e.Message + " " +
													   (e.InnerException != null ? e.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning,
							  "LspIntPropertyHandler::delete {0}",
							  e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
			}
		}

		public override void Delete(Int32 contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning,
						  "Delete with long dbId not implemented for this handler");
		}

		public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning,
						  "SelectAllRows not implemented for this handler");
			return null;
		}

		/// <summary>
		/// Logs a warning and returns null without adding an error to result.
		/// </summary>
		public override List<string> SelectAllRows(int contextId, string propDescr, Int32 parentLink, ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Warning,
						  "SelectAllRows not implemented for this handler");
			return null;
		}
	}
}
