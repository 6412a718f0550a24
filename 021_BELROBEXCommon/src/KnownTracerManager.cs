using System;
using System.Linq;

namespace BELROBEX.Common
{
    public partial class KnownTracerManager
    {
        /// <summary>
        /// The built-in tracers are the members of KnownTracer.
        /// </summary>
        public void RefreshCachBuildInKnownTracers()
        {
            this.cachedBuildInKnownTracers = Enum.GetNames(typeof(KnownTracer)).ToList();
        }
    }
}
