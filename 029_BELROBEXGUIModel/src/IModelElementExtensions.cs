using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public static class IModelElementExtensions
    {
        /// <summary>
        ///     Gets the information on a property either from a standard property or a row from a table based on the the
        ///     properties in <paramref name="fullPropertyIdentifier" />
        /// </summary>
        /// <param name="modelElement">model element that is requested information from</param>
        /// <param name="fullPropertyIdentifier">full propertyidentifier object to get the propert from</param>
        public static IPropertyGui GetProperty(this IModelElement modelElement,
            FullPropertyIdentifier fullPropertyIdentifier)
        {
            // Returns null when no identifier is given.
            if (fullPropertyIdentifier == null)
            {
                return null;
            }

            if (!fullPropertyIdentifier.TableProperty)
            {
                // Returns null if the property found does not implement IPropertyGui.
                return modelElement.GetProperty(fullPropertyIdentifier.PropertyName) as IPropertyGui;
            }
            // For a table property, the row index selects the row within the named table.
            return modelElement.GetProperty(fullPropertyIdentifier.TableName, fullPropertyIdentifier.RowIndex,
                fullPropertyIdentifier.PropertyName);
        }
    }
}
