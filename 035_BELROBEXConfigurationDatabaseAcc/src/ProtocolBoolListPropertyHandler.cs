/*
 * Stores one boolean list per protocol and property description as several rows, one per element,
 * each carrying its position as a sequence number. Read loads the rows for the given context from
 * the cache and orders them by sequence number. Write replaces the whole list: if matching rows
 * exist it calls Delete, which submits the removals at once, and then inserts each value through a
 * stored procedure with sequence numbers counting up from 0. Failures are not thrown; they are
 * added to the MethodResult passed by ref and written to the database log. The overloads taking a
 * long id are not supported.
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
	public class ProtocolBoolListPropertyHandler : PropertyHandler<List<bool>>
	{
		/// <summary>
		/// Static compiled query that every instance shares, returning the stored rows for one
		/// protocol id and description. Write uses it only to test whether any rows exist before it
		/// deletes them.
		/// </summary>
		private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Bool_Property>> compiledGetProtocolBoolProps = CompiledQuery.Compile<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Bool_Property>>((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => from i in ctx.Belrobex_Protocol_Bool_Properties
		where i.Lnk_Belrobex_Protocols == dbId && i.Prop_Bool_Descr == propDescr
		select i);

		public override List<bool> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
		{
			// Hands the base list helper three selectors: match on description, take the stored
			// value, and the sequence number, which gives each element its place.
			return base.GetPropertyValueList<Belrobex_Protocol_Bool_Property, bool>(properties, (Belrobex_Protocol_Bool_Property p) => p.Prop_Bool_Descr == name, (Belrobex_Protocol_Bool_Property p) => p.Prop_Bool_Value, (Belrobex_Protocol_Bool_Property p) => p.Prop_Bool_ListSeqNr, ref result);
		}

		/// <summary>
		/// valid is set to true on every path, including not found and exceptions, so callers must
		/// inspect result and the list length instead.
		/// </summary>
		public override List<bool> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
		{
			valid = true;
			List<bool> result2;
			try
			{
				// Sorting by Prop_Bool_ListSeqNr restores the order Write inserted in: rows with
				// sequence 2, 0, 1 holding false, true, true give [true, true, false].
				List<bool> list = (from i in CacheManager.GetTableFromCache<Belrobex_Protocol_Bool_Property>(contextId, ref result)
				where i.Lnk_Belrobex_Protocols == dbId && i.Prop_Bool_Descr == propDescr
				orderby i.Prop_Bool_ListSeqNr
				select i.Prop_Bool_Value).ToList<bool>();
				// A missing property only logs; no error code is added, so result still reports
				// success and the caller gets an empty list.
				if (list.Count == 0)
				{
					Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolListPropertyHandler bool value not found {0} for Protocol {1}", new object[]
					{
						propDescr,
						dbId
					});
					result2 = new List<bool>();
				}
				else
				{
					result2 = list;
				}
			}
			catch (Exception ex)
			{
				// The error entry carries the method tag plus the exception message and the inner
				// exception text, and an empty list is returned instead of null.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"ProtocolBoolListPropertyHandler::read bool ",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolListPropertyHandler::read bool {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
				result2 = new List<bool>();
			}
			return result2;
		}

		public override List<bool> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
		{
			// Long ids are not handled here: valid is false and null is returned, so callers must
			// check for null.
			valid = false;
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented, new object[0]));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler", new object[0]);
			return null;
		}

		public override void Write(int contextId, string propDescr, List<bool> value, bool valid, int dbId, string rowId, ref MethodResult result)
		{
			try
			{
				ConfigDbAccess configDbAccess = new ConfigDbAccess();
				ConfigDatabaseDataContext databaseContext = configDbAccess.GetDatabaseContext(contextId, ref result, null);
				List<Belrobex_Protocol_Bool_Property> list = new List<Belrobex_Protocol_Bool_Property>();
				// While IsMeasuredModelSerializing is set, the existence query is skipped and list
				// stays empty, so Delete is not called and values are inserted straight away.
				if (!ConfigDbAccess.IsMeasuredModelSerializing)
				{
					list = ProtocolBoolListPropertyHandler.compiledGetProtocolBoolProps(databaseContext, dbId, propDescr).ToList<Belrobex_Protocol_Bool_Property>();
				}
				if (list.Count != 0)
				{
					// Delete gets its own context and submits at once; any error it adds makes
					// result.Success false, and then no values are inserted.
					this.Delete(contextId, propDescr, dbId, rowId, ref result);
				}
				// Success also reflects errors recorded earlier in result, including any from
				// GetDatabaseContext, and in that case nothing is inserted.
				if (result.Success)
				{
					// num is the position in the list: [true, false] inserts value 1 with sequence
					// 0, then value 0 with sequence 1.
					int num = 0;
					foreach (bool current in value)
					{
						int? num2 = new int?(0);
						// Convert.ToSByte maps true to 1 and false to 0; the output id in num2 is
						// not used.
						databaseContext.Sp_InsertProtocolBoolProperty(propDescr, new sbyte?(Convert.ToSByte(current)), new int?(num), new int?(dbId), out num2);
						databaseContext.StoredProcedureExecuted = true;
						num++;
					}
				}
			}
			catch (Exception ex)
			{
				// Rows already removed by Delete stay removed, so if an insert throws partway the
				// stored list holds only the values inserted before it.
				result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"ProtocolBoolListPropertyHandler::write bool",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolListPropertyHandler::write bool {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
			}
		}

		public override void Write(int contextId, string propDescr, List<bool> value, bool valid, long dbId, string rowId, ref MethodResult result)
		{
			result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented, new object[0]));
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler", new object[0]);
		}

		/// <summary>
		/// Marks every row matching the protocol id and description for deletion and submits them
		/// all in one SubmitChanges; when no rows match, nothing is removed.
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
					"ProtocolBoolListPropertyHandler::delete bool",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolBoolListPropertyHandler::delete bool {0}", new object[]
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
			// Only logs: no error code is added, so result still reports success while the return
			// value is null.
			Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler", new object[0]);
			return null;
		}
	}
}
