/*
 * Holds the conversion settings for untagged, priority-tagged and double-tagged ingress traffic,
 * and the tag handling on egress. It turns them into an EthernetPortVlanTagUntagConfig tied to the
 * given address. Each ingress mode is an enum value with its own optional service Address. The
 * egress mode is stored as a plain integer and is only cast to DEF.VlanTagConversionMode during
 * conversion. Equals and GetHashCode let instances be compared by their settings.
 */
using System;
using DEF = BELROBEX.NetworkConfigurator.Service.EthernetDefines;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class VlanServiceTagUntagConversionConfig
    {
        public DEF.IngressConvertMode IngressUntagConversion { get; set; }
        public Address IngressUntagConversionServiceAddress { get; set; }
        public DEF.IngressConvertMode IngressPriorityTagConversion { get; set; }
        public Address IngressPriorityTagConversionServiceAddress { get; set; }
        public DEF.IngressConvertMode IngressDoubleTagConversion { get; set; }
        public Address IngressDoubleTagConversionServiceAddress { get; set; }

        public Int32 EgressTagConversionMode { get; set; }
        public Int32 EgressConversionTag { get; set; }

        /// <summary>
        /// Defaults set all three ingress kinds to Drop, the egress mode to 0 and the egress tag to
        /// -1; the three service addresses keep their default of null.
        /// </summary>
        public VlanServiceTagUntagConversionConfig()
        {
            this.IngressUntagConversion = DEF.IngressConvertMode.Drop;
            this.IngressPriorityTagConversion = DEF.IngressConvertMode.Drop;
            this.IngressDoubleTagConversion = DEF.IngressConvertMode.Drop;

            this.EgressTagConversionMode = 0;
            this.EgressConversionTag = -1;
        }

        /// <summary>
        /// All three service addresses start as null here, so any that is wanted has to be assigned
        /// through its property after construction.
        /// </summary>
        public VlanServiceTagUntagConversionConfig(DEF.IngressConvertMode ingressUntagged, DEF.IngressConvertMode ingressPriority, DEF.IngressConvertMode ingressDouble, Int32 egressTagMode, Int32 egressTag)
        {
            this.IngressUntagConversion= ingressUntagged;
            this.IngressUntagConversionServiceAddress=null;
            this.IngressPriorityTagConversion = ingressPriority;
            this.IngressPriorityTagConversionServiceAddress = null;
            this.IngressDoubleTagConversion = ingressDouble;
            this.IngressDoubleTagConversionServiceAddress = null;
            this.EgressTagConversionMode = egressTagMode;
            this.EgressConversionTag = egressTag;
        }

        /// <summary>
        /// Copies every setting unchanged alongside the given address. The integer egress mode is
        /// cast to the enum without a range check, so any Int32 passes through, including values
        /// with no named member.
        /// </summary>
        public EthernetPortVlanTagUntagConfig ToEthernetPortVlanTagUntagConfig(Address address)
        {
            return new EthernetPortVlanTagUntagConfig(
                   address,
                   this.IngressUntagConversion,
                   this.IngressUntagConversionServiceAddress,
                   this.IngressPriorityTagConversion,
                   this.IngressPriorityTagConversionServiceAddress,
                   this.IngressDoubleTagConversion,
                   this.IngressDoubleTagConversionServiceAddress,
                   (DEF.VlanTagConversionMode)this.EgressTagConversionMode,
                   this.EgressConversionTag);
        }

        /// <summary>
        /// Returns false for null or any object of another type. The object casts make the service
        /// addresses compare by reference, so two distinct Address instances with the same contents
        /// make the configs unequal, while two nulls count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            VlanServiceTagUntagConversionConfig cfg = obj as VlanServiceTagUntagConversionConfig;
            bool areEqual = false;
            if (cfg != null)
            {
                areEqual = this.IngressUntagConversion == cfg.IngressUntagConversion &&
                           (object)this.IngressUntagConversionServiceAddress == (object)cfg.IngressUntagConversionServiceAddress &&
                           this.IngressPriorityTagConversion == cfg.IngressPriorityTagConversion &&
                           (object)this.IngressPriorityTagConversionServiceAddress == (object)cfg.IngressPriorityTagConversionServiceAddress &&
                           this.IngressDoubleTagConversion == cfg.IngressDoubleTagConversion &&
                           (object)this.IngressDoubleTagConversionServiceAddress == (object)cfg.IngressDoubleTagConversionServiceAddress &&
                           this.EgressTagConversionMode == cfg.EgressTagConversionMode &&
                           this.EgressConversionTag == cfg.EgressConversionTag;
            }
            return areEqual;
        }
        /// <summary>
        /// Hashes every field Equals checks except IngressUntagConversion; because it uses only a
        /// subset of those fields, configs that are equal still get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return new { a = this.IngressUntagConversionServiceAddress, b = this.IngressPriorityTagConversion, c = this.IngressPriorityTagConversionServiceAddress, d = this.IngressDoubleTagConversion, e = this.IngressDoubleTagConversionServiceAddress,f = this.EgressTagConversionMode,g = this.EgressConversionTag }.GetHashCode();
        }
    }
}
