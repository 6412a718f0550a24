/*
 * Collects, per model element, the property identifiers a caller has registered, so the whole set
 * can be acted on at once. AddElementProperty resolves the element through the shared model,
 * records the identifier under it and returns the matching property, creating a table row first
 * for table properties. ProcessAllProperties hands each element its recorded list, and
 * SubscribeElements and UnSubscribeElements add or remove one subscriber for all property changes
 * on every recorded element. Entries are only ever appended; ClearAllProperties is the one way to
 * reset them.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Container for NetworkElementGui properties.
    /// </summary>
    public class ElementPropertyList
    {
        /// <summary>
        /// Keys are the resolved model elements. Identifiers are appended without a duplicate
        /// check, so registering the same property twice puts it in the element's list twice.
        /// </summary>
        private readonly Dictionary<IModelElement, List<PropertyIdentifier>> propertyList = new Dictionary<IModelElement, List<PropertyIdentifier>>();

        /// <summary>
        /// Adds an element from provided ElementAddress.
        /// Triggers an Create property table row to Element manager.
        /// In case of existing row in element manager the event will only be logged.
        /// </summary>
        /// <param name="propertyIdentifier">Complete property identifier.</param>
        /// <param name="result"> OK, if element already exists</param>
        /// <returns>Property specified by propertyIdentifier.</returns>
        public IPropertyGui AddElementProperty(FullPropertyIdentifier propertyIdentifier, out MethodResult result)
        {
            result = MethodResult.OK;
            // If the address does not resolve to a configured element, nothing is recorded and
            // null is returned while result stays OK.
            var e = Statics.ItsIModel.ModelGetConfiguredElement<IModelElement>(propertyIdentifier.ElementAddress);

            if (e != null)
            {
                if (!propertyList.ContainsKey(e))
                    propertyList.Add(e, new List<PropertyIdentifier>());

                // The identifier is recorded before any table row is created, so it stays in the
                // list even when row creation fails and the method returns null.
                propertyList[e].Add(propertyIdentifier.Property);
                if (propertyIdentifier.TableProperty)
                {
                    // result now carries the outcome of the row creation, which decides whether
                    // the property is fetched or null is returned.
                    e.CreatePropertyTableRow(propertyIdentifier.TableName, propertyIdentifier.RowIndex, out result);
                    if (result.Success == true)
                        return e.GetProperty(propertyIdentifier.TableName, propertyIdentifier.RowIndex, propertyIdentifier.PropertyName);
                    else
                        return null;
                }
                else
                {
                    // The lookup is cast with as, so a property that is not an IPropertyGui comes
                    // back as null while its identifier is still recorded.
                    return e.GetProperty(propertyIdentifier.PropertyName) as IPropertyGui;
                }
            }

            return null;
        }

        public void ClearAllProperties()
        {
            propertyList.Clear();
        }

        public void ProcessAllProperties()
        {
            foreach (IModelElement element in propertyList.Keys)
            {
                // Each element receives only the identifiers registered against it, in the order
                // they were added.
                element.ProcessMeasuredElementProperties(propertyList[element]);
            }
        }

        public void SubscribeElements(IViewModelUpdate subscriber)
        {
            foreach (IModelElement element in propertyList.Keys)
            {
                Statics.ItsIModel.SubscribeAllPropertyChanges(subscriber, element);
            }
        }

        public void UnSubscribeElements(IViewModelUpdate subscriber)
        {
            foreach (IModelElement element in propertyList.Keys)
            {
                Statics.ItsIModel.UnsubscribeAllPropertyChanges(subscriber, element);
            }
        }
    }
}
