/*
 * Holds one table row's GUI properties keyed by network definition, along with measured and
 * configured flags that PropertyTable uses to decide when the row is removed.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class PropertyTableRow
    {
        /// <summary>
        /// Keyed by GetNetworkDefinition(), so a second property with the same definition makes
        /// Dictionary.Add throw ArgumentException in AddProperty.
        /// </summary>
        readonly Dictionary<string, IPropertyGui> properties = new Dictionary<string, IPropertyGui>();

        public PropertyTableRow()
        {
            IsConfigured = false;
            IsMeasured = false;
        }

        public bool IsMeasured { get; set; }

        public bool IsConfigured { get; set; }

        public void AddProperty(IPropertyGui property)
        {
            properties.Add(property.GetNetworkDefinition(), property);
        }

        /// <summary>
        /// The name is matched against network definitions; a miss is logged, and propertyNotFound
        /// is set on a fresh OK result.
        /// </summary>
        public IPropertyGui GetProperty(string propertyName, out MethodResult result)
        {
            result = MethodResult.OK;
            if (properties.ContainsKey(propertyName))
            {
                return properties[propertyName];
            }
            else
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "GetProperty: Property {0} not found.", new object[] { propertyName });
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
                return null;
            }
        }

        public List<IPropertyGui> GetProperties()
        {
            return properties.Values.ToList();
        }

    }
}
