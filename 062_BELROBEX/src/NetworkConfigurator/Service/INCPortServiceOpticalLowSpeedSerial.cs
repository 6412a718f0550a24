using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Port-level operations for an optical low speed serial service; the load and unload methods
    /// only build scenarios.
    /// </summary>
    public interface INCPortServiceOpticalLowSpeedSerial : INCPort, INetworkElementElementNc
    {
        /// <summary>
        /// Creates a scenario that loads the parameters of an optical low speed serial using the given endpoint.
        /// </summary>
        Scenario LoadOpticalLowSpeedSerialService(OpticalLowSpeedSerialServiceTermination termination);

        /// <summary>
        /// Creates a scenario that removes the parameters of an optical low speed serial using the given endpoint.
        /// </summary>
        Scenario UnloadOpticalLowSpeedSerialService(OpticalLowSpeedSerialServiceTermination termination);

        /// <summary>
        /// Creates a scenario that handles the prepare steps of an LoopBack service before
        /// pseudowires are loaded or modified.
        /// </summary>
        Scenario PrepareLinkBeforeServiceLoad();

        /// <summary>
        /// Sets the port speed depending on the card type of the port.
        /// </summary>
        void SetPortSpeed(uint speed, ref MethodResult result);

        /// <summary>
        /// Disables the port on a network element.
        /// </summary>
        void DisableLink(out MethodResult result);

        /// <summary>
        /// Set Default Clock Source on OLS port
        /// </summary>
        void SetDefaultClockSource(IEnumerable<IService> servicesToIgnore, ref MethodResult result);

        /// <summary>
        /// Reports the outcome through result rather than by exception.
        /// </summary>
        void SetCesOpSettings(ref MethodResult result);
    }
}
