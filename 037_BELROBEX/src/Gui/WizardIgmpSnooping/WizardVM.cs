/*
 * Defines GUI content items for the IGMP snooping wizard; each sets its translated label, control
 * type and shown value entirely in its constructor. Check boxes store the bool as its text, "True"
 * or "False". Combo boxes list translated entries and use AddToEnumTranslation to pair each
 * visible position with a number of the matching enum. The constructor's enum value is then
 * translated to a position to select an entry, so the visible order need not follow the enum's
 * numbering. Numeric items also set a unit label and minimum and maximum values.
 */
using System;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using EGuiType = BELROBEX.Common.IPropertyImplementationGUI.EGuiType;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class GuiIgmpSnoopingEnabled : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingEnabled(IModelElement element, bool enabled)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("Enabled");
            SetGuiType(EGuiType.CheckBox);
            VisibleInfoValue = enabled.ToString();
        }
    }

    public class GuiNodeRemark : GuiBaseContent
    {
        /// <summary>
        /// Shows a single "*" when enabled and an empty value otherwise.
        /// </summary>
        public GuiNodeRemark(bool enabled)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("Remark");
            SetGuiType(EGuiType.Label);
            VisibleInfoValue = string.Empty;
            if (enabled)
            {
                VisibleInfoValue = "*";
            }
        }
    }

	public class GuiIgmpSnoopingRole : GuiRD.GuiBaseContent
	{
		public GuiIgmpSnoopingRole(IGMPSnoopingMode value)
		{
			GuiLabel = GuiRD.GuiTranslation.Translate("Role");
			SetGuiType(EGuiType.ComboBox);

            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Passive"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Proxy"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Reporting without querier"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Reporting with querier"));

            // snooping mode
            AddToEnumTranslation(0, 0);
            // Positions and enum numbers are identical here, so a mode numbered 2 selects the
            // third entry, "Reporting without querier".
            AddToEnumTranslation(1, 1);
            AddToEnumTranslation(2, 2);
            AddToEnumTranslation(3, 3);
	        SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
		}
	}

    public class GuiIgmpSnoopingBlockedPort : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingBlockedPort(IModelElement element, bool enabled)
        {
            // As with the Enabled item, only the bool's text reaches the check box.
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPBlockedPort");
            SetGuiType(EGuiType.CheckBox);
            VisibleInfoValue = enabled.ToString();
        }
    }

    public class GuiIgmpSnoopingStaticRouterPort : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingStaticRouterPort(IModelElement element, bool enabled)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPRouterPort");
            SetGuiType(EGuiType.CheckBox);
            VisibleInfoValue = enabled.ToString();
        }
    }

    public class GuiIgmpSnoopingLeaveMode : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingLeaveMode(IModelElement element, IGMPSnoopingLeaveMode value)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPLeaveMode");
            SetGuiType(EGuiType.ComboBox);

            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Normal"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Fast"));

            // Normal is paired with 3 and Fast with 2, so a value numbered 2 selects position 1,
            // Fast.
            AddToEnumTranslation(0, 3);
            AddToEnumTranslation(1, 2);

            SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
        }
    }

    public class GuiIgmpSnoopingVlanProperty : GuiRD.GuiBaseContent
    {
        public IGMPSnoopingVlanWideProperties PropertyName { get; private set; }

        public GuiIgmpSnoopingVlanProperty(IGMPSnoopingVlanWideProperties label, string value)
        {
            PropertyName = label;
            // Only MaxResponseTime and QueryInterval get a unit label and a minimum and maximum;
            // any other property gets neither.
            switch (label)
            {
                case IGMPSnoopingVlanWideProperties.MaxResponseTime:
                    GuiUnitLabel = GuiRD.GuiTranslation.Translate("dSec");
                    SetMinValue(0);
                    SetMaxValue(255);
                    break;
                case IGMPSnoopingVlanWideProperties.QueryInterval:
                    GuiUnitLabel = GuiRD.GuiTranslation.Translate("Sec");
                    SetMinValue(60);
                    SetMaxValue(600);
                    break;
            }
            // The label is the enum member's own name passed through translation; for example,
            // QueryInterval is looked up as "QueryInterval".
            GuiLabel = GuiRD.GuiTranslation.Translate(Enum.GetName(typeof(IGMPSnoopingVlanWideProperties), label));
            SetGuiType(EGuiType.NumericTextbox);
            // The value arrives as text and is shown as given.
            VisibleInfoValue = value;
        }
    }

    public class GuiIgmpSnoopingOperationalVersion : GuiRD.GuiBaseContent
    {
        /// <summary>
        /// Unlike the other combos, this one takes its label from the caller and translates it
        /// here.
        /// </summary>
        public GuiIgmpSnoopingOperationalVersion(string label, IGMPSnoopingOperationalVersion value)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate(label);
            SetGuiType(EGuiType.ComboBox);
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("V1"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("V2"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("V3"));
            // V1, V2 and V3 are paired with 1, 2 and 3, so a version numbered 3 selects position
            // 2, V3.
            AddToEnumTranslation(0, 1);
            AddToEnumTranslation(1, 2);
            AddToEnumTranslation(2, 3);
            SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
        }
    }

    public class GuiIgmpSnoopingReportProcessConfigLevel : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingReportProcessConfigLevel(IGMPSnoopingReportProcessConfigLevel value)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPReportProcessConfigLevel");
            SetGuiType(EGuiType.ComboBox);
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("NonRouterPorts"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("AllPorts"));
            // NonRouterPorts is paired with 1 and AllPorts with 2.
            AddToEnumTranslation(0, 1);
            AddToEnumTranslation(1, 2);
            SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
        }
    }

    public class GuiIgmpSnoopingReportFwdOnAllPorts : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingReportFwdOnAllPorts(IGMPSnoopingReportFwdOnAllPorts value)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPReportFwdOnAllPorts");
            SetGuiType(EGuiType.ComboBox);
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("RouterPorts"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("AllPorts"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("NonEdgePorts"));
            // The visible order differs from the enum order: RouterPorts is paired with 2,
            // AllPorts with 1 and NonEdgePorts with 3. A value numbered 1 therefore selects
            // position 1, AllPorts.
            AddToEnumTranslation(0, 2);
            AddToEnumTranslation(1, 1);
            AddToEnumTranslation(2, 3);
            SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
        }
    }

    public class GuiIgmpSnoopingQueryFwdOnAllPorts : GuiRD.GuiBaseContent
    {
        public GuiIgmpSnoopingQueryFwdOnAllPorts(IGMPSnoopingQueryFwdOnAllPorts value)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPQueryFwdOnAllPorts");
            SetGuiType(EGuiType.ComboBox);
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("NonRouterPorts"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("AllPorts"));
            // NonRouterPorts is paired with 2 and AllPorts with 1, the reverse of the
            // report-processing combo.
            AddToEnumTranslation(0, 2);
            AddToEnumTranslation(1, 1);
            SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
        }
    }

    public class GuiXIgmpSnoopingLeaveMode : GuiRD.GuiBaseContent
    {
        /// <summary>
        /// Same entries and pairing as GuiIgmpSnoopingLeaveMode, without the element parameter.
        /// </summary>
        public GuiXIgmpSnoopingLeaveMode(IGMPSnoopingLeaveMode value)
        {
            GuiLabel = GuiRD.GuiTranslation.Translate("IGMPLeaveMode");
            SetGuiType(EGuiType.ComboBox);
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Normal"));
            VisibleInfoValues.Add(GuiRD.GuiTranslation.Translate("Fast"));
            AddToEnumTranslation(0, 3);
            AddToEnumTranslation(1, 2);
            SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex((int)value));
        }
    }

}
