/*
 * Declares the TDM service settings a wizard reads and writes; ITdmServiceData extends it, and
 * ITdmWizardDataHandler combines it with the generic service wizard data handler.
 */
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// Provides all Tdm service settings/data
  /// </summary>
  public interface ITdmServiceHelperData
  {
    TdmDefines.TdmType TdmType { get; set; }
    TdmDefines.TdmProtocol TdmProtocol { get; set; }
    bool HitlessSwitching { get; set; }

    int NumberOfFramesPerPacket { get; set; }

    int NetworkJitter { get; set; }

    #region immutable data

    /// <summary>
    /// The get-only members here can be read but not assigned through this interface.
    /// </summary>
    int NumSelectedTimeslots { get; }

    int HitlessSwitchingTimeout { get; }

    int HitlessSwitchingPathDelayDifference { get; set; }

    #endregion

    #region Serial async stuff
    int NumberOfBuffersForHitlessSwitching { get; }

    bool DifferentialClocking { get; set; }
    #endregion
  }
}
