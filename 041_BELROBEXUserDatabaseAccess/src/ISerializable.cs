using BELROBEX.Common;

namespace BELROBEX.UserDatabaseAccess
{
    /// <summary>
    /// Interface, that defines the implementation of serializing and de-serializing methods.
    /// </summary> 
    public interface ISerializable
    {
        /// <summary>
        /// serializes a instance of the application class to the generic database
        /// </summary>
        /// <param name="database">database class, that maintains a connection to the (generic) database</param>
        /// <param name="transactionId">transaction id of the user database</param>
        /// <param name="result">out value containing the MethodResult of the operation</param>
        /// <param name="serializationInfo">Relevant information for serialization. This can also be NULL if it is implicitly detectable from the concrete serializing Class.</param>
        void Serialize(IUserDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo);

        /// <summary>
        /// de-serializes an instance of user database entity class.
        /// </summary>
        /// <remarks>
        /// This method is called when populating the connected user database with default values..
        /// The actually contained values must be defined by the implementor
        /// </remarks>
        /// <param name="database">database class, that maintains a connection to the (generic) database</param>
        /// <param name="result">out value containing the MethodResult of the operation</param>
        /// <param name="deserializationInfo">Relevant information for serialization. This can also be NULL if it is implicitly detectable from the concrete serializing Class.</param>
        void Deserialize(IUserDbAccess database, ref MethodResult result, params object[] deserializationInfo);
        
        /// <summary>
        /// reloads an instance of user database entity class using the given database
        /// </summary> 
        /// <param name="database">database class, that maintains a connection to the (generic) database</param>
        /// <param name="transactionId">transaction id of the user database</param>
        /// <param name="result">out value containing the MethodResult of the operation</param>
        void Unserialize(IUserDbAccess database, int transactionId, ref MethodResult result);
        
    }
}
