/*
 * Implementation for auto-expanded children whose default value is default(T), such as 0, false or
 * null.
 */
#region Using

#endregion Using

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class DefaultAutoExpandingProperty<T> : NCPropertyImplementation<T>
    {
        #region Public Methods
        public override T GetDefaultValue()
        {
            return default(T);
        }
        #endregion

    }

}
