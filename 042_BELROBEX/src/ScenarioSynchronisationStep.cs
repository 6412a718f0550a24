/*
 * A scenario step that names a synchronisation point on an element address; running it does no
 * work and always reports OK. Two steps are equal when both address and sync name match, and the
 * hash follows the same fields.
 */
using BELROBEX.Common;
using ProtoBuf;
using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    [ProtoContract]
    public class ScenarioSynchronisationStep : ScenarioStep
    {

        public ScenarioSynchronisationStep(Address address, string syncName) : base(address)
        {
            SyncName = syncName;
        }

        /// <summary>
        /// Leaves SyncName null until it is set, for example during deserialization.
        /// </summary>
        public ScenarioSynchronisationStep()
        {

        }

        [DataMember]
        [ProtoMember(1)]
        public string SyncName { get; set; }

        public override void Run(IWCFElementManager elementManager, BELROBEX.Common.Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
        }

        public override string ToString()
        {
            // The placeholder order is swapped, so the output reads "Sync 'name' on element
            // 'address'".
            return string.Format("Sync '{1}' on element '{0}'", Address, SyncName);
        }
        public override bool Equals(object other)
        {
            return Equals(other as ScenarioSynchronisationStep);
        }
        /// <summary>
        /// Null, including any non-step object that the cast above turned into null, compares
        /// unequal.
        /// </summary>
        protected bool Equals(ScenarioSynchronisationStep other)
        {
            if (other == null)
            {
                return false;
            }
            return (other.Address).Equals(Address) && other.SyncName == SyncName;
        }
        public override int GetHashCode()
        {
            // A null SyncName hashes like an empty string, so two steps with null names hash
            // alike, just as they compare equal.
            return (Address).GetHashCode() + (SyncName ?? string.Empty).GetHashCode() + ("ScenarioSynchronisationStep").GetHashCode();
        }
    }
}
