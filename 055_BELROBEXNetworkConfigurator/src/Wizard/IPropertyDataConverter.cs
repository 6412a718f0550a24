using BELROBEX.Common;
namespace BELROBEX.NetworkConfigurator.Wizard
{ 
  /// <summary>
  /// This is a simple converter that converts the value of INC PropertyData
  /// via generics provided type.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <seealso cref="PropertyData"/>
  public interface IPropertyDataConverter<T>
  {
    /// <summary>
    /// Creates a value from the propertyData
    /// </summary>
    T ConvertFromPropertyData(PropertyData propertyData);
    /// <summary>
    /// Converts value to propertyData
    /// </summary>
    PropertyData ConvertToPropertyData(T valueToConvert);
  }

  /// <summary>
  /// This is a simple converter that converts the value of INC PropertyData
  /// via generics provided type.
  /// </summary>
  /// <typeparam name="TPropertyType">Used to declare the type of the 
  ///                                 outgoing/incomming converted value</typeparam>
  /// <typeparam name="TPropertyIdentifier">The object identifier used to identify the object
  ///                                       that is used to pass identification information
  ///                                       to the converter.
  ///                                       In case of NW-Wizard -> DataContract</typeparam>
  public interface IIdentifiedPropertyDataConverter<TPropertyType, TPropertyIdentifier>
  {
    /// <summary>
    /// Creates a value from the propertyData
    /// </summary>
    TPropertyType ConvertFromPropertyData(PropertyData propertyData, TPropertyIdentifier propertyIdentifier);
    /// <summary>
    /// Converts value to propertyData
    /// </summary>
    PropertyData ConvertToPropertyData(TPropertyType valueToConvert, TPropertyIdentifier propertyIdentifier);
  }
}
