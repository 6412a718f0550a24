/*
 * Holds the QoS settings of one access port: the port, its relative QoS id, bandwidth profile,
 * type modifier and E-Tree flags. Instances can be copied, compared by value and hashed, and they
 * expose a numeric Id packed from the port number, type modifier and relative id.
 */
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class QosAccessPortData
    {
        public QosAccessPortData()
        { }

        /// <summary>
        /// The Port reference is shared with the source, while AcBandwidth is passed through the
        /// BandwidthProfile constructor instead of being assigned directly.
        /// </summary>
        public QosAccessPortData(QosAccessPortData other)
        {
            Port = other.Port;
            AccessPortRelativeQosId = other.AccessPortRelativeQosId;
            AcBandwidth = new BandwidthProfile(other.AcBandwidth);
            TypeModifier = other.TypeModifier;
            EtreeEnabled = other.EtreeEnabled;
            EtreeMode = other.EtreeMode;
        }

        public INCPort Port { get; set; }

        public int AccessPortRelativeQosId { get; set; }
        public BandwidthProfile AcBandwidth { get; set; }

        public int Id
        {
            // Port 3, modifier 2 and relative id 5 give 30000000 + 2000000 + 5 = 32000005. The ids
            // stay distinct only while the relative id is below 1000000 and the modifier is below
            // 10. Port must not be null.
            get { return (Port.HardwarePortNumber * 10000000) + (TypeModifier * 1000000) + AccessPortRelativeQosId;}
        }

        public int TypeModifier { get; set; }

        public bool EtreeEnabled { get; set; }

        public PortETreeMode EtreeMode { get; set; }

        public bool HasEqualQosData(QosAccessPortData other)
        {
            // Only the bandwidth profile is compared here; port, ids and E-Tree settings are
            // ignored.
            return other.AcBandwidth.Equals(AcBandwidth);
        } 

        protected bool Equals(QosAccessPortData other)
        {
            if (other == null)
            {
                return false;
            }

            // Port is matched by Address, not by reference. Port and AcBandwidth must be non-null
            // on both sides.
            return AccessPortRelativeQosId == other.AccessPortRelativeQosId &&
                   AcBandwidth.Equals(other.AcBandwidth) && TypeModifier == other.TypeModifier &&
                   Port.Address.Equals(other.Port.Address) && EtreeEnabled.Equals(other.EtreeEnabled) &&
                   EtreeMode.Equals(other.EtreeMode);
        }

        public override bool Equals(object other)
        {
            return Equals(other as QosAccessPortData);
        }

        public override int GetHashCode()
        {
            // The E-Tree fields are left out of the hash, which still keeps it consistent with
            // Equals. A null Port contributes 0.
            int hashCode = Port != null ? Port.Address.GetHashCode() : 0*397;
            hashCode = (hashCode*397) ^ AccessPortRelativeQosId;
            hashCode = (hashCode*397) ^ AcBandwidth.GetHashCode();
            hashCode = (hashCode*397) ^ TypeModifier;
            return hashCode;
        }
    }
}
