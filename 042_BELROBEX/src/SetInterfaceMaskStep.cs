/*
 * A scenario step that builds a 256-bit interface mask as a 64-digit hex string from the values
 * buffered for this step's address. It then writes the mask as a table property when the data
 * names a table, and as a plain property otherwise.
 */
using BELROBEX.Common;
using ProtoBuf;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoContract]
    public class SetInterfaceMaskStep : SetCustomPropertyWithBufferedValueStep
    {
        public SetInterfaceMaskStep()
        {
            
        }

        public SetInterfaceMaskStep(Address address, IEnumerable<string> keysToUse, PropertyData data, SetTo setTo) 
            : base(address, keysToUse, data, setTo)
        {
            
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            string hex = new string('0', 64);

            foreach (var key in KeysToUse)
            {
                if (Scenario.ValueBuffer[Address].ContainsKey(key))
                {
                    // Value v, counted from 1, sets one bit: hex digit (v-1)/4, bit 3-(v-1)%4 from
                    // the right. For v=6 that is digit 1 and shift 2, so '0' becomes '4'. Values
                    // must lie in 1..256 to fall inside the 64 digits, and keys missing from the
                    // buffer are skipped.
                    int value = (int)Scenario.ValueBuffer[Address][key];
                    int index = int.Parse(hex[(value - 1) / 4].ToString(), NumberStyles.HexNumber);
                    int shift = 3 - (value - 1) % 4;
                    index |= 1 << shift;
                    hex = hex.ReplaceAt((value - 1) / 4, index.ToString("X"));
                }
            }

            Data.SetValue(hex);
            // A non-blank table name sends the write through the table call. The return keeps the
            // plain-property write from also running.
            if (!string.IsNullOrWhiteSpace(Data.TableName))
            {
                elementManager.SetTablePropertyValue(Address, Data.TableName, Data, SetTo, cookie, out result);
                return;
            }
            elementManager.SetPropertyValue(Address, Data, SetTo, cookie, out result);
        }
    }
}
