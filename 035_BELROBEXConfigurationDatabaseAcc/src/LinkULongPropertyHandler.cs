using System;
using System.Collections.Generic;
using BELROBEX.Common;
using System.ComponentModel;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    ///<Description>Is responsible for reading and writing of a property in a database</Description>
    ///<History>
    ///<Version>
    ///<Number>BL/4.422/33</Number>
    ///<Item Number="BL/399" Action="new">ForgottenCommit of BELROBEX</Item>
    ///<Item Number="BL/400" Action="new">ForgottenCommit of LazyReadEnums</Item>
    ///</Version>
    ///</History>
    public class LinkULongPropertyHandler : PropertyHandler<ulong>
    {
	    /// <summary>
	    /// This reads from properties already loaded into memory, not from the database. Rows are
	    /// matched by name, and the stored signed value is cast to ulong.
	    /// </summary>
	    public override ulong Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
		{
			// In the default unchecked context the cast reinterprets negatives: a stored -1 reads
			// back as 18446744073709551615.
			return GetPropertyValue<Belrobex_Link_Integer_Property>(properties,
				p => p.Prop_Int_Descr == name,
				p => (ulong)p.Prop_Int_Value, ref result);
		}

        /// <summary cref="PropertyHandler::Read">
        /// </summary>
        ///<Description> Starts the read process of a property value
        /// Is virtually only called from DbModelProxyElement::ReadLongProperty()</param>
        /// <param name="contextId"> is the context used to communicate with the database.</param>
        /// <param name="propDescr"> is associated from BELROBEX proxywith the long property.</param>
        /// <param name="dbId">The Description of the property to read in the 
        /// <param name="valid">db. Property values of properties which are not valid                    
        /// has to be read through DbProxyElement.  
        /// <param name="result"> if set to true otherwise false this parameter carries the                    
        /// db. result of the operation.  
        /// returns the value of the property

        public override ulong Read(int contextId, string propDescr, int dbId, string rowId,out bool valid, ref MethodResult result)
        {
            // valid is set to true before the lookup and stays true on a missing value or an
            // exception; check result instead.
            valid = true;
            try
            {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cda.GetDatabaseContext(contextId, ref result, null);
                // The compiled query takes an int id, which is why only the int-id overloads reach
                // the database.
                List<Belrobex_Link_Integer_Property> belrobex = compiledGetLinkIntProps(db, propDescr, dbId).ToList();

                // Exactly one row must match. Zero rows and duplicates are both reported as a
                // missing value.
                if (belrobex.Count == 1)
                {
                    // The column is signed, so a negative stored value wraps around, for example
                    // -2 becomes 18446744073709551614.
                    return (ulong)belrobex[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(Common.KnownTracer.Database, TracingLevel.Error, "GetLinkProperty value not found {0} for node {1}", propDescr, dbId);
                    // 0 is returned on failure but can also be a stored value; only the error code
                    // in result tells them apart.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                // A failure to get the context or run the query also returns 0, the same as a
                // missing value.
                return 0;
            }
        }
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
	    // Long ids are always rejected: valid is false, an error code is added and 0 is returned.
	    valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return 0;
        }
		///<summary cref="PropertyHandler::Write">
		/// </summary>
		///<Description>Starts the write process of a property value
		/// Is virtually only called from DbModelProxyElement::WriteLongProperty()</Description>
		/// <param name="contextId">is the context used to communicate with the database.</param>
		/// <param name="propDescr">the name of the property where the value is wrong</param>
		/// <param name="value">the property value</param>
		/// <param name = "valid" >is the value write from BELROBEX Programm or DbProxyElement. </param>
		/// <param name = "rowId" >the row key </param>
		/// <param name = "dbId" >id of the element.</param>
		/// <param name = "result" >Gets filled with Error Codes if somewhat went wrong.</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
            {
            try
                {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cda.GetDatabaseContext(contextId, ref result, null);

				List<Belrobex_Link_Integer_Property> omsList = new List<Belrobex_Link_Integer_Property>();
				// While the model is serializing no lookup is made, so every write goes through
				// the insert procedure, even if a row already exists.
				if (!ConfigDbAccess.IsMeasuredModelSerializing)
				{
					omsList = compiledGetLinkIntProps(db, propDescr, dbId).ToList();
                } 

                // No existing row means insert; otherwise only the first match is updated and any
                // duplicates are left as they were.
                if (omsList.Count == 0)
                    {
                    //insert
                    int? id = 0;
                    // Convert.ToInt64 throws OverflowException for values above
                    // 9223372036854775807. The catch below turns that into an SQLException error
                    // code, and nothing is written.
                    db.Sp_InsertLinkIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out id);
                    // The flag is set only on the stored-procedure path; the update branch relies
                    // on SubmitChanges.
                    db.StoredProcedureExecuted = true;
                    }
                else
                    {
                    //update
                    omsList[0].Prop_Int_Value = Convert.ToInt64(value);
                    // SubmitChanges saves only the tracked update; the insert went straight
                    // through the procedure.
                    db.SubmitChanges();
                    }
                }
            catch (Exception ex)
            {
                // Overflow from the conversion is logged here under the same SQLException code as
                // database errors.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                }
            }

        /// <summary cref="PropertyHandler::Write">
        /// </summary>
        ///<Description>Starts the write process of a property value
        /// Is virtually only called from DbModelProxyElement::WriteLongProperty()</Description>
        /// <param name="contextId">is the context used to communicate with the database.</param>
        /// <param name="propDescr">the name of the property where the value is wrong</param>
        /// <param name="value">the property value</param>
        /// <param name = "valid" >is the value write from BELROBEX Programm or DbProxyElement. </param>
        /// <param name = "rowId" >the row key </param>
        /// <param name = "dbId" >id of the element.</param>
        /// <param name = "result" >Gets filled with Error Codes if somewhat went wrong.</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // The long-id write only records an error code and a log entry; nothing is written.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");

        }

		///<summary cref="PropertyHandler::Delete">	
		///<Description> Deletes a property</Description>
		/// <param name = "contextId" >is the context used to communicate with the database.</param>
		/// <param name = "propDescr" >the name of the property</param>
		/// <param name = "dbId" >id of the element ot delete.</param>  
		/// <param name = "result" >Gets filled with Error Codes if somewhat went wrong.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
                {
                ConfigDbAccess cda = new ConfigDbAccess();
                ConfigDatabaseDataContext db = cda.GetDatabaseContext(contextId, ref result, null);

                // This query is not compiled. It removes every row with this name and link, so
                // duplicates are cleared too.
                var belrobexProp = from i in db.Belrobex_Link_Integer_Properties
                               where i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr
                               select i;

                foreach (Belrobex_Link_Integer_Property p in belrobexProp)
                    {
                    db.Belrobex_Link_Integer_Properties.DeleteOnSubmit(p);
                    }
                // SubmitChanges also runs when nothing matched, so deleting a missing property
                // adds no error.
                db.SubmitChanges();
                }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LinkIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "LinkIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                }
            }

        /// <summary cref="PropertyHandler::Delete">	
        ///<Description> Deletes a property</Description>
        /// <param name = "contextId" >is the context used to communicate with the database.</param>
        /// <param name = "propDescr" >the name of the property</param>
        /// <param name = "dbId" >id of the element ot delete.</param>  
        /// <param name = "result" >Gets filled with Error Codes if somewhat went wrong.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // The long-id delete only records an error code and a log entry; nothing is deleted.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");

        }
		///<summary cref="PropertyHandler::SelectAllRows">
		///<Description> SelectAllRows does not work for this handler. It is not needed.</Description>
		///<param name="contextId"> is the context used to communicate with the database.</param>
		///<param name="propDescr"> is the property description in the database.</param>
		///<param name="parentLink">is the node where the property is located.</param>
		///<param name = "result"> is the operation result.</param>
		///<returns>null</returns>
		public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
            {
            // Callers get null together with an error code.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
            }
        /// <summary cref="PropertyHandler::SelectAllRows">
        /// <Description> SelectAllRows does not work for this handler. It is not needed.</Description>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this one only logs and returns null, so result carries no
            // error code.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Compiled once and shared by all instances. Its int id parameter restricts it to the
        /// int-id overloads.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, String, int, IQueryable<Belrobex_Link_Integer_Property>> compiledGetLinkIntProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
            from i in ctx.Belrobex_Link_Integer_Properties
            where i.Lnk_Belrobex_Links == dbId && i.Prop_Int_Descr == propDescr
            select i
            );
    }
}
