/*
 * Declares what an optical low-speed serial service wizard reads and writes, on top of the generic
 * wizard handler and service data contracts.
 */
using BELROBEX.Common;
using static BELROBEX.NetworkConfigurator.Service.OpticalLowSpeedSerialDefines;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{

    public interface IOpticalLowSpeedSerialWizardDataHandler : IServiceWizardDataHandler, IOpticalLowSpeedSerialServiceData
    {
        ServiceOpticalLowSpeedSerialWizardStep? SpecificWizardStep { get; set; }
        OLSLoopbackMode LoopBackMode { get; set; }
        OLSSynchronisation Synchronisation { get; set; }
        OLSFm0Mode Fm0Mode { get; set; }
        OLSClockingSync ClockingSync { get; set; }
        OLSClockingAsync ClockingAsync { get; set; }

        int Baudrate { get; set; }

        /// <summary>
        /// Short-haul is set and queried per port address, not once for the whole service.
        /// </summary>
        void SetShortHaulLink(Address portAddress, bool enabled);
        bool IsShortHaulLink(Address portAddress);
        Address SuggestedSecondACPort { get; set; }
    }
}
