using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX
{
    /// <summary>
    /// Represents element manager service
    /// </summary>
    [ServiceContract]
    public interface IWCFElementManagerHttp
    {
        #region Methods
        /// <summary>
        /// Gets the node names.
        /// </summary>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        [OperationContract]
        List<string> GetNodeNames(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets property value from ElementManager
        /// </summary>
        /// <param name="address">Address of Node/Card/Port/Attribute</param>
        /// <param name="property">Property name and type</param>
        /// <param name="select">Configured/Measured</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">Method result (also used for server notification)</param>
        /// <returns>The property data</returns>
        [OperationContract]
        PropertyData GetPropertyValue(Address address, PropertyIdentifier property,
            Selection select, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Connects the nodes.
        /// </summary>
        /// <param name="addresses">The addresses.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Disconnects the nodes.
        /// </summary>
        /// <param name="addresses">The addresses.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result.</param>
        [OperationContract]
        void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the tree structure of the given nodes (node, card ,port or virtual port)
        /// </summary>
        /// <param name="addresses">Addresses to get the sublevel elements from</param>
        /// <param name="result">The result of the method</param>
        /// <returns>List of NetworkElementData</returns>
        [OperationContract]
        List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result);
        #endregion Methods
    }
}
