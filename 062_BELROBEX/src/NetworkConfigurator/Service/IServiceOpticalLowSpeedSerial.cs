/*
 * Describes an optical low speed serial service: its baud rate, loopback, FM0, clocking and
 * synchronisation settings, whether a given port runs as a short haul link, and how to build the
 * termination that is handed to a port when loading.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IServiceOpticalLowSpeedSerial : IService
    {
        int Baudrate { get; }

        OpticalLowSpeedSerialDefines.OLSLoopbackMode LoopBackMode { get; }

        OpticalLowSpeedSerialDefines.OLSFm0Mode Fm0Mode { get; }

        OpticalLowSpeedSerialDefines.OLSClockingAsync ClockingAsync { get; }

        OpticalLowSpeedSerialDefines.OLSClockingSync ClockingSync { get; }

        OpticalLowSpeedSerialDefines.OLSSynchronisation Synchronisation { get; }

        bool IsShortHaulLink(INCPort currentPort);

        OpticalLowSpeedSerialServiceTermination GetServiceTermination(INCPortServiceOpticalLowSpeedSerial port);
    }
}
