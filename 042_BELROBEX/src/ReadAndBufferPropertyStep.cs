/*
 * Reads a measured property from an element and stores its value in the scenario-wide buffer under
 * this step's key, grouped by element address. SetPropertyWithBufferedValueStep later substitutes
 * buffered values into property data for the same address.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class ReadAndBufferPropertyStep : ScenarioStep
    {

        [DataMember]
        [ProtoBuf.ProtoMember(1)] // serial number
        private PropertyIdentifier identifier;
        [DataMember]
        [ProtoBuf.ProtoMember(2)] // serial number
        private string key;

        public ReadAndBufferPropertyStep(Address address, PropertyIdentifier identifier, string key) : base(address)
        {
            this.identifier = identifier;
            this.key = key;
        }

        public ReadAndBufferPropertyStep()
        {
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as ReadAndBufferPropertyStep;
            if (pstep == null) { return false; }

            return base.Equals(pstep)
                && identifier.Equals(pstep.identifier)
                && key.Equals(pstep.key);
        }
        /// <summary>
        /// The key is not hashed, so steps that differ only by key share a hash code but still
        /// compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                + identifier.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Read and buffer Property step: property '{0}' for key '{1}' on element '{2}'", this.identifier, this.key, this.Address.ToString());
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            PropertyData pd = elementManager.GetPropertyValue(this.Address, this.identifier, Selection.Measured, cookie, out result);

            // Creates the per-address dictionary on first use, so later steps for the same address
            // can index it directly.
            if (!Scenario.ValueBuffer.ContainsKey(this.Address))
            {
                Scenario.ValueBuffer.Add(this.Address, new ThreadsafeDictionary<string, object>());
            }

            // Uses assignment rather than Add, so a second read under the same key replaces the
            // earlier value.
            Scenario.ValueBuffer[this.Address][this.key] = pd.GetValue();
        }
    }
} 
