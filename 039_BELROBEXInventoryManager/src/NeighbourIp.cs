using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Property implementation class for the neighbour ip property
    /// </summary>
    public class NeighbourIp : IPropertyImplementationCommon<string>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
        
    }

    /// <summary>
    /// Property implementation class for the neighbour ip property.
    /// A new value cannot be set for this property, because the property is configured via another IPProp.
    /// </summary>
    public class NeighbourIpValue : IConfiguredValue<string>
    {        
        private IProperty owningProperty;
        public IProperty OwningProperty { set { owningProperty = value; } }
        public string Get(ref MethodResult result)
        {
            // Read from the parent LinkEndPoint; any other parent type causes a null reference.
            return (owningProperty.Parent as LinkEndPoint).NeighbourIpAddress;
        }
        public bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Always rejected; the neighbour IP is set through the end point's IP property.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSettable, owningProperty.Name));
            return false;
        }
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSettable, owningProperty.Name));
        }
    }
}
