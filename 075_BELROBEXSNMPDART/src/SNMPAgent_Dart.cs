/*
 * Runs an SNMP agent on a given endpoint and sends trap notifications built from typed variables.
 * The constructor starts the agent at once with a callback that ignores incoming requests, and
 * when a user name, authentication secret and privacy secret are all given it adds a user with
 * SHA-1 authentication and AES-128 privacy, whose presence makes SendTrap mark traps as version 3.
 * Each trap variable's value goes through SNMPManager_Dart.ConvertToSnmpValue only to pick a type
 * for an ad-hoc MIB node, while the variable sent carries the value's ToString text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Dart.Snmp;
using IPEndPoint = System.Net.IPEndPoint;
using SNMPType = BELROBEX.Common.SNMPType;

namespace BELROBEX.SNMP.DART
{
    public class SNMPAgent_Dart
    {
        private readonly Agent snmpAgent;
        private readonly User securityUser;

        /// <summary>
        /// Returns the Engine ID of the SNMP agent. 
        /// If there is no agent, an empty byte array is returned.
        /// </summary>
        public byte[] EngineId
        {
            get
            {
                return snmpAgent != null ? snmpAgent.Security.AuthoritativeEngine.Id : new byte[] { };
            }
        }

        public SNMPAgent_Dart(IPEndPoint endpoint, string snmpUser = null, string snmpAuth = null, string snmpPriv = null)
        {
            snmpAgent = new Agent();

            // All three strings must be non-null; if any is missing, no user is added and traps
            // keep the message's default version.
            if (snmpUser != null && snmpAuth != null && snmpPriv != null)
            {
                securityUser = new User(snmpUser, snmpAuth, AuthenticationProtocol.Sha1, snmpPriv, global::Dart.Snmp.PrivacyProtocol.Aes128);

                snmpAgent.Security.AuthoritativeEngine.Users.Add(snmpUser, securityUser);
            }

            // Listening begins during construction, and incoming requests are handed to
            // SnmpRequestReceived, which does nothing with them.
            snmpAgent.Start(SnmpRequestReceived, endpoint, true, null);
        }

        private void SnmpRequestReceived(Agent agent, RequestMessage request, object state)
        {
        }

        public void SendTrap<T>(string oid, IPEndPoint endpoint, IEnumerable<SNMP_Variable<T>> variables, string description = null)
        {
            // Without a description the text defaults to "Description for " followed by the OID;
            // the trap's timestamp is the agent's current uptime.
            Trap2Message trap = new Trap2Message(oid, description ?? "Description for " + oid, snmpAgent.SysUpTime);

            if (securityUser != null)
            {
                trap.Version = SnmpVersion.V3;
            }
 
            foreach (var variable in variables)
            {
                // The converted value is used only for its runtime type, which becomes the MIB
                // node's syntax type.
                SimpleTaggedType convertedValue = SNMPManager_Dart.ConvertToSnmpValue(variable.SnmpType, variable.Value);

                MibNode mibNode = new MibNode(Usage.Mandatory, variable.Oid, "", Access.ReadOnly, Status.Current, "Descr", "Name",
                    convertedValue.GetType(), "", "", "", "", "", "", "", "");
                trap.Variables.Add(new Variable(mibNode, variable.Value.ToString()));
            }

            snmpAgent.Send(trap, endpoint);
        }

        /// <summary>
        /// Describes one trap variable: the OID it is sent under, its value, and the SNMP type used
        /// to choose the wire type.
        /// </summary>
        public class SNMP_Variable<T>
        {

            public string Oid { get; set; }
            public T Value { get; set; }

            public SNMPType SnmpType { get; set; }
        }

    }
}
