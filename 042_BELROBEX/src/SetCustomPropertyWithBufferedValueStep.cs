/*
 * Abstract base for steps that write a property using buffered values picked by a set of keys;
 * subclasses supply Run. It holds the data, the write mode and the keys, and its equality treats
 * the keys as a set.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(4000, typeof(SetInterfaceMaskStep))]
    [KnownType(typeof(SetInterfaceMaskStep))]
    public abstract class SetCustomPropertyWithBufferedValueStep : ScenarioStep
    {
        [DataMember]
        [ProtoBuf.ProtoMember(1)] // serial number
        protected PropertyData Data { get; set; }
        [DataMember]
        [ProtoBuf.ProtoMember(2)] // serial number
        protected SetTo SetTo { get; set; }
        [DataMember]
        [ProtoBuf.ProtoMember(3)] // serial number
        protected string[] KeysToUse { get; set; }

        public SetCustomPropertyWithBufferedValueStep(Address address, IEnumerable<String> keysToUse, PropertyData data, SetTo setTo) : base(address)
        {
            this.Data = data;
            this.SetTo = setTo;
            // Copies the keys into a new array, so later changes to the passed sequence do not
            // affect the step.
            this.KeysToUse = keysToUse.ToArray();
        }

        public SetCustomPropertyWithBufferedValueStep()
        {
        }

        public override bool Equals(object obj)
        {
            var pstep = obj as SetCustomPropertyWithBufferedValueStep;
            if (pstep == null) { return false; }

            return base.Equals(pstep)
                && this.Data.Equals(pstep.Data) && this.SetTo.Equals(pstep.SetTo)
                && !this.KeysToUse.Except(pstep.KeysToUse).Any() && !pstep.KeysToUse.Except(this.KeysToUse).Any();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                + this.Data.GetHashCode()
                + this.SetTo.GetHashCode()
                + this.KeysToUse.Distinct().Aggregate(0, (h, k) => h ^ (k == null ? 0 : k.GetHashCode()));
        }

        public override string ToString()
        {
            return string.Format("Set Property with custom buffered value step: property '{0}' on element '{1}'", this.Data, this.Address.ToString());
        }

        public abstract override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result);
    }
} 
