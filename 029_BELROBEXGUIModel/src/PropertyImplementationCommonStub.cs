/*
 * Acts as a common property implementation that holds a settable PropertyType and forwards the
 * range queries to the owning PropertyGui<T>. OwningProperty must be assigned before GetMaximum,
 * GetMinimum or GetStepSize, which use it without a null check. GetPropertyType returns the enum
 * default until SetPropertyType runs.
 */
using BELROBEX.Common;
using System;

namespace BELROBEX.GUIModel
{
    public class PropertyImplementationCommonStub<T> : IPropertyImplementationCommon<T>
    {
        PropertyType type;
        PropertyGui<T> owningProperty;

        public PropertyGui<T> OwningProperty
        {
            set { owningProperty = value; }
        }

        public override PropertyType GetPropertyType()
        {
            return type;
        }

        public void SetPropertyType(PropertyType propertyType)
        {
            type = propertyType;
        }

        public override int GetMaximum()
        {
            return owningProperty.GetMaximum();
        }

        public override int GetMinimum()
        {
            return owningProperty.GetMinimum();
        }

        public override int GetStepSize()
        {
            return owningProperty.GetStepSize();
        }

        public override Type GetEnumType()
        {
            if (owningProperty != null)
            {
                // Looks for a nested type named Values on the owner's runtime class, so a subclass
                // that declares such an enum supplies it here; otherwise the result is null.
                Type type = owningProperty.GetType().GetNestedType("Values");
                if (type != null && type.IsEnum)
                    return type;                    
            }
            return null;
        }
    }
}
