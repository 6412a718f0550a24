/*
 * Host services that the SNMP objects call. They add, change and remove table rows and single
 * variables by key, look up an ID column's index and variables, and send named traps. They also
 * give a counter timestamp, culture and integer app settings with a default. Errors come back
 * through ref or out MethodResult values, not exceptions.
 */
using Dart.Snmp;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BELROBEX.SNMPNorthbound
{
    public interface ISNMPNorthbound
    {
        DateTime CounterTimeStamp { get; }
        CultureInfo CultureInfo { get; }

        void AddRowToSNMPTable(string tableName, string rowIndex, string[] data);
        void AddVariableToSNMPTable(string valueKey, string data);
        void RemoveRowFromSNMPTable(string tableName, string rowIndex);

        /// <summary>
        /// Returns a bool so the caller learns whether the row value was changed.
        /// </summary>
        bool ChangeValueInSNMPTable(string valueKey, string rowIndex, string data);
        void ChangeValueInSNMP(string valueKey, string data);
        string GetIidOfIdColumn(Address elementAddress, ref MethodResult result);
        Variable GetVariable(string mibTableName, string mibIdColumnName, string identifier);
        void SendTrap(string trapName, List<Variable> variables);
        void SendTrap(string trapName, Variable variable);

        /// <summary>
        /// Takes the trap variables as a delegate, so the implementer decides whether and when to
        /// build them.
        /// </summary>
        void DoUpdateAndSendTrap(string key, string value, string rowIndex, string trapName, Func<List<Variable>> getterVariables);
        bool IsOms(string name);
        PropertyData GetPropertyData(int number, Address address, PropertyIdentifier property, out MethodResult result);

        int GetAppSetting(string key, int defaultValue);
    }
}
