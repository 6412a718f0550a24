/*
 * Lets the owner of bins apply a batch of element moves.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public interface IBinOwner
    {
        void MoveElements(IEnumerable<MoveElementData> moves);
    }
}
