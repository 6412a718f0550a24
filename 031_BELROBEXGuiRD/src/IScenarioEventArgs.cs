/*
 * Carries scenario operation results. It holds a MethodResult per scenario and per address, the
 * nodes involved, and an overall result with a success flag and text.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public interface IScenarioEventArgs
    {
        List<KeyValuePair<BELROBEX.Scenario, MethodResult>> ScenList { get; set; }
        List<KeyValuePair<Address, MethodResult>> AddressList { get; set; }
        List<Address> NodeListForScenarios { get; set; }
        MethodResult Result { get; set; }
        bool ResultSuccess { get; set; }
        string ResultString { get; set; }
    }
}
