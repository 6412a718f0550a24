using System;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    // The rest of the partial custom values: Delete, which these read-only or cached values do not
    // support, as StatePropertyValue does not.

    public partial class CachedPropertyValue<T>
    {
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }
    }

    public partial class CardPositionValue
    {
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }
    }

    public partial class CardSlotValue
    {
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }
    }

    public partial class CardTypeValue
    {
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }
    }
}
