/*
 * Carries the serial-over-Ethernet wizard state on top of the TDM wizard data: a list of selected
 * port modes and a list of node VLAN data. Both are reset to empty lists on creation and on
 * ClearAllData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX;
using static BELROBEX.NetworkConfigurator.ServiceWizard.SerialEthernetWizardDataHandler;

[DataContract(Namespace = "BELROBEX")]
public class SerialEthernetWizardData : TdmWizardData
{
    public SerialEthernetWizardData(string wizardType)
        : base(wizardType)
    {
        InitLists();
    }

    public SerialEthernetWizardData(WCFWizardData sourceData)
        : base(sourceData)
    {
        InitLists();

        // When the source is also serial-Ethernet data, its two lists are taken over by reference,
        // so both objects share them. Any other source leaves the fresh empty lists.
        var sData = sourceData as SerialEthernetWizardData;
        if (sData != null)
        {
            NodeVlanDataList = sData.NodeVlanDataList;
            SelectedPortMode = sData.SelectedPortMode;
        }
    }

    public override void ClearAllData()
    {
        base.ClearAllData();
        InitLists();
    }

    [DataMember]
    public List<SerialEthernetPortData> SelectedPortMode { get; set; }

    [DataMember]
    public List<NodeVlanData> NodeVlanDataList { get; set; }

    private void InitLists()
    {
        NodeVlanDataList = new List<NodeVlanData>();
        SelectedPortMode = new List<SerialEthernetPortData>();
    }
}
