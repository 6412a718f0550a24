/*
 * Network configurator protocol type that attaches one shared default config protocol to every
 * voice protocol app element. It offers no wizard data, loads an empty scenario and names no
 * specific DDMib properties.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig
{
    public class VoiceAppDefaultConfigType : ProtocolType
    {
        /// <summary>
        /// Cached shared instance. Once it has been found or created, every later IVoiceProtocolApp
        /// call returns this same object.
        /// </summary>
        private INCProtocol protocolInstance0;

        /// <summary>
        /// VoiceAppDefaultConfigType
        /// </summary>
        /// <param name="nc"></param>
        public VoiceAppDefaultConfigType(INetworkElementContainer nc) : base(nc, VoiceAppDefaultConfig.ProtocolTypeName)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            if (newElement is IVoiceProtocolApp)
            {
                if (protocolInstance0 == null)
                {
                    // SingleOrDefault throws if more than one IVoiceAppDefaultConfig protocol is
                    // already present.
                    protocolInstance0 = FindProtocols<IVoiceAppDefaultConfig>().SingleOrDefault();
                }
                if (protocolInstance0 == null)
                {
                    var result = MethodResult.OK;
                    // Created only when none exists yet, under the name "Expert properties", and
                    // then registered with the network configurator.
                    protocolInstance0 = new VoiceAppDefaultConfig(NetworkConfigurator, "Expert properties", ref result);
                    RegisterProtocolWithNetworkConfigurator(protocolInstance0, ref result);
                }
                return new List<INCProtocol> {protocolInstance0};
            }
            // default return empty list
            return new List<INCProtocol>();
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            //no wizard data yet
            return null;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            return new Scenario();
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }
}
