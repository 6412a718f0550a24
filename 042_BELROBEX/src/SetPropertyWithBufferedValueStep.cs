/*
 * Writes a property on an element after replacing buffered keys in its row index with the values
 * buffered for the same address. When the data holds a string, the keys in its value are replaced
 * too.
 */
using BELROBEX.Common;
using ProtoBuf;
using System.Runtime.Serialization;
using System;
using System.Text.RegularExpressions;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class SetPropertyWithBufferedValueStep : ScenarioStep
    {
        [DataMember]
        [ProtoBuf.ProtoMember(1)] // serial number
        private PropertyData data;
        [DataMember]
        [ProtoBuf.ProtoMember(2)] // serial number
        private SetTo setTo;

        public SetPropertyWithBufferedValueStep(Address address, PropertyData data, SetTo setTo) : base(address)
        {
            this.data = data;
            this.setTo = setTo;
        }

        public SetPropertyWithBufferedValueStep()
        {
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as SetPropertyWithBufferedValueStep;
            if (pstep == null) { return false; }

            return base.Equals(pstep)
                && data.Equals(pstep.data) && setTo.Equals(pstep.setTo);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                + data.GetHashCode()
                + setTo.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Set Property with buffered value step: property '{0}' on element '{1}'", this.data, this.Address.ToString());
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            PropertyData data = this.data.Clone();
            // The as-cast yields null for data that is not a string property, and that value is
            // then left as it is.
            GenericPropertyData<string> spd = data as GenericPropertyData<string>;

            // Each key is used as a regular expression pattern, so any metacharacters in it take
            // effect. For example, with buffer entry IDX → 5, row index 'IDX' becomes '5'.
            // Replacements run in the buffer's enumeration order, so a later key can match text
            // that an earlier value inserted.
            foreach (var kvp in Scenario.ValueBuffer[this.Address])
            {
                // Rewrites a copy, so the stored data keeps its keys for a rerun.
                data.RowIndex = Regex.Replace(data.RowIndex, kvp.Key, kvp.Value.ToString());
                if (spd != null)
                {
                    spd.Value = Regex.Replace(spd.Value, kvp.Key, kvp.Value.ToString());
                }
            }

            elementManager.SetPropertyValue(this.Address, data, this.setTo, cookie, out result);
        }
    }
} 
