/*
 * Declares a marker attribute for structs and fields, and a KnownTracerManager part that fills the
 * built-in tracer name cache on first use and then returns it.
 */
using System;

namespace BELROBEX.Common
{
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Field)]
    public class KnownTracerAttribute : Attribute
    {
    }

    public partial class KnownTracerManager
    {
        System.Collections.Generic.List<string> cachedBuildInKnownTracers;

        public System.Collections.Generic.IEnumerable<string> BuildInKnownTracers()
        {
            if (null == this.cachedBuildInKnownTracers)
            {
                this.RefreshCachBuildInKnownTracers();
            }

            return this.cachedBuildInKnownTracers;
        }
    }
}
