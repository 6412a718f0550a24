/*
 * Wraps one Dart.Snmp Agent created in the constructor and implements IAgent by forwarding every
 * member to it, so callers can depend on IAgent rather than on the concrete agent.
 */
using Dart.Snmp;
using System.Net;

namespace BELROBEX.SNMPNorthbound
{
    public class SnmpNorthboundAgent : IAgent
    {
        /// <summary>
        /// Internal, so code in the same assembly can reach the wrapped agent directly.
        /// </summary>
        internal Agent agent;

        public SessionSecurity Security { get { return agent.Security; } }

        public MibNodes Mib { get { return agent.Mib; } }

        public VariableList Variables { get { return agent.Variables; } }

        public long SysUpTime { get { return agent.SysUpTime; } set { agent.SysUpTime = value; } }

        public SnmpNorthboundAgent()
        {
            agent = new Agent();
        }

        /// <summary>
        /// The callback and state go straight to the agent, which hands them back when a request
        /// arrives.
        /// </summary>
        public void Start(RequestReceived callback, System.Net.IPEndPoint localEp, bool acceptBroadcast, object state)
        {
            agent.Start(callback, localEp, acceptBroadcast, state);
        }

        public void Send(Trap2Message trap, Dart.Snmp.IPEndPoint myEndPoint)
        {
            agent.Send(trap, myEndPoint);
        }

        /// <summary>
        /// Registers an SNMPv3 security user under key with the agent's authoritative engine.
        /// </summary>
        public void AddUser(string key, User securityUser)
        {
            agent.Security.AuthoritativeEngine.Users.Add(key, securityUser);
        }

        public MibNode[] GetMibTableColumns(string tableNameOrOid)
        {
            return agent.Mib.GetTableColumns(tableNameOrOid);
        }

        public bool VariablesContainsKey(string key)
        {
            return agent.Variables.ContainsKey(key);
        }
    }
}
