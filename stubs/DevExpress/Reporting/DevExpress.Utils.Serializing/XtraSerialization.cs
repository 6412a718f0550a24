// Stand-in for DevExpress.Utils.Serializing (DevExpress.Data): the attribute that marks a property
// for XtraSerializer, and the event data of a collection item being deserialized. Plain: nothing
// serializes here.
using System;

namespace DevExpress.Utils.Serializing
{
    [AttributeUsage(AttributeTargets.Property)]
    public class XtraSerializablePropertyAttribute : Attribute
    {
        public XtraSerializablePropertyAttribute()
        {
        }

        public XtraSerializablePropertyAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }

    public class XtraItemEventArgs : EventArgs
    {
        public XtraItemEventArgs(object rootObject)
        {
            RootObject = rootObject;
        }

        public object RootObject { get; }
    }
}
