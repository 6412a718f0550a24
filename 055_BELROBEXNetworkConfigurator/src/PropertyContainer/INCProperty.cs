using BELROBEX.Common;
using System.Data.SqlClient;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    #region INCProperty

    /// <summary>
    /// This interface is for internal NC properties, as opposed to properties that can be implemented by peripheral
    /// hardware adapter call-back methods.
    /// </summary>
    internal interface INCProperty : IProperty
    {
        /// <summary>
        /// Ties the property to its owning container so changes made through the property reach
        /// that container.
        /// </summary>
        void SetParent(INCPropertyContainer newParent);

        /// <summary>
        /// Puts the value back to the one held before it was changed.
        /// </summary>
        void RevertValue();
    }
    #endregion
}
