using System;
using System.Collections.Generic;
using System.Resources;

namespace BELROBEX.Common
{
    /// <summary>
    /// Base of a part's type registration: the part names its types per destination; it registers
    /// no port/link combinations and no resource managers unless it overrides these.
    /// </summary>
    public abstract class RegisteredTypesBase : IRegisteredTypes
    {
        public abstract Dictionary<string, Type> GetTypes(TypeDestination destination);

        public virtual Dictionary<string, List<string>> GetLinkTypesPerPort()
        {
            return new Dictionary<string, List<string>>();
        }

        public virtual Dictionary<string, ResourceManager> GetResourceManagers()
        {
            return new Dictionary<string, ResourceManager>();
        }
    }
}
