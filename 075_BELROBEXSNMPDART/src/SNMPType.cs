using System.Linq;

namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// Values 0 to 7 are numbered explicitly in the comments, and the later members follow
  /// implicitly, so inserting a member shifts every later value.
  /// </summary>
  public enum SNMPType
  {
    Integer = 0, 
    Gauge,           // 1    
    OctetString,     // 2
    IpAddress,       // 3
    TimeTicks,       // 4
    
    //primitive DD Mib types
    DDMibString,     // 5
    DDMibInt,        // 6
    DDMibGauge,      // 7
    
    //Extended types
    BitString,
    MacAddress,
    Counter32,
    None,
    Uinteger,
    TruthValue,
    Counter64,
		ObjectIdentifier,

		//Conversion done at a higher level from OctetString
		HexString,
    BitStringToInteger,
    OctetStringIpAddress,
    OctetStringDateTime,
    HexOctetStringInteger,
		AutoDetect,
    UintEnum,
    OctetStringToVersion,
		Bits
  }
}
