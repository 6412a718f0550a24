using BELROBEX.Common;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.NetworkConfigurator.AclIpXtran
{
    /// <summary>
    /// A device that can load, change and unload IP ACL rules and hands out rule ids.
    /// ReserveIPAclRuleId, ReserveLowestIPAclRuleId and UnReserveIPAclRuleId report errors through
    /// the ref MethodResult and do not throw. When SupportPortBitmap is true, the device is
    /// expected to also implement IIpAclEnabledElementWithPortBitmapSupport, which applies rules to
    /// lists of ports.
    /// </summary>
    public interface IIpAclEnabledElement : ILoadableElementNC
    {
        /// <summary>
        ///     Generate Scenario to unload IP ACL
        /// </summary>
        /// <param name="helper">instance of DD-MIB helper class</param>
        Scenario UnloadIpAcl(CreateIpAclHelper helper);

        /// <summary>
        ///     Generate Scenario to modify IP ACL
        /// </summary>
        /// <param name="helper">instance of DD-MIB helper class</param>
        Scenario ModifyIpAcl(ModifyIpAclHelper helper);

        /// <summary>
        ///     Reserve a rule id
        /// </summary>
        /// <param name="id">the id to be reserved</param>
        /// <param name="result">result object for errors</param>
        void ReserveIPAclRuleId(int id, ref MethodResult result);

        /// <summary>
        ///     Reserve lowest rule id
        /// </summary>
        /// <param name="result">result object for errors</param>
        /// <returns>the reserved id</returns>
        int ReserveLowestIPAclRuleId(ref MethodResult result);

        /// <summary>
        ///     UnReserve rule id
        /// </summary>
        /// <param name="id">the id to be unreserved</param>
        /// <param name="result">result object for errors</param>
        void UnReserveIPAclRuleId(int id, ref MethodResult result);

        /// <summary>
        ///     Get list of all available ipAcl rule ids
        /// </summary>
        List<int> AvailableIPAclRuleIds { get; }
		/// <summary>
        ///     Get the smallest ipAcl rule id
        /// </summary>
        int MinIPAclRuleId { get; }
		/// <summary>
        ///     Supports port bitmap
        /// </summary>
        bool SupportPortBitmap { get; }

    }

    /// <summary>
    /// IP ACL Port bitmap support
    /// </summary>
    public interface IIpAclEnabledElementWithPortBitmapSupport : IIpAclEnabledElement
    {

        /// <summary>
        ///     Generate Scenario to Load IP ACL With PortBitmap
        /// </summary>
        /// <param name="rules">Set of IP ACL keys and ports</param>
        Scenario LoadIpACLWithPortBitmap(IEnumerable<KeyValuePair<IpAclRule, List<INCPort>>> rules);

        /// <summary>
        ///     Generate Scenario to Unload IP ACL With PortBitmap
        /// </summary>
        /// <param name="rules">Set of IP ACL keys and ports</param>
        Scenario UnLoadIpACLWithPortBitmap(IEnumerable<KeyValuePair<IpAclRule, List<INCPort>>> rules);

        /// <summary>
        ///     Generate Scenario to Modify IP ACL with PortBitmap
        /// </summary>
        /// <param name="key">IP ACL change key</param>
        /// <param name="configuredPorts">ports to be configured</param>
        Scenario ModifyIpACLWithPortBitmap(IpAclRule key, List<INCPort> configuredPorts);

        /// <summary>
        ///     Get Max Number of IP ACL rules supported per the device
        /// </summary>
        int MaxNumberIPAclRules { get; }

    }
}
