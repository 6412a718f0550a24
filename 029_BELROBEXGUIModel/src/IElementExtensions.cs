using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public static class IElementExtensions
    {
        /// <summary>
        ///     Returns the root element that controls the loading of the element (that is, the one which. if reloaded,
        ///     causes this element to be reloaded as well).
        /// </summary>
        /// <param name="element">The element of which the load owner is wanted</param>
        /// <returns>
        ///     the extension parent of the element, or the element itself if it has no extension parent
        /// </returns>
        public static IElement GetLoadOwner(this IElement element)
        {
            // Elements that are not extension children, or that have no parent, resolve to
            // themselves.
            IElement parent = (element as IExtensionChildCard)?.GetExtensionParent();
            return parent ?? element;
        }
    }
}
