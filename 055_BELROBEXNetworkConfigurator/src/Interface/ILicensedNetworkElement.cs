using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  ///   Interface for network elements that can have licensed protocols running on them.
  /// </summary>
  public interface ILicensedNetworkElement
  {
    /// <summary>
    ///   Consumes the license.
    /// </summary>
    /// <param name = "licenseType">Type of the license.</param>
    /// <param name = "protocol">The protocol.</param>
    /// <param name = "result">The results. If it is not OK no license could be consumed..</param>
    /// <param name="performConsume">Just perform a check if true, otherwise really consume</param>
    void ConsumeLicense(LicenseType licenseType, INCProtocol protocol, out MethodResult result, bool performConsume = true);

    /// <summary>
    ///   Releases the license.
    /// </summary>
    /// <param name = "licenseType">Type of the license.</param>
    /// <param name = "protocol">The protocol.</param>
    void ReleaseLicense(LicenseType licenseType, INCProtocol protocol);

    /// <summary>
    /// Gets all the consumers of a specific features.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="licenceType">Type of the license.</param>
    /// <param name="protocolType">Type of the protocol.</param>
    /// <returns></returns>
    List<T> GetLicenseConsumers<T>(LicenseType licenceType, string protocolType) where T : class, INCProtocol;
  }
}
