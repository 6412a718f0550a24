using System;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// General WCF endpoint functions
    /// </summary>
    public interface IWCFEndpoint
    {
        /// <summary>
        /// Uri EndpointAddress (Don't use for ServiceEndpointFactory!)
        /// </summary>
        /// <returns>Uri endpointAddress</returns>
        Uri EndpointAddressUri { get; }

        /// <summary>
        /// Sets the proxy endpoint address
        /// </summary>
        EndpointAddress MyEndpointAddress { set; }

        /// <summary>
        /// IWCFEndpoint default method to close the current channel to WCF server
        /// </summary>
        void CloseChannel();
    }

}
