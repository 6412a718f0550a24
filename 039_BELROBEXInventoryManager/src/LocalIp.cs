using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Property implementation class for the local ip property
    /// </summary>
    public class LocalIp : IPropertyImplementationCommon<string>
    {
        
        public override PropertyType GetPropertyType() { return PropertyType.Information; }
    }
    
    /// <summary>
    /// Property implementation class for the local ip property.
    /// A new value cannot be set for this property, because the property is configured via another IPProp.
    /// </summary>
    public class LocalIpValue : IConfiguredValue<string>
    {        
        private IProperty owningProperty;
        public IProperty OwningProperty { set { owningProperty = value; } }
        public string Get(ref MethodResult result)
        {
            // Configured value comes from the parent LinkEndPoint; the parent must be a
            // LinkEndPoint or this throws.
            return (owningProperty.Parent as LinkEndPoint).LocalIpAddress;
        }
        public bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Writes are always rejected, because the value is owned by the end point's IP
            // property.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSettable, owningProperty.Name));
            return false;
        }
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            // Delete is rejected the same way, so the value cannot be reset to a default here.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSettable, owningProperty.Name));
        }
    }

}
