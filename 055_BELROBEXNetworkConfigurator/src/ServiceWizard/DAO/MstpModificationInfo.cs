/*
 * Records which MSTP region is chosen for one element. A null or empty region means the element's
 * selection is skipped, and equality and hashing follow the address and region values.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    [DebuggerDisplay("Element = {ElementAddress} - Selected Region = {SelectedRegion} - Skip = {SkipSelection}")]
    public class MstpModificationInfo
    {
        public MstpModificationInfo(Address elementAddress, string region = null)
        {
            ElementAddress = elementAddress;
            SelectedRegion = region;
        }

        [DataMember]
        public Address ElementAddress { get; set; }

        [DataMember]
        public string SelectedRegion { get; set; }

        /// <summary>
        /// True for both null and the empty string, so either value marks the element as skipped.
        /// </summary>
        public bool SkipSelection => string.IsNullOrEmpty(SelectedRegion);

        public override bool Equals(object obj)
        {
            var o = obj as MstpModificationInfo;
            // Null and "" count as different regions here, even though both report SkipSelection
            // as true.
            return o != null && Equals(ElementAddress, o.ElementAddress) && Equals(SelectedRegion, o.SelectedRegion);
        }

        public override int GetHashCode()
        {
            // The hash is taken from the text form, which includes the address, the region and the
            // derived skip flag.
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return $"Element = {ElementAddress} - Selected Region = {SelectedRegion} - Skip = {SkipSelection}";
        }
    }
}
