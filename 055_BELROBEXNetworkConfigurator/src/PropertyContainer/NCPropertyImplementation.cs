/*
 * Base for property implementations stored in the configuration database, holding a back reference
 * to the owning container and a change hook.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public abstract class NCPropertyImplementation<T> : IPropertyImplementationCommon<T>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }

        /// <summary>
        /// Assigned by the GenericNCProperty constructor through the internal setter.
        /// </summary>
        public INCPropertyContainer Owner
        {
            get;
            internal set;
        }

        /// <summary>
        /// Called by GenericNCProperty after a successful SetPropertyData; it does nothing by
        /// default.
        /// </summary>
        public virtual void OnPropertyChanged()
        {

        }
    }
}
