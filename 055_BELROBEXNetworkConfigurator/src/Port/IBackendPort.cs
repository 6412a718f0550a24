using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using System;

namespace BELROBEX.NetworkConfigurator.Port
{
    /// <summary>
    /// Interface to backend Port of an NC Element
    /// </summary>
    public interface IBackendPort :
        INCPort
    {
        /// <summary>
        /// Min will be always 0, max is snPortMaxBandWidth
        /// </summary>
        Int32 MaxBandWidth { get;}

    }
}
