// Stand-in for DevExpress.Utils.Design.DataAccess.CustomBindingPropertiesAttribute (DevExpress.Data):
// the base of attributes that name a component's data binding members for the designer.
using System;

namespace DevExpress.Utils.Design.DataAccess
{
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class CustomBindingPropertiesAttribute : Attribute
    {
        [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
        public sealed class CustomBindingPropertyAttribute : Attribute
        {
            public CustomBindingPropertyAttribute(string propertyName, string displayName, string description)
            {
                PropertyName = propertyName;
                DisplayName = displayName;
                Description = description;
            }

            public string PropertyName { get; }
            public string DisplayName { get; }
            public string Description { get; }
        }
    }
}
