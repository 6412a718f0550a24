using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;


namespace BELROBEX.NetworkConfigurator.Port
{
    /// <summary>
    /// Interface to frontend Port of an NC Element
    /// </summary>
    public interface IFrontPort :
        INCPort
    {
        /// <summary>
        /// Gets and Sets the attached link, null if not attached to any link
        /// </summary>
        ILink MyLink { get; set; }
    }


}
