/*
 * Reads, writes and deletes string properties that hang off a link row, keyed by the link's int id
 * and a property description. Reads filter the table that CacheManager returns for the given
 * context. Writes and deletes get a database context from ConfigDbAccess and work on the database
 * table. Write inserts through a stored procedure when no row matches, and otherwise updates the
 * first matching row and submits it. Caught failures are added to the caller's MethodResult and
 * logged as warnings, with null returned from reads; the long-id overloads and both SelectAllRows
 * overloads only log, and most also add a not-implemented code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using myPropType = System.String;

using System.Linq.Expressions;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;


namespace BELROBEX.ConfigurationDatabaseAccess
{
	public class LinkStringPropertyHandler : PropertyHandler<myPropType>
	{
		/// <summary>
		/// Static compiled query shared by all instances. Write runs it on its own dbContext so
		/// that a returned row can be changed and saved with SubmitChanges on that context.
		/// </summary>
		private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Link_String_Property>> compiledGetLinkStringProps =
			CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
				from i in ctx.Belrobex_Link_String_Properties
				where i.Lnk_Belrobex_Links == dbId && i.Prop_String_Descr == propDescr
				select i);

		public override string Read
			(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
		{
			// Selects the property object whose description equals name from an already loaded
			// list and projects its string value through the base class helper.
			return GetPropertyValue<Belrobex_Link_String_Property>
				(properties,
				 p => p.Prop_String_Descr == name,
				 p => p.Prop_String_Value, ref result);
		}


		public override myPropType Read(int contextId, string propDescr, int dbId, string rowId,
										out bool valid, ref MethodResult result)
		{
			// valid is true on every path here, including not-found and exception, so result is
			// the only sign of failure.
			valid = true;
			try
			{
				List<Belrobex_Link_String_Property> query =
				(from i in CacheManager.GetTableFromCache<Belrobex_Link_String_Property>(contextId, ref result)
				 where i.Lnk_Belrobex_Links == dbId && i.Prop_String_Descr == propDescr
				 select i).ToList();
				// One match is required; zero or duplicate rows add propertyNotFound and return
				// null, so null cannot be told apart from a stored null value without checking
				// result.
				if (query.Count == 1)
				{
					return query[0].Prop_String_Value;
				}
				else
				{
					//not exactly one occurence found
					result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
					Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLinkProperty value not found {0} for Link {1}", propDescr, dbId);
					return null;
				}
			}
			catch (Exception ex)
			{
				// The exception message and the inner exception's text, if there is one, go into
				// result and the log before null is returned.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
				  "GetLinkProperty::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLinkProperty::read: {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
				return null;
			}
		}


		public override myPropType Read(int contextId, string propDescr, long dbId, string rowId,
										out bool valid, ref MethodResult result)
		{

			// Unlike the int overload, this one sets valid to false.
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
			return null;
		}



		public override void Write(int contextId, string propDescr, myPropType value, bool valid,
			int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				var dbAccess = new ConfigDbAccess();
				var dbContext = dbAccess.GetDatabaseContext(contextId, ref result);

				var query = new List<Belrobex_Link_String_Property>();

				// While IsMeasuredModelSerializing is true the lookup is skipped and query stays
				// empty, forcing the insert path.
				if (ConfigDbAccess.IsMeasuredModelSerializing == false)
				{
					query =
						compiledGetLinkStringProps(dbContext, propDescr, dbId).ToList();
				}

				if (query.Count == 0)
				{
					// The id of the new row is received from the stored procedure but never read.
					Nullable<Int32> NewRowID = new int();
					//No previous values exists. Use insert function:
					dbContext.Sp_InsertLinkStringProperty(
						propDescr,
						value,
						dbId,
						out NewRowID);

					// Marks on the context that a stored procedure ran, in the insert branch only;
					// the update branch below changes only the first match if several rows exist.
					dbContext.StoredProcedureExecuted = true;
				}
				else
				{
					//Previous value exists! Update
					query[0].Prop_String_Value = value;
					//Save updated object to DB
					dbContext.SubmitChanges();
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
				  "LinkStringPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LinkStringPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
			}
		}


		public override void Write(int contextId, string propDescr, myPropType value, bool valid,
								   long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
		}

		public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				var dbAccess = new ConfigDbAccess();
				var dbContext = dbAccess.GetDatabaseContext(contextId, ref result);

				// Deferred query executed by the foreach; all matching rows are marked and removed
				// together by a single SubmitChanges. When nothing matches, SubmitChanges has
				// nothing to delete.
				var propToDelete =
					from i in dbContext.Belrobex_Link_String_Properties
					where i.Lnk_Belrobex_Links == dbId && i.Prop_String_Descr == propDescr
					select i;

				foreach (var item in propToDelete)
				{
					dbContext.Belrobex_Link_String_Properties.DeleteOnSubmit(item);
				}
				dbContext.SubmitChanges();
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
				  "LinkPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
				Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LinkPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
			}
		}

		public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
		}


		public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
			return null;
		}

		/// <summary>
		/// Returns null without adding an error code, unlike the long overload, so result shows no
		/// error.
		/// </summary>
		public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
		{
			Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
			return null;
		}
	}
}
