/*
 * Exposes a bin's rearrangeable elements together with their count.
 */
using System.Collections.Generic;

namespace BELROBEX.ElementManager
{
    public interface IBin
    {
        int NumberOfElements { get; }
        IList<IRearangableElement> Elements { get; }
    }
}
