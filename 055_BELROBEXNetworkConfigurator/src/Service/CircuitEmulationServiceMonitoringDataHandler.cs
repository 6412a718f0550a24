/*
 * Stores per-bundle monitoring data for a circuit emulation service and lets a handler add bundles
 * and collect their reset-buffer identifiers. AddBundle builds a BundleData from its arguments and
 * appends it to Data.Bundles, the same list the handler's Bundles property returns. Each
 * BundleData keeps an array of property identifiers, and its named accessors read fixed positions
 * in that array, so callers must pass the identifiers in that order. GetResetBundleProperties then
 * maps each bundle's card address to the identifier at position 12.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Service
{
  [DataContract(Namespace = "BELROBEX")]
  public class CircuitEmulationServiceMonitoringData : ServiceMonitoringData
  {
    public CircuitEmulationServiceMonitoringData()
    {
      Bundles = new List<BundleData>();
    }

    /// <summary>
    /// this() runs first, so Bundles starts as an empty list; Import then copies only the
    /// pseudo-wire and translation lists from the given data, and no bundles are taken over.
    /// </summary>
    public CircuitEmulationServiceMonitoringData(ServiceMonitoringData data): this()
    {
      Import(data);
    }

    [DataMember]
    public List<BundleData> Bundles { get; set; }
  }

  [DataContract(Namespace = "BELROBEX")]
  public class BundleData
  {
    /// <summary>
    /// Bundle id, delay and bandwidth are stored as their ToString text (1500 becomes "1500"),
    /// while MaxNetworkPathDelayDiff stays an int; the properties array is stored as passed.
    /// </summary>
    public BundleData(Address cardAddress, int bundleId, int packetizationDepacketizationDelay, int networkBandwidth, bool hitlessSwitching, int maxNetworkPathDelayDiff, FullPropertyIdentifier[] properties)
    {
      CardAddress = cardAddress;
      BundleId = bundleId.ToString();
      PacketizationDepacketizationDelay = packetizationDepacketizationDelay.ToString();
      NetworkBandwidth = networkBandwidth.ToString();
      HitlessSwitching = hitlessSwitching;
      MaxNetworkPathDelayDiff = maxNetworkPathDelayDiff;
      Properties = properties;
    }

    [DataMember]
    public string BundleId { get; set; }
    [DataMember]
    public Address CardAddress { get; set; }
    [DataMember]
    public bool HitlessSwitching { get; set; }
    [DataMember]
    public int MaxNetworkPathDelayDiff { get; set; }
    [DataMember]
    public string NetworkBandwidth { get; set; }
    [DataMember]
    public string PacketizationDepacketizationDelay { get; set; }
    [DataMember]
    public FullPropertyIdentifier[] Properties { get; set; }

    /// <summary>
    /// These accessors index Properties directly, so an array shorter than 16 entries makes the
    /// higher accessors throw IndexOutOfRangeException.
    /// </summary>
    public FullPropertyIdentifier HitlessStatus
    {
      get { return this.Properties[0]; }
    }

    public FullPropertyIdentifier NrOfTdmFramesPerPacket
    {
      get { return this.Properties[1]; }
    }

    public FullPropertyIdentifier NetworkPdvt
    {
      get { return this.Properties[2]; }
    }

    public FullPropertyIdentifier HitlessPathDelayDiffCurrent
    {
      get { return this.Properties[4]; }
    }

    public FullPropertyIdentifier NrOfBuffersForHitlessSwitching
    {
      get { return this.Properties[5]; }
    }

    public FullPropertyIdentifier HitlessSwitchingTimeoutConfig
    {
      get { return this.Properties[6]; }
    }

    public FullPropertyIdentifier HitlessNrOfAllocatedBuffers
    {
      get { return this.Properties[7]; }
    }

    public FullPropertyIdentifier RxFrameWithLInd
    {
      get { return this.Properties[8]; }
    }

    public FullPropertyIdentifier RxFrameWithRInd
    {
      get { return this.Properties[9]; }
    }

    public FullPropertyIdentifier RxFrameWithMInd
    {
      get { return this.Properties[10]; }
    }

    public FullPropertyIdentifier RxPacketsReceivedProperties
    {
      get { return this.Properties[11]; }
    }

    public FullPropertyIdentifier ResetBuffers
    {
      get { return this.Properties[12]; }
    }

    public FullPropertyIdentifier RxJbLevelBuffers
    {
      get { return this.Properties[13]; }
    }

    public FullPropertyIdentifier RxFpgaLevelBuffers
    {
      get { return this.Properties[14]; }
    }

    public FullPropertyIdentifier RxDelayBuffers
    {
      get { return this.Properties[15]; }
    }

    /// <summary>
    /// Converts the stored int on each read, so 35 gives "35".
    /// </summary>
    public string HitlessPathDelayDiffMax
    {
      get { return this.MaxNetworkPathDelayDiff.ToString(); }
    }
  }

  public class CircuitEmulationServiceMonitoringDataHandler : ServiceMonitoringDataHandler<CircuitEmulationServiceMonitoringData>
  {
    public CircuitEmulationServiceMonitoringDataHandler(CircuitEmulationServiceMonitoringData data) : base(data)
    {

    }

    /// <summary>
    /// Returns the live list inside Data, so adding to it changes the monitoring data itself.
    /// </summary>
    public List<BundleData> Bundles
    {
      get
      {
        return Data.Bundles;
      }
    }

    /// <summary>
    /// With params the identifiers can be listed inline; their order must match the accessor
    /// positions of BundleData.
    /// </summary>
    public void AddBundle(Address cardAddress, int bundleId, int packetizationDepacketizationDelay, int networkBandwidth, bool hitlessSwitching, int maxNetworkPathDelayDiff, params FullPropertyIdentifier[] properties)
    {
      var bundle = new BundleData(cardAddress, bundleId, packetizationDepacketizationDelay, networkBandwidth, hitlessSwitching, maxNetworkPathDelayDiff, properties);
      Bundles.Add(bundle);
    }

    public Dictionary<Address, FullPropertyIdentifier> GetResetBundleProperties()
    {
      // ToDictionary throws ArgumentException when two bundles share a card address and
      // ArgumentNullException when a card address is null.
      return this.Bundles.ToDictionary(a => a.CardAddress, a => a.ResetBuffers);
    }
  }
}
