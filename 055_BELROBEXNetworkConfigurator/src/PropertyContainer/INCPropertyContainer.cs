using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    /// <summary>
    /// Property container stored in the NC database, with typed get and set calls that report
    /// through a MethodResult passed by reference.
    /// </summary>
    public interface INCPropertyContainer : IPropertyContainer, ISerializable
    {

        /// <summary>
        /// Get a list of values from the given property.
        /// 
        /// The property has to be a property list ot store the database id of the object as value.
        /// (e.g. property list of services)
        /// 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="result"></param>
        /// <returns></returns>
		List<T> GetPropertyValueList<T>(string propertyName, ref MethodResult result);

        /// <summary>
        /// Reads a property holding keyed values as a dictionary; failures are reported through
        /// result.
        /// </summary>
        Dictionary<TKey, TValue> GetPropertyDictionary<TKey, TValue>(string propertyName, ref MethodResult result);

        /// <summary>
        /// Replaces the whole dictionary value of the named property; false means it was not set.
        /// </summary>
        bool SetPropertyDictionary<TKey, TValue>(string propertyName, Dictionary<TKey, TValue> newValue, ref MethodResult result);

        /// <summary>
        /// The id in the NC database. 
        /// 
        /// For the NC only. the interface has to be changed if the NC has to be refactored.
        /// </summary>
        int DatabaseId {
            // Zero or unset values mean the container has no row yet only if the database layer
            // treats them so; this contract does not say.
            get;
            set; 
        }

        /// <summary>
        /// Identifier of the DDMib entry this container is bound to.
        /// </summary>
        int DDMibID
        {
            get;
            set;
        }

        /// <summary>
        /// Marks the container as changed since it was last written to the database.
        /// </summary>
        bool Dirty
        {
            set;
            get;
        }

        /// <summary>
        /// Read only, so callers cannot mark a container as serialized through this interface.
        /// </summary>
        bool IsSerialized
        {
            get;
        }

        /// <summary>
        /// Hides the IPropertyContainer member of the same name; callers going through the base
        /// interface may get another implementation.
        /// </summary>
        new List<string> AllPropertyNames
        {
            get;
        }

        /// <summary>
        /// Hides the IPropertyContainer member; the same caution as AllPropertyNames applies.
        /// </summary>
        new List<IProperty> AllProperties
        {
            get;
        }


        /// <summary>
        /// Query the value of the given property through the container itself.
        /// 
        /// This method is only for accessing properties through the container itself.
        /// To query the value of properties use IProperyt.GetValue()
        /// 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="result"></param>
        /// <returns></returns>
		T GetPropertyValue<T>(string propertyName, ref MethodResult result);

        /// <summary>
        /// Set the value of the given property.
        /// 
        /// This method is only for accessing properties through the container itself.
        /// To change the value of a property use IProperyt.SetValue()
        /// 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="newValue"></param>
        /// <param name="result"></param>
		bool SetPropertyValue<T>(string propertyName, T newValue, ref MethodResult result);

        /// <summary>
        /// String overload of SetPropertyValueList, kept alongside the generic form.
        /// </summary>
        bool SetPropertyValueList(string propertyName, List<string> newValue, ref MethodResult result);

		/// <summary>
		/// Replaces the whole list value of the named property.
		/// </summary>
		bool SetPropertyValueList<T>(string propertyName, List<T> newValue, ref MethodResult result);

        /// <summary>
        /// Returns the stored property data as a string; failures are reported through result.
        /// </summary>
        string GetPropertyDataAsString(string propertyName, ref MethodResult result);

        /// <summary>
        /// Query the PropertyData by name through the container.
        /// 
        /// This method is only for accessing properties through the container itself.
        /// To query the PropertyData, use IProperty.PropertyData.
        /// 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        PropertyData GetPropertyData(string propertyName, ref MethodResult result);

        /// <summary>
        /// Query a list of PropertyData through the container.
        /// 
        /// 
        /// 
        /// </summary>
        /// <param name="propertyNames"></param>
        /// <returns></returns>
        List<PropertyData> GetPropertyData(ICollection<string> propertyNames, ref MethodResult result);

        /// <summary>
        /// Set the value of the given property using the given PropertyData object
        /// </summary>
        /// <param name="propertyData"></param>
        bool SetPropertyData(PropertyData propertyData, ref MethodResult result);

        /// <summary>
        /// Query the propertydata for a given propertyname and return the string representing the propertydata 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        string GetPropertyDataString(string propertyName, ref MethodResult result);

        /// <summary>
        /// Sets the value of a specific property to a new string value 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <param name="result"></param>
        void SetPropertyData(string propertyName, string propertyValue, ref MethodResult result);
        /// <summary>
        /// Determines the databasepropertyhandlertype by iterating over all properties
        /// </summary>
        /// <returns></returns>
        ConfigDbAccess.PropertyHandlerType GetDatabasePropertyHandlerId();

        /// <summary>
        /// This function looks for the property <paramref name="propertyName"/> if it has been found and if its a share
        /// db property it will return it as a <see cref="GenericNCProperty<T>"/> otherwise it will be null
        /// </summary>
        /// <remarks> 
        /// This function will be needed if you want to propage changes of a db shared property to other places. 
        /// if not it is waste of time to use it.
        /// 
        /// specially this function will be used to get tha ncproperty and then calling <see cref="ConfigObjectMetaProperty:RetrieveFromDataBase()"/>
        /// </remarks>
        GenericNCProperty<T> FindSharedProperty<T>(string propertyName, NCPropertyImplementation<T> propertyImplementation);
    }
}
