/*
 * Implementation for a list-valued property that takes its default from a reference implementation
 * of the item type.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class GenericNCSequentialItemProperty<T> : NCPropertyImplementation<List<T>>
    {
        public NCPropertyImplementation<T> ReferencePropertyImplementation { get; private set; }

        public GenericNCSequentialItemProperty(NCPropertyImplementation<T> referencePropertyImplementation)
            : base()
        {
            ReferencePropertyImplementation = referencePropertyImplementation;
        }

        /// <summary>
        /// Returns an empty list when there is no reference or its default is not defined;
        /// otherwise it returns a one-element list holding that default.
        /// </summary>
        public override List<T> GetDefaultValue()
        {
            if (ReferencePropertyImplementation != null)
            {
                ReferencePropertyImplementation.GetDefaultValue();   // used by value types (int)
                // DefaultDefined is read only after one GetDefaultValue call, and the value is
                // then fetched again for the list.
                if(ReferencePropertyImplementation.DefaultDefined)
                {
                    return new List<T> { ReferencePropertyImplementation.GetDefaultValue() };
                }
            }
            return new List<T>();
        }
    }
}
