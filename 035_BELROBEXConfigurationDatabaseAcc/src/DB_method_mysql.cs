/*
 * Reads, writes and deletes one integer property row of a link-LSP record in the configuration
 * database, looked up by its description string and an int record id. Each call gets a fresh data
 * context from ConfigDbAccess. One handler exchanges the stored value as long and the other as
 * ulong, converting to Int64 on write. Writes update the first matching row, or insert through a
 * stored procedure and then set the context's StoredProcedureExecuted flag. Failures are not
 * thrown: they are added to the caller's MethodResult and logged, and a sentinel value is
 * returned; the long-id overloads and SelectAllRows do no database work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Microsoft.Practices.Unity;
using Devart.Data.Linq;
using Devart.Data.MySql;



namespace BELROBEX.ConfigurationDatabaseAccess
{
	#region LT_Links_Lsps

	/// <summary>
	/// Returns/Sets a LT_Links_Lsps property value for LTP
	/// </summary>
	public class LTLinksLspsLongPropertyHandler : PropertyHandler<long>
	{
		#region enclosed members
		/// <summary>
		/// Compiled once per class because it is static, then reused by every Read and Write call.
		/// It returns every row with the given description and record id, so callers can check how
		/// many rows match.
		/// </summary>
		static private Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Links_Lsps_Integer_Property>> compiledGetLTLinksLspsIntProps =
			CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
				from i in ctx.Belrobex_Lt_Links_Lsps_Integer_Properties
				where i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_Int_Descr == propDescr
				select i);
		#endregion
		#region publics
		/// <summary>
		/// Leaves valid true on every path, including not-found and exception. A stored value of -1
		/// and a failure both return -1, so callers can tell them apart only through result.
		/// </summary>
		public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;
			try
			{
				ConfigDbAccess c = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = c.GetDatabaseContext((int)contextId, ref result);

				// Get the property value
				List<Belrobex_Lt_Links_Lsps_Integer_Property> i = compiledGetLTLinksLspsIntProps(ctx, propDescr, dbId).ToList();
				// Exactly one row must match; two duplicate rows are reported as propertyNotFound,
				// the same as no row.
				if (i.Count == 1)
				{
					return (long)i[0].Prop_Int_Value;
				}
				else
				{
					result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
					Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTLinksLpsProperty value not found {0} for node {1}", propDescr, dbId);
					return -1;
				}
			}
			catch (Exception ex)
			{
				// The message text is the exception message plus the full ToString of the inner
				// exception when there is one, or just a trailing space when there is not.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::read", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsIntPropertyHandler::read {0}", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : ""));
				return -1;
			}
		}
		/// <summary>
		/// The long dbId overload sets valid to false, records PropertyHandlerNotImplemented and
		/// returns -1 without touching the database.
		/// </summary>
		public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
			return -1;
		}
		public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess c = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = c.GetDatabaseContext((int)contextId, ref result);
				List<Belrobex_Lt_Links_Lsps_Integer_Property> ex = new List<Belrobex_Lt_Links_Lsps_Integer_Property>();
				// While IsMeasuredModelSerializing is set the lookup is skipped and ex stays the
				// empty list created above. Every write then takes the insert branch, even if a
				// row already exists.
				if (!ConfigDbAccess.IsMeasuredModelSerializing)
				{
					ex = compiledGetLTLinksLspsIntProps(ctx, propDescr, dbId).ToList(); // Get the property value
				}

				// Modify (or insert if doesnt exist) the property value
				if (0 == ex.Count)
				{
					int? newIntegerPropId = new int?(0);
					// The insert runs in the stored procedure itself rather than through
					// SubmitChanges, so the context's StoredProcedureExecuted flag is set only
					// after the call returns without an exception.
					ctx.Sp_InsertLTLinksLspsIntegerProperty(propDescr, value, dbId, out newIntegerPropId);
					ctx.StoredProcedureExecuted = true;
				}
				else
				{
					// If several rows match, only the first one returned is updated.
					ex[0].Prop_Int_Value = value;
					// SubmitChanges persists the change to the tracked entity loaded by the
					// compiled query.
					ctx.SubmitChanges();
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::write", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsIntPropertyHandler::write {0}", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : ""));
			}

		}
		public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
			return;
		}
		/// <summary>
		/// Removes every row matching the description and record id, duplicates included, then
		/// submits them all together. When nothing matches, SubmitChanges runs with nothing pending
		/// and no error is recorded.
		/// </summary>
		public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess c = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = c.GetDatabaseContext((int)contextId, ref result);

				// A plain deferred query; it runs when the foreach enumerates it.
				var selectPropVal = from i in ctx.Belrobex_Lt_Links_Lsps_Integer_Properties
									where i.Lnk_Belrobex_LT_Links_Lsps == dbId
									&& i.Prop_Int_Descr == propDescr
									select i;
				foreach (var i in selectPropVal)
				{
					ctx.Belrobex_Lt_Links_Lsps_Integer_Properties.DeleteOnSubmit(i);
				}
				ctx.SubmitChanges();
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::delete", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsIntPropertyHandler::delete {0}", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : ""));
			}
		}
		public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
			return;
		}
		/// <summary>
		/// The long-parent overload records PropertyHandlerNotImplemented and returns null.
		/// </summary>
		public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
			return null;
		}
		/// <summary>
		/// Unlike the long overload, this one only logs and returns null, leaving result unchanged.
		/// </summary>
		public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
			return null;
		}
		#endregion
	}

	/// <summary>
	/// Returns/Sets a LT_Links_Lsps property value for LTP
	/// </summary>
	public class LTLinksLspsULongPropertyHandler : PropertyHandler<ulong>
	{
		#region enclosed members
		/// <summary>
		/// Same query as in the long handler, but a separate static compiled copy that belongs to
		/// this class.
		/// </summary>
		static private Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Links_Lsps_Integer_Property>> compiledGetLTLinksLspsIntProps =
			CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
				from i in ctx.Belrobex_Lt_Links_Lsps_Integer_Properties
				where i.Lnk_Belrobex_LT_Links_Lsps == dbId && i.Prop_Int_Descr == propDescr
				select i);
		#endregion
		#region publics
		/// <summary>
		/// Returns 0, not -1, when the row is missing, duplicated or the read throws. valid stays
		/// true on all these paths as well.
		/// </summary>
		public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;
			try
			{
				ConfigDbAccess c = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = c.GetDatabaseContext((int)contextId, ref result);

				// Get the property value
				List<Belrobex_Lt_Links_Lsps_Integer_Property> i = compiledGetLTLinksLspsIntProps(ctx, propDescr, dbId).ToList();
				if (i.Count == 1)
				{
					// Under the default unchecked conversion a negative stored value wraps around,
					// for example -1 reads as 18446744073709551615.
					return (ulong)i[0].Prop_Int_Value;
				}
				else
				{
					result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
					Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTLinksLpsProperty value not found {0} for node {1}", propDescr, dbId);
					return 0;
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::read", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsIntPropertyHandler::read {0}", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : ""));
				return 0;
			}
		}
		/// <summary>
		/// Sets valid to false, records PropertyHandlerNotImplemented and returns 0 without
		/// touching the database.
		/// </summary>
		public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
			return 0;
		}
		public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess c = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = c.GetDatabaseContext((int)contextId, ref result);
				List<Belrobex_Lt_Links_Lsps_Integer_Property> ex = new List<Belrobex_Lt_Links_Lsps_Integer_Property>();
				// As in the long handler, the lookup is skipped while the model is serializing, so
				// the empty list forces an insert.
				if (!ConfigDbAccess.IsMeasuredModelSerializing)
				{
					ex = compiledGetLTLinksLspsIntProps(ctx, propDescr, dbId).ToList(); // Get the property value
				}

				// Modify (or insert if doesnt exist) the property value
				if (0 == ex.Count)
				{
					int? newIntegerPropId = new int?(0);
					// Convert.ToInt64 throws OverflowException for values above
					// 9223372036854775807. The catch below records it as generalExceptionInMethod
					// and nothing is written.
					ctx.Sp_InsertLTLinksLspsIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out newIntegerPropId);
					ctx.StoredProcedureExecuted = true;
				}
				else
				{
					// The same checked conversion applies on update, so an oversized value leaves
					// the existing row unchanged.
					ex[0].Prop_Int_Value = Convert.ToInt64(value);
					ctx.SubmitChanges();
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::write", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsIntPropertyHandler::write {0}", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : ""));
			}

		}
		/// <summary>
		/// Records PropertyHandlerNotImplemented and writes nothing.
		/// </summary>
		public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
			return;
		}
		/// <summary>
		/// Behaves like the long handler's Delete: all matching rows are removed in one submit, and
		/// no error is recorded when none match.
		/// </summary>
		public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess c = new ConfigDbAccess();
				ConfigDatabaseDataContext ctx = c.GetDatabaseContext((int)contextId, ref result);

				var selectPropVal = from i in ctx.Belrobex_Lt_Links_Lsps_Integer_Properties
									where i.Lnk_Belrobex_LT_Links_Lsps == dbId
									&& i.Prop_Int_Descr == propDescr
									select i;
				foreach (var i in selectPropVal)
				{
					ctx.Belrobex_Lt_Links_Lsps_Integer_Properties.DeleteOnSubmit(i);
				}
				ctx.SubmitChanges();
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTLinksLspsIntPropertyHandler::delete", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "LTLinksLspsIntPropertyHandler::delete {0}", ex.Message + " " + (null != ex.InnerException ? ex.InnerException.ToString() : ""));
			}
		}
		/// <summary>
		/// Records PropertyHandlerNotImplemented without deleting anything.
		/// </summary>
		public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
			return;
		}
		/// <summary>
		/// Records PropertyHandlerNotImplemented and returns null.
		/// </summary>
		public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
			return null;
		}
		/// <summary>
		/// Only logs and returns null; result is not modified, unlike the long-parent overload.
		/// </summary>
		public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
			return null;
		}
		#endregion
	}

	#endregion
}
