using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Compares 2 addresses
    /// </summary>
    public class ElementAddressComparer : IElementAddressComparer
    {
        /// <summary>
        /// Compares the names of IElements determined by two addresses
        /// </summary>
        /// <param name="x">An Address</param>
        /// <param name="y">An Address</param>
        /// <returns>Zero if one or both the address cannot be found as an IModelElement or if the names of the found elements are equal
        /// Minues 1 (-1) if the first string of the address is greater than the second string
        /// else 1</returns>
        public int Compare(Address x, Address y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            // Both addresses must resolve to configured elements. If either is not found, the pair
            // counts as equal, so its order is left to the sort.
            IModelElement elementX = Statics.ItsIModel.ModelGetConfiguredElement<IModelElement>(x);
            IModelElement elementY = Statics.ItsIModel.ModelGetConfiguredElement<IModelElement>(y);
            if (elementX != null && elementY != null)
            {
                // The comparison is delegated to the shared name comparer, so both comparers order
                // elements the same way.
                return Statics.ElementNameCompare.Compare(elementX, elementY);
            }

            return 0;
        }
    }
}
