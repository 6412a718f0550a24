using System;
using Dart.Snmp;
using Dart.Snmp.SimpleType;
using SNMPType = BELROBEX.Common.SNMPType;

namespace BELROBEX.SNMP.DART
{
    public partial class SNMPManager_Dart
    {
        /// <summary>
        /// The inverse of ConvertToSnmpValue: reads the value as the SNMP type says (octet strings through
        /// the Conversion helpers) and casts it to T; enums take the integer value. A value of another
        /// SNMP type, or one that does not fit T, gives default(T) with invalidCastException; an SNMP type
        /// without a reading gives unknownSNMPType.
        /// </summary>
        public T ConvertSnmpValue<T>(SNMPType snmpType, SimpleTaggedType value, ref Int32 errorCode)
        {
            try
            {
                Object converted;
                switch (snmpType)
                {
                    case SNMPType.Integer:
                    case SNMPType.DDMibInt:
                        converted = ((Integer)value).Value;
                        break;
                    case SNMPType.Gauge:
                    case SNMPType.Uinteger:
                    case SNMPType.UintEnum:
                    case SNMPType.DDMibGauge:
                        converted = ((Gauge)value).Value;
                        break;
                    case SNMPType.Counter32:
                        converted = ((Counter32)value).Value;
                        break;
                    case SNMPType.Counter64:
                        converted = ((Counter64)value).Value;
                        break;
                    case SNMPType.TimeTicks:
                        converted = ((TimeTicks)value).Value;
                        break;
                    case SNMPType.OctetString:
                    case SNMPType.DDMibString:
                    case SNMPType.IpAddress:
                    case SNMPType.ObjectIdentifier:
                        converted = value.ToString();
                        break;
                    case SNMPType.TruthValue:
                        converted = Conversion.TruthValueToBool((Integer)value);
                        break;
                    case SNMPType.BitString:
                    case SNMPType.Bits:
                        converted = Conversion.DartStringToBinaryString((OctetString)value);
                        break;
                    case SNMPType.MacAddress:
                        converted = Conversion.DartMacAddressToMacAddress((OctetString)value);
                        break;
                    case SNMPType.BitStringToInteger:
                        converted = Conversion.DartStringToBinaryInteger((OctetString)value);
                        break;
                    case SNMPType.HexString:
                        converted = Conversion.ByteArrayToHexString(((OctetString)value).Value);
                        break;
                    case SNMPType.OctetStringIpAddress:
                        converted = Conversion.DartOctetsToIpAddress((OctetString)value);
                        break;
                    case SNMPType.OctetStringDateTime:
                        converted = Conversion.DartOctetsToDateTime((OctetString)value);
                        break;
                    case SNMPType.HexOctetStringInteger:
                        converted = Conversion.HexStringToInteger((OctetString)value);
                        break;
                    case SNMPType.OctetStringToVersion:
                        converted = Conversion.DartOctedStringToVersion((OctetString)value);
                        break;
                    case SNMPType.AutoDetect:
                        converted = value is Integer ? ((Integer)value).Value : value is Gauge ? ((Gauge)value).Value : (Object)value.ToString();
                        break;
                    default:
                        errorCode = (Int32)SNMPErrorCode.unknownSNMPType;
                        return default(T);
                }

                Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return type.IsEnum ? (T)Enum.ToObject(type, converted) : Conversion.Cast<T>(converted);
            }
            catch (Exception err)
            {
                if (loggingEnabled)
                {
                    Logging.Write(KnownTracer.SNMP, TracingLevel.Error,
                        "Cannot convert {0} ({1}) as {2} to {3} : {4}", value, value?.GetType().Name, snmpType, typeof(T).Name, err.Message);
                }
                errorCode = (Int32)SNMPErrorCode.invalidCastException;
                return default(T);
            }
        }
    }
}
