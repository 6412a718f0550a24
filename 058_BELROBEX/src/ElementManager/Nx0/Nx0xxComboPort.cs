/*
 * Builds a physical combo port. The base constructors run first and add the port and power over
 * Ethernet properties, then SFP module properties are appended, keyed by the same hardware port
 * number string.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxComboPort : Nx0xxPowerOverEthernetPort
    {
        /// <summary>
        /// Unlike the LAG variant, the node is the direct parent. When the parent is not an Nx0xx,
        /// no SFP properties are added and no error is raised.
        /// </summary>
        public Nx0xxComboPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            var parentNode = parent as Nx0xx;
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
