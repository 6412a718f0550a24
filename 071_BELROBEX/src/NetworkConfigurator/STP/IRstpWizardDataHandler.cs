/*
 * Declares the data that a spanning-tree wizard step reads and writes. It covers per-node bridge
 * ids and loop awareness, per-external-LAN link costs, and per-port priority, port-fast, hello
 * time and link type. It also holds the chosen instance, the virtual LAN selection and the created
 * protocol address. Most stored values are reachable two ways: a Get/Set pair for one address, or
 * a dictionary property covering all addresses.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.WizardStp.Wizard.DAO;

namespace BELROBEX.NetworkConfigurator.STP
{
    public interface IRstpWizardDataHandler : IWizardDataHandler
    {
        bool GetLoopAwareness(Address nodeAddress);
        void SetLoopAwareness(Address nodeAddress, bool newValue);
        Dictionary<Address, bool> LoopAwareness { get; set; }

        string Name { get; set; }

        RstpWizardStep RstpWizardStep { get; set; }

        int MstpInstanceId { get; set; }

        List<Address> VirtualLanList { get; set; }


        Address CreatedProtocol { get; set; }

        Dictionary<Address, int> BridgeIds { get; set; }

        Dictionary<Address, int> LinkCosts { get; set; }

        /// <summary>
        /// These port dictionaries are read-only views; values get into them through the per-port
        /// setters declared below.
        /// </summary>
        Dictionary<Address, int> PortPriorities { get; }
        Dictionary<Address, bool> PortFastValues { get; }
        Dictionary<Address, MStpLinkType> LinkTypes { get; }

        List<Address> AvailableVirtualLans { get; }

        void ClearAvailableVirtualLans();
        void AddAvailableVirtualLan(Address virtualLanAddress);
        void AddVirtualLan(Address address);
        void RemoveVirtualLan(Address address);

        int GetBridgeId(Address nodeAddress);
        void SetBridgeId(Address nodeAddress, int newValue);
        int GetLinkCost(Address extLanAddress);
        void SetLinkCost(Address extLanAddress, int newCostValue);
        List<MSTPPort> PortDataList { get; set; }

        List<int> AvailableInstanceIDs { get; set; }

        bool IsDefaultInstance { get; set; }

        List<Address> NodesToKeepLoopAware { get; set; }

        // port priority values

        int GetPortPriority(Address lapAddress);
        void SetPortPriority(Address lapAddress, int newPriorityValue);

        // port fast values

        bool GetPortFast(Address lapAddress);

        void SetPortFast(Address lapAddress, bool newPortFastValue);

        // port hello time values

        Dictionary<Address, int> PortHelloTimes { get; }

        /// <summary>
        /// In RstpWizardDataHandler this throws ArgumentException for an unknown port, instead of
        /// returning a default like the other port getters.
        /// </summary>
        int GetPortHelloTime(Address lapAddress);

        void SetPortHelloTime(Address lapAddress, int portHelloTime);

        // port link types

        MStpLinkType GetLinkType(Address lapAddress);

        void SetLinkType(Address lapAddress, MStpLinkType newConfigurationValue);
    }
}
