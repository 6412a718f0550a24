/*
 * Converts objects to and from XML text with a NetDataContractSerializer supplied by the caller,
 * going through an in-memory stream in both directions. A null object becomes an empty string, and
 * null or empty text becomes a null object, so the two methods pass emptiness through each other.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace BELROBEX.Common
{
    public static class Serialization
    {
        public static string GetXMLSerializedValue(this Object theObject, NetDataContractSerializer serializerToUse)
        {
            string resultString = "";
            if (theObject == null)
            {
                return "";
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlDictionaryWriter textWriter = XmlDictionaryWriter.CreateTextWriter(memoryStream))
                {
                    serializerToUse.WriteObject(textWriter, theObject);
                    // The writer buffers its output, so it is flushed before the stream is rewound
                    // and the full XML is read back.
                    textWriter.Flush();
                    memoryStream.Position = 0;
                    using (var sr = new StreamReader(memoryStream))
                    {
                        resultString = sr.ReadToEnd();
                    }
                }
            }

            return resultString;
        }

        public static object GetObjectFromXml(this string theXml, NetDataContractSerializer serializerToUse)
        {
            object resultObject;
            if (string.IsNullOrEmpty(theXml))
            {
                return null;
            }

            using (MemoryStream memoryStream = GetMemoryStreamFromString(theXml))
            {
                // GetMemoryStreamFromString leaves the position at the end of what it wrote, so it
                // is moved back to the start before reading.
                memoryStream.Position = 0;
                using (XmlDictionaryReader objectReader = XmlDictionaryReader.CreateTextReader(memoryStream, new XmlDictionaryReaderQuotas()))
                {
                    resultObject = serializerToUse.ReadObject(objectReader, false);
                    memoryStream.Position = 0;
                }
            }

            return resultObject;
        }

        public static MemoryStream GetMemoryStreamFromString(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            // The text is written with the StreamWriter's default UTF-8 encoding, and the returned
            // stream is left positioned at its end.
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            return stream;
        }
    }
}
