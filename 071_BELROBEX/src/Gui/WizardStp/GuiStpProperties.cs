using System;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.STP;

namespace BELROBEX.Gui.WizardStp
{
    /// <summary>
    /// Bridge priority of a node: a list of the multiples of 4096 from 0 to 61440 (as the MSTP
    /// wizard offers them); the list index stands for the priority.
    /// </summary>
    public class GuiStpBridgeId : GuiBaseContent
    {
        public GuiStpBridgeId(string bridgeId)
        {
            GuiLabel = GuiTranslation.Translate("StpBridgeId");
            VisibleInfoValue = bridgeId;
            SetGuiType(IPropertyImplementationGUI.EGuiType.ComboBox);
            for (int i = 0; i < 16; i++)
            {
                VisibleInfoValues.Add((i * 4096).ToString());
                AddToEnumTranslation(i, i * 4096);
            }
            SelectedVisibleItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32(bridgeId));
        }
    }

    /// <summary>
    /// Loop awareness of a node, a check box ("True" or "False").
    /// </summary>
    public class GuiStpLoopAwareness : GuiBaseContent
    {
        public GuiStpLoopAwareness(bool loopAware)
        {
            GuiLabel = GuiTranslation.Translate("StpLoopAwareness");
            VisibleInfoValue = loopAware.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.CheckBox);
        }
    }

    /// <summary>
    /// Port priority: a list of 0 to 240 in steps of 16; the list index stands for the priority.
    /// </summary>
    public class GuiStpPortPriority : GuiBaseContent
    {
        public GuiStpPortPriority(string priority)
        {
            GuiLabel = GuiTranslation.Translate("StpPortPriority");
            VisibleInfoValue = priority;
            SetGuiType(IPropertyImplementationGUI.EGuiType.ComboBox);
            for (int i = 0; i < 16; i++)
            {
                VisibleInfoValues.Add((i * 16).ToString());
                AddToEnumTranslation(i, i * 16);
            }
            SelectedVisibleItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32(priority));
        }
    }

    /// <summary>
    /// Link type of a port: a list of the MStpLinkType members; the list index stands for the member.
    /// </summary>
    public class GuiStpPortLinkType : GuiBaseContent
    {
        public GuiStpPortLinkType(MStpLinkType linkType)
        {
            GuiLabel = GuiTranslation.Translate("StpPortLinkType");
            VisibleInfoValue = ((int)linkType).ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.ComboBox);
            int index = 0;
            foreach (MStpLinkType type in Enum.GetValues(typeof(MStpLinkType)))
            {
                VisibleInfoValues.Add(GuiTranslation.Translate(type.ToString()));
                AddToEnumTranslation(index++, (int)type);
            }
            SelectedVisibleItemsIndex = TranslateEnumValueToIndex((int)linkType);
        }
    }

    /// <summary>
    /// PortFast of a port, a check box ("True" or "False").
    /// </summary>
    public class GuiStpPortFast : GuiBaseContent
    {
        public GuiStpPortFast(bool portFast)
        {
            GuiLabel = GuiTranslation.Translate("StpPortFast");
            VisibleInfoValue = portFast.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.CheckBox);
        }
    }

    /// <summary>
    /// Hello time of a port in hundredths of a second: 1 or 2 seconds (100 or 200), the two values the
    /// protocol accepts; the list index stands for the time.
    /// </summary>
    public class GuiStpPortHelloTime : GuiBaseContent
    {
        public GuiStpPortHelloTime(int helloTime)
        {
            GuiLabel = GuiTranslation.Translate("StpPortHelloTime");
            VisibleInfoValue = helloTime.ToString();
            SetGuiType(IPropertyImplementationGUI.EGuiType.ComboBox);
            VisibleInfoValues.Add("1");
            VisibleInfoValues.Add("2");
            AddToEnumTranslation(0, 100);
            AddToEnumTranslation(1, 200);
            SelectedVisibleItemsIndex = TranslateEnumValueToIndex(helloTime);
        }
    }

    /// <summary>
    /// Link cost of a LAN, a number box.
    /// </summary>
    public class GuiStpLinkCost : GuiBaseContent
    {
        public GuiStpLinkCost(string linkCost)
        {
            GuiLabel = GuiTranslation.Translate("StpLinkCost");
            VisibleInfoValue = linkCost;
            SetGuiType(IPropertyImplementationGUI.EGuiType.NumericTextbox);
        }
    }
}
