/*
 * Integer codes for optical low-speed serial settings: synchronisation, clock source, FM0 coding
 * and loopback.
 */
namespace BELROBEX.NetworkConfigurator.Service
{
  /// <summary>
  /// Defines for Optical Low Speed Serial
  /// </summary>
  public class OpticalLowSpeedSerialDefines
  {
    #region Optical Low Speed

    public enum OLSSynchronisation
    {
      Synchronous = 0,
      Asynchronous = 1
    }

    /// <summary>
    /// The synchronous clock source adds receive clock optical (2) to the two sources shared with
    /// the asynchronous mode.
    /// </summary>
    public enum OLSClockingSync
    {
      //protocol / common
      Internal = 0,
      ReceiveClockE1 = 1,
      ReceiveClockOptical = 2
    }

    /// <summary>
    /// Asynchronous mode offers only the internal and E1 receive clock sources.
    /// </summary>
    public enum OLSClockingAsync
    {
      //async
      Internal = 0,
      ReceiveClockE1 = 1
    }

    public enum OLSFm0Mode
    {
      Disabled = 0,
      Enabled = 1
    }

    public enum OLSLoopbackMode
    {
      NoInternalLoopback = 0,
      InternalLoopback = 1
    }

    #endregion
  }
}
