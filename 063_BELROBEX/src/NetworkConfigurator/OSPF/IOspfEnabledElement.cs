namespace BELROBEX.NetworkConfigurator.OSPF
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface used only by OSPF protocol to force OSPF protocols to be inserted only on modules that are
    /// of type IOspfEnabledElement.
    /// </summary>
    public interface IOspfEnabledElement : BELROBEX.NetworkConfigurator.Interface.ILoadableElementNC
    {
        /// <summary>
        /// Generates scenario for loading of own module type instance with the actual protocol type settings.
        /// </summary>
        /// <param name="osfpHelper">The OSPF helper containing the information for the OSPF protocol scenario (DACos\ProtocolHelper).</param>
        /// <returns>The ready load scenario of own type.</returns>
        Scenario GenerateLoadScenario(OSPFModifyHelper osfpHelper);

        /// <summary>
        /// Generates scenario for unloading of own module type instance.
        /// </summary>
        /// <param name="ospfFHelper">The OSPF helper containing the information for the OSPF protocol scenario (DACos\ProtocolHelper).</param>
        /// <returns>The ready unload scenario of own type.</returns>
        Scenario GenerateUnloadScenario(OSPFModifyHelper ospfFHelper);

        /// <summary>
        /// Generates scenario for modification of own module type instance.
        /// </summary>
        /// <param name="ospfFHelper">The OSPF helper containing the information for the OSPF protocol scenario (DACos\ProtocolHelper).</param>
        /// <returns>The ready modification scenario of own type.</returns>
        Scenario GenerateModifyScenario(OSPFModifyHelper ospfFHelper);

        /// <summary>
        /// Generates scenario for pre-modification of own module type instance.
        /// </summary>
        /// <param name="ospfFHelper">The OSPF helper containing the information for the OSPF protocol scenario (DACos\ProtocolHelper).</param>
        /// <returns>The ready pre-modification scenario of own type.</returns>
        Scenario GeneratePreModifyScenario(OSPFModifyHelper ospfFHelper);

        /// <summary>The get OSPF monitoring data.</summary>
        /// <param name="fsMIStdOspfNbrStateValues">The fs mi std ospf nbr state values.</param>
        /// <param name="fsMIOspfRouteTypeValues">The fs mi ospf route type values.</param>
        /// <returns>The OSPF monitoring data.</returns>
        Dictionary<string, List<KeyValuePair<int, string>>> GetOspfMonitoringData(out Dictionary<int, string> fsMIStdOspfNbrStateValues, out Dictionary<int, string> fsMIOspfRouteTypeValues);

        /// <summary>
        /// Gets the number of OSPF areas the module can handle.
        /// </summary>
        int MaxNumberOSPFAreasPerL3Card { get;}

        /// <summary>
        /// Gets the number of OSPF interfaces a VRF can have mounted.
        /// </summary>
        int MaxNumberOSPFInterfacesPerVRF { get; }
    }
}
