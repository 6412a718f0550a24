/*
 * Builds a LAG port that has the power over Ethernet properties of its base classes plus a set of
 * SFP module properties. The base constructors run first, so the port, LAG and PoE properties
 * already exist when the SFP ones are appended.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxComboLagPort : Nx0xxPowerOverEthernetLagPort
    {
        /// <summary>
        /// The owning Nx0xx node is taken from the parent's parent, the same level the LAG base
        /// classes use. If that cast fails, the SFP properties are left out and no error is raised.
        /// </summary>
        public Nx0xxComboLagPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            var parentNode = parent.Parent as Nx0xx;
            if (parentNode != null)
            {
                AddPropertiesAndTablesForOSFPMIB(parentNode.GetHardwarePortNumber(data.Number).ToString());
            }
        }

        public void AddPropertiesAndTablesForOSFPMIB(string portNumber)
        {

            AddProperty(new SfpName(this, portNumber));
            AddProperty(new SfpRevision(this, portNumber));
            AddProperty(new SfpSerial(this, portNumber));
            AddProperty(new SfpDate(this, portNumber));
            AddProperty(new SfpWaveLength(this, portNumber));
            AddProperty(new SfpRangeId(this, portNumber));
            AddProperty(new SfpAlarmLos(this, portNumber));
            AddProperty(new SfpAlarmHw(this, portNumber));
            AddProperty(new SfpAlarmTxFault(this, portNumber));
            AddProperty(new SfpTemperature(this, portNumber));
            AddProperty(new SfpBias(this, portNumber));
            AddProperty(new SfpTxPower(this, portNumber));
            AddProperty(new SfpRxPower(this, portNumber));
        }
    }
}
