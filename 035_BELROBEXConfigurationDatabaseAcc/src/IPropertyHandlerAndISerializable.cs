/*
 * Declares two contracts for the configuration database layer. One is a typed property handler
 * that reads, writes and deletes a property value addressed by context id, description, database
 * id and row id, with int and long overloads of the id. The other is a serialization contract over
 * an IConfigDbAccess. Every member reports its outcome through a MethodResult passed by ref.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public interface IPropertyHandler<TPropertyType>
    {
        /// <summary>
        /// The valid flag is an out value here but an input to Write.
        /// </summary>
        TPropertyType Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result);

        /// <summary>
        /// Reads by name from an in-memory list of property objects instead of by database keys.
        /// </summary>
        TPropertyType Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result);

        TPropertyType Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result);

        void Write(int contextId, string propDescr, TPropertyType value, bool valid, int dbId, string rowId, ref MethodResult result);

        void Write(int contextId, string propDescr, TPropertyType value, bool valid, long dbId, string rowId, ref MethodResult result);

        void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result);

        void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result);

        List<string> SelectAllRows(int contextId, string propValue, int linkValue, ref MethodResult result);

        List<string> SelectAllRows(int contextId, string propValue, long linkValue, ref MethodResult result);
        
    }

    #region Definition ISerializable interface for serialization handling

    public interface ISerializable
    {
        /// <summary>
        /// Serialize and Unserialize take a transaction id but Deserialize does not; the params
        /// arrays carry extra caller-supplied information.
        /// </summary>
        void Serialize(IConfigDbAccess database, int transactionId, ref BELROBEX.Common.MethodResult result, params object[] serializationInfo);

        void Deserialize(IConfigDbAccess database, ref BELROBEX.Common.MethodResult result, params object[] deserializationInfo);

        void Unserialize(IConfigDbAccess database, int transactionId, ref BELROBEX.Common.MethodResult result);
    }

    #endregion

}
