// Stand-in for DevExpress.Utils.Guard (DevExpress.Data): argument checks that throw the usual exceptions.
using System;

namespace DevExpress.Utils
{
    public static class Guard
    {
        public static void ArgumentNotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        public static void ArgumentIsNotNullOrEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException(name + " is null or empty", name);
        }
    }
}
