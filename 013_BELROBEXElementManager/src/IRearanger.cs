/*
 * Takes a set of bins and returns a list of MoveElementData entries.
 */
using System.Collections.Generic;

namespace BELROBEX.ElementManager
{
    public interface IRearanger
    {
        List<MoveElementData> DoRearrange(IEnumerable<IBin> bins);
    }
}
