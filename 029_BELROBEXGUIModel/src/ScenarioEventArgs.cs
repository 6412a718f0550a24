using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The outcome of a scenario run, a load or a delete, handed to the load control: either the
    /// scenarios, the per-address results or the nodes the scenarios are for, each with the
    /// overall success and its message.
    /// </summary>
    public class ScenarioEventArgs : EventArgs, IScenarioEventArgs
    {
        public ScenarioEventArgs(List<KeyValuePair<Scenario, MethodResult>> scenList, bool resultSuccess, string resultString)
        {
            ScenList = scenList;
            ResultSuccess = resultSuccess;
            ResultString = resultString;
        }

        public ScenarioEventArgs(List<Address> nodeListForScenarios, bool resultSuccess, string resultString)
        {
            NodeListForScenarios = nodeListForScenarios;
            ResultSuccess = resultSuccess;
            ResultString = resultString;
        }

        public ScenarioEventArgs(List<KeyValuePair<Address, MethodResult>> addressList, MethodResult result)
        {
            AddressList = addressList;
            Result = result;
            ResultSuccess = result != null && result.Success;
        }

        public List<KeyValuePair<Scenario, MethodResult>> ScenList { get; set; }
        public List<KeyValuePair<Address, MethodResult>> AddressList { get; set; }
        public List<Address> NodeListForScenarios { get; set; }
        public MethodResult Result { get; set; }
        public bool ResultSuccess { get; set; }
        public string ResultString { get; set; }
    }
}
