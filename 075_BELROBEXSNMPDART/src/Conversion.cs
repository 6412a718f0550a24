using System;
using System.Text;
using Dart.Snmp.SimpleType;

namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// This is a static conversion class for String (used as a byte array), values.
  /// Simple conversion from an SNMP ByteArray to usable values.
  /// </summary>
  public static class Conversion
  {
    #region Public Conversion methods

    // Usage
    //  bytes = Conversion.HexStringToByteArray("0065003000");
		public static byte[] HexStringToByteArray(string hexString)
    {
      // Two hex digits per byte, so an odd trailing character is dropped by the integer division
      // and never read by the loop. "0065003000" gives five bytes: 00 65 00 30 00.
      int nChars = hexString.Length;
      byte[] bytes = new byte[nChars / 2];
      
      for (int i = 0; i < nChars; i += 2)
      {
        bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
      }
      return bytes;
    }

    // Usage
    //  bytes = Conversion.BinaryStringToByteArray("1111101000011111");
		public static byte[] BinaryStringToByteArray(string value)
    {
      // Eight bits per byte; the result holds Length / 8 bytes. "1111101000011111" gives 0xFA,
      // 0x1F.
      byte[] bytes = new byte[value.Length / 8];
      
      for (int i = 0; i < value.Length; i += 8)
      {
        string strbyte = value.Substring(i, 8);
        bytes[i / 8] = Convert.ToByte(strbyte, 2);
      }
      return bytes;
    }

    /// <summary>
    /// Converts an integer into byte[] data
    /// </summary>
    /// <param name="intValue">Value that needs to be converted.</param>
    /// <returns>Byte array.</returns>
    public static byte[] IntToByteArray(int intValue)
    {
      // BitConverter follows the machine's byte order, which on the usual little-endian platforms
      // puts the low byte first, unlike the big-endian order that DartStringToBinaryInteger reads.
      return BitConverter.GetBytes(intValue);
    }

    /// <summary>
    /// Converts a string into byte[] data, i.e. IpAddress
    /// </summary>
    /// <param name="value">Value that needs to be converted.</param>
    /// <returns>Byte array.</returns>
    public static byte[] IpAddressToByteArray(string value)
    {
      // Fewer than four dot-separated parts leave the result as four zero bytes instead of
      // throwing. Parts beyond the fourth are ignored.
      byte[] address = new byte[4];
      string[] ipArray = value.Split('.');      
      
      // Convert to IP address to auto Encoding (number format)
      // ex: "203.0.113.204"
      if (ipArray.Length >= 4)          
      {
        for (int i = 0; i < 4; i++)
        {
            address[i] = Convert.ToByte(ipArray[i], 10);                        
        }
      }

      return address;        
    }

    /// <summary>
    /// Converts a string into byte[] data
    /// </summary>
    /// <param name="value">Value that needs to be converted.</param>
    /// <returns>Byte array.</returns>
    public static byte[] SocketAddressToByteArray(string value)
    {
      byte[] address = new byte[6];
      string[] socketStr = value.Split(':');
      
      // Convert to IP address to auto Encoding (number format)
      // ex: "203.0.113.204:234"
      if (socketStr.Length == 2)          
      {
        IpAddressToByteArray(socketStr[0]).CopyTo(address, 0);
        // The port is written big-endian into the last two octets by taking the two low bytes of
        // the little-endian UInt32 in reverse order. For 25000 (0x61A8), address[4] is 0x61 and
        // address[5] is 0xA8.
        byte[] socketOctets = BitConverter.GetBytes(Convert.ToUInt32(socketStr[1]));

        //Need to swap bytes in socket value
        //ex: socketStr[1] 25000 = 01 0100 0101 1000 1000
        //    socketOctets[0] = 1000 0100
        //    socketOctets[1] = 0101 
        address[4] = socketOctets[1];
        address[5] = socketOctets[0];
      }
      // If does not have supported format for socket just IP address return 
      // Ex: "203.0.113.204"
      else
      {
        // Anything other than exactly one colon falls back to the four-byte form, so the caller
        // can get either 4 or 6 bytes back.
        return IpAddressToByteArray(socketStr[0]);
      }
      
      return address;        
    }

    /// <summary>
    /// Convert the value to transferable array of bytes. 
    /// </summary>
    /// <param name="value">Ex. "2009,07,21,10,10,30"</param>
    public static byte[] DateTimeToByteArray(string value)
    {
      // Layout: year high byte, year low byte, month, day, hour, minute, second. Fewer than six
      // comma-separated fields leave seven zero bytes.
      byte[] dateTimeByte = new byte[7];
      string[] dateTimeFormat = value.Split(',');
      
      if (dateTimeFormat.Length >= 6)
      {
        //needs two bytes for year
        int year = Convert.ToInt32(dateTimeFormat[0]);
        // 2009 gives 7 and 217 (0x07D9).
        dateTimeByte[0] = Convert.ToByte(year/256); //high byte
        dateTimeByte[1] = Convert.ToByte(year%256); //low byte

        dateTimeByte[2] = Convert.ToByte(dateTimeFormat[1], 10);
        dateTimeByte[3] = Convert.ToByte(dateTimeFormat[2], 10);
        dateTimeByte[4] = Convert.ToByte(dateTimeFormat[3], 10);
        dateTimeByte[5] = Convert.ToByte(dateTimeFormat[4], 10);
        dateTimeByte[6] = Convert.ToByte(dateTimeFormat[5], 10);
      }

      return dateTimeByte;        
    }

	
		public static T Cast<T>(Object value)
		{
			// Convert.ChangeType needs the value to implement IConvertible for any change of type,
			// and throws when the conversion is not possible.
			return (T)Convert.ChangeType(value, typeof(T));
		}


		public static string DartMacAddressToMacAddress(OctetString dartString)
		{
			// Each byte becomes two uppercase hex digits followed by ":", and the final Remove
			// strips the trailing separator, so six bytes give "00:1A:2B:3C:4D:5E".
			string strDecodedText = string.Empty;

			foreach (byte tempByte in dartString.Value)
			{
				strDecodedText += Convert.ToString(tempByte, 16).PadLeft(2, '0').ToUpper() + ":";
			}

			//Remove the last ":"
			return strDecodedText.Remove(strDecodedText.Length - 1, 1);
		}


    /// <summary>
    /// Formats each byte as two hex digits, separated by "."
    /// </summary>
    /// <param name="dartString"></param>
    /// <returns></returns>
		public static string DartOctedStringToVersion(OctetString dartString)
		{
			try
			{
				string strDecodedText = string.Empty;

				foreach (byte tempByte in dartString.Value)
				{
					strDecodedText += Convert.ToString(tempByte, 16).PadLeft(2, '0').ToUpper() + ".";
				}

				//Remove the last "."
				if (!string.IsNullOrEmpty(strDecodedText))
				{
					return strDecodedText.Remove(strDecodedText.Length - 1, 1);
				}
				return string.Empty;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}


    /// <summary>
    /// Eight bits per octet, most significant bit first, with no separators.
    /// </summary>
    public static string DartStringToBinaryString(OctetString dartString)
    {
      string strTmpBits = string.Empty;

      foreach (byte tempByte in dartString.Value)
      {
        strTmpBits += Convert.ToString(tempByte, 2).PadLeft(8, '0');
      }

      return strTmpBits;
    }


    /// <summary>
    /// Four octets are read as an IP address, six as an IP address plus a big-endian port, matching
    /// SocketAddressToByteArray. Any other length uses the OctetString's own ToString.
    /// </summary>
    public static string DartOctetsToIpAddress(OctetString dartString)
    {   
			if (dartString.Value.Length == 4)
			{
				// Ip Address
				return string.Format("{0}.{1}.{2}.{3}",
															dartString.Value[0],
															dartString.Value[1],
															dartString.Value[2],
															dartString.Value[3]);
			}
			if (dartString.Value.Length == 6)
			{
				// Ip Address + Socket
				return string.Format("{0}.{1}.{2}.{3}:{4}",
															dartString.Value[0],
															dartString.Value[1],
															dartString.Value[2],
															dartString.Value[3],
															(dartString.Value[4]*256) + dartString.Value[5]);
			}
    
		  //Default case, just return OctetString value convert to string
		  return dartString.ToString();
    }


    /// <summary>
    /// Extract the DateTime from a transferable array of bytes. 
    /// </summary>
    /// <param name="dartString">Result ex. "2009,07,21,10,10,30"</param>
    public static string DartOctetsToDateTime(OctetString dartString)
    {
      // The inverse of DateTimeToByteArray, and it expects at least seven octets. Bytes 7 and 217
      // give year "2009".
      return string.Format("{0},{1},{2},{3},{4},{5}", //year,month,day,hour,minute,second
                            (Convert.ToString(dartString.Value[0] * 256 + dartString.Value[1])).PadLeft(4, '0'),
                            Convert.ToString(dartString.Value[2]).PadLeft(2, '0'),
                            Convert.ToString(dartString.Value[3]).PadLeft(2, '0'),
                            Convert.ToString(dartString.Value[4]).PadLeft(2, '0'),
                            Convert.ToString(dartString.Value[5]).PadLeft(2, '0'),
                            Convert.ToString(dartString.Value[6]).PadLeft(2, '0'));
    }


    /// <summary>
    /// Octets are read big-endian; 0x01 0x02 gives 258. More than four octets overflow int without
    /// an error, since the code is not in a checked context.
    /// </summary>
    public static int DartStringToBinaryInteger(OctetString dartString)
    {
      int intVal = 0;

      foreach (byte tempByte in dartString.Value)
      {
        intVal *= 256;
        intVal += Convert.ToInt32(tempByte);
      }

      return intVal;
    } 


    public static string HexStringToInteger(OctetString dartString)
    {
      string gainValue = "";
      if (dartString.Value.Length != 0)
      {
        // This reverses the OctetString's own byte array in place before it is read little-endian.
        Array.Reverse(dartString.Value);
        // BitConverter.ToInt32 needs at least four bytes.
        gainValue = BitConverter.ToInt32(dartString.Value, 0).ToString();
        int len = gainValue.Length;
        //pad with leading zeros
        if (len < 7)
        {
          for (int i = 0; i < (7-len); i++)
          {
            gainValue = gainValue.Insert(0, "0");
          }
        }
        // The value is read as a fixed-point number with six decimals, of which only three are
        // kept after the first three are cut off. 1234567 gives "1.234", and 42 is padded to
        // "0000042", giving "0.000".
        gainValue = gainValue.Insert(gainValue.Length - 6, ".");
        gainValue = gainValue.Substring(0, gainValue.Length - 3);
      }
      return gainValue;
    }

    #endregion

    #region Additional Methods


    public static string ByteArrayToHexString(byte[] byteArray)
    {
      string strTmpBits = "";

      foreach (Byte tempByte in byteArray)
      {
        strTmpBits += tempByte.ToString("X2");
      }

      return strTmpBits;
    }

    #endregion


    #region SNMP Conversion

    /// <summary>
    /// Check if an integer value for Asam true/false snmp type is 1/2 
    /// value ( 1 == true | 2 == false)
    /// </summary>
    /// <param name="value">True/false Snmp type Integer value. 
    /// </param>
    public static bool TruthValueToBool(Integer value)
    {
      // Any value other than 2 <=> true     
      if (value.Value != 2)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Convert an bool type value to snmp Value ( 1 == true | 2 == false)
    /// </summary>
    /// <param name="value">Bool formated value</param>
    public static Integer BoolToTruthValue(bool value)
    {
      if (value == false)
      {
        return new Integer(2);
      }

      return new Integer(1);
    }

    #endregion
  }
}
