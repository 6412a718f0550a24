using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Service
{
  /// <summary>
  /// Defines
  /// </summary>
  [DataContract]
  public class EthernetDefines
  {

    /// <summary>
    /// Numeric values are part of the serialized contract; keep them stable.
    /// </summary>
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
      /// Values are not in declaration order; -1 marks a mode set by another service.
      /// </summary>
      [EnumMember]
      ControlledByOtherService = -1,
      [EnumMember]
      Tag = 1,
      [EnumMember]
      Drop = 0
    }
  }
}
