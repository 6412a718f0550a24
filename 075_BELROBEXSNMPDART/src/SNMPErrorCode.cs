using System.Linq;

namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// These codes are explicit hex values, so existing numbers stay stable when new members are
  /// added. Comment text is the only description of when each code applies.
  /// </summary>
  public enum SNMPErrorCode
  {
    Success                  = 0x0000,      //no error
    unknownException         = 0x0001,      //unexpected error    
    snmpConnectionException  = 0x0002,      //snmp library returns exception type   
    dartErrorCode            = 0x0003,      //snmp library return an error code  
    DDMibValueNotFound       = 0x0004,      //error that occurs when trying to get a string from DD.mib with a nonexisting uniCode
    readingDDMibFailed       = 0x0005,      //error that occurs when trying to get a string from DD.mib
    rowNotFound              = 0x0006,      //error that occurs when there is no row found for a table or index not found in a row
    lockTimeout              = 0x0007,      //when lock is taken more then LockTimeout seconds
    unknownSNMPType          = 0x0008,      //SNMPType is not known
    queueIsEmpty             = 0x0009,      //it occurs when queue is empty and some attempt is made to get some element from queue
    /// <summary>
    /// This code covers a Get on a null or nonexistent serial number.
    /// </summary>
    noSuchInstance           = 0x000a,      //when an attempt to Get a null/non existing serial number
    invalidResponseReceived  = 0x000b,      //if response from DART doesn't have list of values
    snmpSecurityException    = 0x000c,      //Security level, community name
    authorizationException   = 0x000d,      // Authorization when trying to do a Set
		invalidCastException     = 0x000e,      // Cast not supported
  }
}
