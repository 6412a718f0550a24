using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// Seperated interface mapped to TDM service. Contains the typed values and getter setter properties.
  /// </summary>
  public interface ITdmServiceData : ITdmServiceHelperData
  {
    /// <summary>
    /// Hitless switching buffers, delays and jitter buffer size all depend on these settings;
    /// changing one can make the earlier results invalid.
    /// </summary>
    bool AboveMinJitterBufferSize { get; set; }
    bool SinglePath { get; set; }
    bool InterruptAllowed { get; set; }
    int PllTrackingBuffer { get; set; }

    /// <summary>
    /// Delays and jitter buffer sizes depend on the card type, which is why these take a card type
    /// and are not properties.
    /// </summary>
    int PacketizationDepacketizationDelay(TdmDefines.CardType type);
    int ExpectedIntroducedRxDelay(TdmDefines.CardType type);
    int MaximumIntroducedTxDelay { get; }
    int ExpectedIntroducedTxDelay { get; }
    int JitterBufferInitialLevel(TdmDefines.CardType type );
    int JitterBufferSize(TdmDefines.CardType type);

    /// <summary>
    /// Derived, read-only values; change the inputs, such as frames per packet or timeslots, to
    /// change them.
    /// </summary>
    int AverageNetworkBandwidth { get; }
    int UsedBundleBandwidth { get; }
    TdmDefines.SerialSyncType SerialSyncType { get; set; }

    /// <summary>
    /// Returns all main card types of the service.
    /// </summary>
    TdmDefines.ServiceCardTypes ServiceCardTypes { get; }

    OpticalLowSpeedSerialDefines.OLSFm0Mode OpticalLowSpeedFm0Mode { get; set; }
  }
}
