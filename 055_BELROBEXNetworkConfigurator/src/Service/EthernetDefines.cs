/*
 * Numeric codes for VLAN tag conversion and ingress handling, with int constants that expose those
 * codes and their valid ranges.
 */
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Service
{
  /// <summary>
  /// Defines
  /// </summary>
  [DataContract]
  public class EthernetDefines
  {

    [DataContract]
    public enum VlanTagConversionMode
    {
      [EnumMember]
      Keep = 0,
      [EnumMember]
      Untag = 1,
      [EnumMember]
      PriorityTag = 2,
      [EnumMember]
      DoubleTag = 3,
      [EnumMember]
      OtherTag = 4,
      [EnumMember]
      AddTag = 5
    }

    [DataContract]
    public enum IngressConvertMode
    {
      /// <summary>
      /// ControlledByOtherService is -1, which makes it the lowest ingress value; Drop (0) lies
      /// between it and Tag (1).
      /// </summary>
      [EnumMember]
      ControlledByOtherService = -1,
      [EnumMember]
      Tag = 1,
      [EnumMember]
      Drop = 0
    }

    /// <summary>The range of valid IngressConvertMode values.</summary>
    public const int INGRESS_CONVERSION_MODE_MIN = (int)IngressConvertMode.ControlledByOtherService;
    /// <summary>
    /// With the minimum at -1 and the maximum at 1, the range covers all three ingress modes.
    /// </summary>
    public const int INGRESS_CONVERSION_MODE_MAX = (int)IngressConvertMode.Tag;

    /// <summary>The egress tag conversion modes of a port (VlanServiceTagUntagConversionConfig.EgressTagConversionMode).</summary>
    public const int EGRESS_CONVERT_MODE_NONE = (int)VlanTagConversionMode.Keep;
    public const int EGRESS_CONVERT_MODE_UNTAGGED = (int)VlanTagConversionMode.Untag;
    public const int EGRESS_CONVERT_MODE_PRIORITYTAGGED = (int)VlanTagConversionMode.PriorityTag;
    /// <summary>
    /// The tagged egress mode maps to OtherTag (4), not DoubleTag (3); DoubleTag has no egress
    /// constant here.
    /// </summary>
    public const int EGRESS_CONVERT_MODE_TAGGED = (int)VlanTagConversionMode.OtherTag;
    public const int EGRESS_CONVERT_MODE_SETPRIORITYTAGGED = (int)VlanTagConversionMode.AddTag;

    /// <summary>The range of the egress conversion tag (a VLAN ID).</summary>
    public const int TAG_PRIORITY_MIN = 0;
    /// <summary>
    /// The range is inclusive, so both 0 and 4094 count as valid.
    /// </summary>
    public const int TAG_PRIORITY_MAX = 4094;
  }
}
