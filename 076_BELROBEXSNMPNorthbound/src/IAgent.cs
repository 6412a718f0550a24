/*
 * Abstracts the Dart.Snmp agent: its security, MIB, variables and uptime, plus starting, sending
 * traps and adding users. Start takes a System.Net endpoint, but Send takes Dart.Snmp's own
 * endpoint type.
 */
using Dart.Snmp;
using System.Net;

namespace BELROBEX.SNMPNorthbound
{
    public interface IAgent
    {
        SessionSecurity Security { get; }

        MibNodes Mib { get; }

        VariableList Variables { get; }

        long SysUpTime { get; set; }

        void Start(RequestReceived callback, System.Net.IPEndPoint localEp, bool acceptBroadcast, object state);

        void Send(Trap2Message trap, Dart.Snmp.IPEndPoint myEndPoint);

        void AddUser(string key, User securityUser);

        MibNode[] GetMibTableColumns(string tableNameOrOid);

        bool VariablesContainsKey(string key);

    }
}
