/*
 * Defines the GUI model for IGMP snooping: a protocol element with its context menu, a protocol
 * type that registers a Generic expander group and fills it with six editable settings, and one
 * class per setting. Five settings are integers edited in numeric up-down controls with fixed
 * bounds, and the multicast forward mode is a two-entry combo box that maps IP and MAC to enum
 * values. Each setting class binds its value to a NetworkConfigurator IGMP snooping property type
 * through the DatabaseProperty base and takes its label from GuiTranslation. Its GUI behaviour is
 * added when LoadPropertyBehaviours is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using GuiModel.Model.HelperClasses;

namespace BELROBEX.Gui.IgmpSnoopingProtocol
{
	/// <summary>
	/// Protocol element whose LED status is fixed to Invisible; the base receives only the model,
	/// that status and the address.
	/// </summary>
	public class IGMPSnooping : Protocol
	{
		public IGMPSnooping(Model guimodel,
						 int databaseId,
						 string protocolName,						 
						 Address protAdd) 
		: base (guimodel, EnumLedStatus.Invisible, protAdd)
		{		
		}

		/// <summary>
		/// Each label is resolved through GuiTranslation when the list is built, so a new list with
		/// current translations is returned on every call.
		/// </summary>
		public static List<AMenuItem> GetContextMenu()
		{
			return new List<AMenuItem>()
			{
				new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
				new AMenuItem(GuiTranslation.Translate("ContextMenuMonitor"), true, EnumCommand.ncViewSelectedMap),
				new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty),
				new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement)
			};
		}
	}

	/// <summary>
	/// The Order attribute gives this type a position value of 200 and names the translation key
	/// for its display name.
	/// </summary>
	[GuiModel.Model.HelperClasses.Order (Order = 200, DisplayNameKey="IGMPSnoopingType")]
	public class IGMPSnoopingType : ProtocolType
	{
		public IGMPSnoopingType (Model guimodel,Address elementAddress) : base (elementAddress, EnumLedStatus.Invisible)
		{
			// The group is registered under Model.GROUP_DEF_GENERIC_KEY, the same key every
			// setting below passes, so all six settings belong to this group.
			Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic",Model.GROUP_DEF_GENERIC_KEY, true, false, true);



			// Each setting gets this element as parent, this class's runtime type and the Generic
			// group key, and AddProperty registers them in the order written.
			AddProperty(new IgmpSnoopingPortPurgeInterval(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
			AddProperty(new IgmpSnoopingReportForwardInterval(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
			AddProperty(new IgmpSnoopingRouterPortPurgeInterval(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
			AddProperty(new IgmpSnoopingGroupQueryInterval(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
			AddProperty(new IgmpSnoopingRetryCount(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
			AddProperty(new IGMPSnoopingMulticastForwardMode(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
		}

		/// <summary>
		/// The Configure Element entry issues ncGeneralElementProperty, the same command as Modify
		/// on a protocol instance.
		/// </summary>
		public static List<AMenuItem> GetContextMenu()
		{
			return new List<AMenuItem>()
			{
				new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"), true, EnumCommand.ncLoadElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty)
            };
		}


		/// <summary>
		/// Fixed at Layer2 for every instance of this type.
		/// </summary>
		public override ProtocolCategory ProtocolCategory
		{
			get
			{
				return ProtocolCategory.Layer2;
			}
		}
	}

    public class IgmpSnoopingPortPurgeInterval : DatabaseProperty<int>
    {
        public IgmpSnoopingPortPurgeInterval(IModelElement parent, Type type, string expanderDefinition) 
			: base(parent, type, expanderDefinition, typeof(NetworkConfigurator.IGMPSnooping.IGMPSnoopingType.PortPurgeIntervalProperty), EPropertyOwner.eNc)
        {
            PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("PortPurgeInterval"));            
            // The accepted value is bounded to 130 through 1225, shown in seconds by the unit
            // label set below.
            SetMinValue(130);
            SetMaxValue(1225);

            PropertyImplementationGUI.SetGuiUnitLabel(GuiTranslation.Translate("Sec"));
        }

        public override void LoadPropertyBehaviours()
        {
			// The same NumericUpDown type is passed for both GUI-type arguments, and the four
			// other integer settings in this file add an identical behaviour.
			var guiPropertyBehaviour = new Common.GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, false, false, false, 0, 0, EmPropertyType);
            PropertyBehaviours.Add(guiPropertyBehaviour);
        }
    }

	public class IgmpSnoopingReportForwardInterval : DatabaseProperty<int>
	{
		public IgmpSnoopingReportForwardInterval(IModelElement parent, Type type, string expanderDefinition) 
			: base(parent, type, expanderDefinition, typeof(NetworkConfigurator.IGMPSnooping.IGMPSnoopingType.ReportForwardInterval), EPropertyOwner.eNc)
		{
			// The label uses the ReportSuppressionInterval text key, while the value is bound to
			// ReportForwardInterval.
			PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("ReportSuppressionInterval"));			
			// Bounded to 1 through 25 seconds.
			SetMinValue(1);
			SetMaxValue(25);

			PropertyImplementationGUI.SetGuiUnitLabel(GuiTranslation.Translate("Sec"));

		}

		public override void LoadPropertyBehaviours()
		{
			var guiPropertyBehaviour = new Common.GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, false, false, false, 0, 0, EmPropertyType);
			PropertyBehaviours.Add(guiPropertyBehaviour);
		}
	}

	public class IgmpSnoopingRouterPortPurgeInterval : DatabaseProperty<int>
	{
		public IgmpSnoopingRouterPortPurgeInterval(IModelElement parent, Type type, string expanderDefinition) 
			: base(parent, type, expanderDefinition, typeof(NetworkConfigurator.IGMPSnooping.IGMPSnoopingType.RouterPortPurgeInterval), EPropertyOwner.eNc)
		{
			PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("RouterPurgeInterval"));
			// Bounded to 60 through 600 seconds.
			SetMinValue(60);
			SetMaxValue(600);
			
			PropertyImplementationGUI.SetGuiUnitLabel(GuiTranslation.Translate("Sec"));

		}

		public override void LoadPropertyBehaviours()
		{
			var guiPropertyBehaviour = new Common.GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, false, false, false, 0, 0, EmPropertyType);
			PropertyBehaviours.Add(guiPropertyBehaviour);
		}

    }

	public class IgmpSnoopingGroupQueryInterval : DatabaseProperty<int>
	{
		public IgmpSnoopingGroupQueryInterval(IModelElement parent, Type type, string expanderDefinition) 
			: base(parent, type, expanderDefinition, typeof(NetworkConfigurator.IGMPSnooping.IGMPSnoopingType.GroupSpecificQueryInterval), EPropertyOwner.eNc)
		{
            PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("GroupQueryInterval"));			
			// Bounded to 2 through 5 seconds, the narrowest range of the interval settings.
			SetMinValue(2);
			SetMaxValue(5);

            PropertyImplementationGUI.SetGuiUnitLabel(GuiTranslation.Translate("Sec"));
		}

		public override void LoadPropertyBehaviours()
		{
			var guiPropertyBehaviour = new Common.GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, false, false, false, 0, 0, EmPropertyType);
			PropertyBehaviours.Add(guiPropertyBehaviour);
		}


	}

	public class IgmpSnoopingRetryCount : DatabaseProperty<int>
	{
		public IgmpSnoopingRetryCount(IModelElement parent, Type type, string expanderDefinition) 
			: base(parent, type, expanderDefinition, typeof(NetworkConfigurator.IGMPSnooping.IGMPSnoopingType.GroupSpecificRetryCount), EPropertyOwner.eNc)
		{
            PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("RetryCount"));			
			// Bounded to 1 through 5; this count gets no unit label, unlike the interval settings.
			SetMinValue(1);
			SetMaxValue(5);
		}

		public override void LoadPropertyBehaviours()
		{
			var guiPropertyBehaviour = new Common.GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericUpDown, IPropertyImplementationGUI.EGuiType.NumericUpDown, false, false, false, 0, 0, EmPropertyType);
			PropertyBehaviours.Add(guiPropertyBehaviour);
		}


	}

	public class IGMPSnoopingMulticastForwardMode : DatabaseProperty<int>
	{
		public IGMPSnoopingMulticastForwardMode(IModelElement parent, Type type, string expanderDefinition) 
			: base(parent, type, expanderDefinition, typeof(IGMPMulticastForwardModeProperty), EPropertyOwner.eNc)
		{
            PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate("MulticastForwardMode"));			
			
			
			// All three lists are emptied first, so only the two entries added below are present
			// whatever the base constructor put there.
			ExtraInfoValues.Clear();
			PropertyImplementationGUI.VisibleInfoValues.Clear();
			EnumTranslation.Clear();

			// IP is added before MAC in both lists, so position 0 is IP and position 1 is MAC in
			// each.
			ExtraInfoValues.Add(GuiTranslation.Translate("IP"));
			ExtraInfoValues.Add(GuiTranslation.Translate("MAC"));

			PropertyImplementationGUI.VisibleInfoValues.Add(GuiTranslation.Translate("IP"));
			PropertyImplementationGUI.VisibleInfoValues.Add(GuiTranslation.Translate("MAC")); 

			// Pairs IPBased with 1 and MacBased with 2, in the same IP-then-MAC order as the lists
			// above.
			AddToEnumTranslation((int)IGMPMulticastForwardModeProperty.Values.IPBased, 1);
			AddToEnumTranslation((int)IGMPMulticastForwardModeProperty.Values.MacBased, 2);
		}

		public override void LoadPropertyBehaviours()
		{
			// A combo box of enum type with the indicator turned off, unlike the numeric settings,
			// which pass zeros for these two arguments.
			var guiPropertyBehaviour = new Common.GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.ComboBox,
				IPropertyImplementationGUI.EGuiType.ComboBox, false, false, false, Common.EmType.eenum, Common.EIndicatorStatus.eIndicatorOff, EmPropertyType);
			PropertyBehaviours.Add(guiPropertyBehaviour);
		}

		/// <summary>
		/// Returns true unconditionally with the translated warning text, so a warning is reported
		/// on every apply whatever the old or new mode is.
		/// </summary>
		public override bool CheckWarningOnApply(out string warning)
		{
			warning = GuiTranslation.Translate("IgmpSnoopingChangeMulticastForwardModeWarning");
			return true;
		}
	}
}
