/*
 * Drives one property entry. It wraps the property's GUI content, builds an editor view model for
 * the property's active GUI type plus a second editor for its extra value, and keeps both in step
 * with the property. Content-change and behaviour-change events may arrive on any thread, so the
 * handlers move onto the WPF dispatcher before touching the editors. A content change refreshes
 * the editors in place through UpdateTarget, while a behaviour change rebuilds them through
 * SetType. ReplaceBaseContent moves the event subscriptions and OnDispose drops them.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
	public class PropertyControlViewModel : ContentControlViewModel
	{
		/// <summary>
		/// Joins the owning element's debug name, the property's label, four dashes and the Uuid;
		/// with no parent property only the Uuid is returned.
		/// </summary>
		public override string DebugName
		{
			get
			{
				var ownerProp = BaseContent.ParentProperty;
				if (ownerProp != null)
				{
                    return ownerProp.GetItsElementDebugName() + ownerProp.PropertyImplementationGUI.GetGuiLabel() + "----" + Uuid;
                }

				return Uuid;
			}
        }

		public BaseContentControl ExtraPropertyContent
		{
			get
			{
				return extraPropertyContent;
			}
			set
			{
				extraPropertyContent = value;
				OnPropertyChanged("ExtraPropertyContent");
			}
		}

		/// <summary>
		/// Read live from the parent property; the view hears of a change only through the
		/// IndicatorStatus notification raised after a behaviour change.
		/// </summary>
		public EIndicatorStatus IndicatorStatus
		{
			get
			{
				return BaseContent.ParentProperty.GetActiveIndicatorStatus();
			}
		}

        /// <summary>
        /// Also read live; UpdateTarget raises the AlarmStatus notification after each refresh.
        /// </summary>
        public EnumAlarmStatus AlarmStatus
        {
            get
            {
                return BaseContent.ParentProperty.GetAlarmStatus();
            }
        }

        public bool ExtraValueButtonVisible
		{
			get
			{
				if (specialType == BaseXContentControl.SpecialType.ExtraValueAvailable)
				{
					return true;
				}

				return false;
			}
		}

        /// <summary>
        /// The wizard button needs both a non-empty wizard label, which the constructor leaves
        /// empty when there is no wizard type, and a factory to start the wizard with.
        /// </summary>
        public bool PropertyWizardButtonVisible
        {
            get
            {
                if (String.IsNullOrEmpty(GuiPropertyWizardLabel))
                {
                    return false;
                }

                if (mainFactory == null)
                {
                    return false;
                }

                return true;
            }
        }

		/// <summary>
		/// The setter applies the value to both the main and the extra editor, so both must exist;
		/// SetType creates both from the constructor onward.
		/// </summary>
		public override bool CellEnable
		{
			get
			{
				return ItsContent.ContentIsEnabled;
			}

			set
			{
				ItsContent.ContentIsEnabled = value;
				extraPropertyContent.ContentIsEnabled = value;
				OnPropertyChanged("CellContent");
			}
		}

		/// <summary>
		/// Set from outside and may be null; in that case a behaviour change skips the storyboard.
		/// </summary>
		public PropertyControl ItsView { get; set; }

		public bool Expanded { get; set; }

		public bool PropertyVisible
		{
			get
			{
				return propertyVisible;
			}

			set
			{
				propertyVisible = value;
				OnPropertyChanged("PropertyVisible");
			}
		}

		public bool PropertyEnabled
		{
			get
			{
				return propertyEnabled;
			}

			set
			{
				propertyEnabled = value;
				OnPropertyChanged("PropertyEnabled");
			}
		}

		public bool PropertyInfoTooltipEnabled
		{
			get
			{
				return propertyInfoTooltipEnabled;
			}

			set
			{
				propertyInfoTooltipEnabled = value;
				OnPropertyChanged("PropertyInfoTooltipEnabled");
			}
		}

		public string PropertyInfoTooltip
		{
			get
			{
				return propertyInfoTooltip;
			}

			set
			{
				propertyInfoTooltip = value;
				// The tooltip is enabled only if the text is non-empty and the property is visible
				// at the moment of assignment; a later change of PropertyVisible does not
				// re-evaluate it.
				if (!string.IsNullOrEmpty(value) && PropertyVisible)
				{
					PropertyInfoTooltipEnabled = true;
				}
				else
				{
					PropertyInfoTooltipEnabled = false;
				}
				OnPropertyChanged("PropertyInfoTooltip");
			}
		}

		/// <summary>
		/// Supplied from outside. UpdateTarget executes it with this view model for properties in a
		/// group dependency, and does nothing on that path if it is null.
		/// </summary>
		public ICommand UpdateGroupViewCommand { get; set; }

		public ICommand PropertyWizardCommand
		{
			get
			{
				// Created on first read and reused after that, so bindings always see the same
				// command instance.
				return propertyWizardCommand ?? (propertyWizardCommand = new RelayCommand(PropertyWizardCommandHandler));
			}
		}

		#region private fields

		private bool propertyVisible = true;
		private bool propertyEnabled = true;
		private string propertyInfoTooltip = string.Empty;
		private bool propertyInfoTooltipEnabled;

		private BaseContentControl extraPropertyContent;
        private IAppControlFactory mainFactory;

        private BaseXContentControl.SpecialType specialType;
		/// <summary>
		/// The GUI type the editors were last built for, which lets the parameterless SetType skip
		/// a rebuild when the type has not changed.
		/// </summary>
		private IPropertyImplementationGUI.EGuiType currentActiveGuiType;
        private ICommand propertyWizardCommand;

        #endregion 

        #region public constructor / destructor

        /// <summary>
        /// BaseContent is assigned before SetType runs because the numeric, IP and MAC editors call
        /// SetValidation with it.
        /// </summary>
        public PropertyControlViewModel(IPropertyGui property, IAppControlFactory mainFactory)
		{
			this.mainFactory = mainFactory;
			BaseContent = property.GuiBaseContent;
			GuiLabel = property.PropertyImplementationGUI.GetGuiLabel();
			// Both a missing wizard type and the literal NoPropertyWizard mean there is no wizard,
			// so the label stays empty and the wizard button hidden.
			if (String.IsNullOrEmpty(property.PropertyImplementationGUI.GetGuiPropertyWizardType()) ||
				property.PropertyImplementationGUI.GetGuiPropertyWizardType() == "NoPropertyWizard")
			{
				GuiPropertyWizardLabel = string.Empty;
			}
			else
			{
                GuiPropertyWizardLabel = GuiTranslation.Translate(property.PropertyImplementationGUI.GetGuiPropertyWizardType(), ModuleType.Wizard);
			}
			Expanded = false;

			// The handlers are attached to the given property here, but OnDispose and
			// ReplaceBaseContent detach them through BaseContent.ParentProperty.
			property.GuiBaseContent.PropertyChanged += ItsProperty_PropertyChanged;
			property.BehaviourChanged += ItsProperty_BehaviourChanged;
			SetType(property);
		}

		/// <summary>
		/// Detaching from the owning property's events stops the property from holding a reference
		/// to this view model or calling it after disposal.
		/// </summary>
		protected override void OnDispose()
		{
			var ownerPropGui = BaseContent.ParentProperty;

			if (ownerPropGui != null)
			{
				ownerPropGui.GuiBaseContent.PropertyChanged -= ItsProperty_PropertyChanged;
				ownerPropGui.BehaviourChanged -= ItsProperty_BehaviourChanged;
			}

			#region call base implementation
			base.OnDispose();
			#endregion

			// The base cleanup runs before this step; the extra editor is detached only if one was
			// created.
			if (extraPropertyContent != null)
			{
				extraPropertyContent.BaseRequestChange -= ContentBaseRequestChange;
			}
		}

		#endregion

		/// <summary>
		/// Points this row at another property without rebuilding the editors: the handlers move
		/// from the old owning property to the new one, then the editors are refreshed from the new
		/// content. If the current content has no parent property, nothing changes, not even the
		/// content.
		/// </summary>
		public void ReplaceBaseContent(IPropertyGui property)
		{
			var ownerPropGui = BaseContent.ParentProperty;

			if (ownerPropGui == null)
			{
				return;
			}

			ownerPropGui.GuiBaseContent.PropertyChanged -= ItsProperty_PropertyChanged;
			ownerPropGui.BehaviourChanged -= ItsProperty_BehaviourChanged;

			BaseContent = property.GuiBaseContent;
			property.GuiBaseContent.PropertyChanged += ItsProperty_PropertyChanged;
			property.BehaviourChanged += ItsProperty_BehaviourChanged;

			// Passing false skips the group dependency path, so the refresh applies to this row
			// directly even when the new property is in a group dependency.
			UpdateTarget(false);
		}

		/// <summary>
		/// Refreshes the main editor from BaseContent, and the extra editor from the extra value
		/// and the selected extra index. When the property is in a group dependency and
		/// withGroupCheck is true, the work goes to UpdateGroupViewCommand instead.
		/// </summary>
		public void UpdateTarget(bool withGroupCheck = true)
		{
			var ownerPropGui = BaseContent.ParentProperty;

			#region preconditions

			if (ownerPropGui == null)
			{
				return;
			}

			#endregion


			if (ownerPropGui.IsInGroupDependency && withGroupCheck)
			{
				if (UpdateGroupViewCommand != null)
				{
					UpdateGroupViewCommand.Execute(this);
				}
			}
			else
			{
				ItsContent.UpdateView(BaseContent);
				extraPropertyContent.UpdateView(ownerPropGui.PropertyImplementationGUI.GetExtraInfoValue(),
					ownerPropGui.PropertyImplementationGUI.GetSelectedExtraItemsIndex());
			}

			// Raised on both paths, so the alarm indicator follows every refresh of a row that has
			// a parent property.
			OnPropertyChanged(@"AlarmStatus");
		}

		/// <summary>
		/// Rebuilds the editors only when the active GUI type differs from the one they were built
		/// for; if the type matches, the current editors and their state are kept.
		/// </summary>
		public void SetType()
		{
			if (BaseContent == null)
			{
				return;
			}

			if (currentActiveGuiType == BaseContent.ParentProperty.GetActiveGuiType())
			{
				return;
			}

			SetType(BaseContent.ParentProperty);
		}

		private void ItsProperty_PropertyChanged(object sender, EventArgs e)
		{
			Logging.Write(KnownTracer.GuiProperties, TracingLevel.Information, @"{0} UpdateProperty to view {1}", Uuid, BaseContent.GuiLabel);

			// background threads may not update bound elements on the dispatcher thread
			// this next block deals with that if the event came from the background thread
			if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
			{
				// BeginInvoke queues this same handler with the original arguments on the UI
				// thread and returns at once, so the refresh runs later and the background thread
				// is not blocked.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ItsProperty_EventDelegate(ItsProperty_PropertyChanged), sender, e);
				return;
			}

			UpdateTarget();
		}

		/// <summary>
		/// The editors are always rebuilt on a behaviour change because read-only state, value
		/// converters and visibility all come from the active behaviour.
		/// </summary>
		private void ItsProperty_BehaviourChanged(object sender, EventArgs e)
		{
			// background threads may not update bound elements on the dispatcher thread
			// this next block deals with that if the event came from the background thread
			if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
				            new ItsProperty_EventDelegate(ItsProperty_BehaviourChanged), sender, e);
				return;
			}

			// An expanded row with an attached view replays the view's init storyboard before its
			// editors are rebuilt.
			if (Expanded)
			{
                if (ItsView != null)
                {
                    ItsView.PropertyButtonInit_BeginStoryboard.Storyboard.Begin();
                }
			}

			// Calls the private overload directly, so the editors are recreated even when the GUI
			// type is unchanged.
			SetType(BaseContent.ParentProperty);
			OnPropertyChanged(@"IndicatorStatus");
		}

		/// <summary>
		/// Replaces both editors with new view models chosen by the active GUI type and the active
		/// extra GUI type. It wires their BaseRequestChange events to ContentBaseRequestChange and
		/// then updates PropertyVisible from the active behaviour.
		/// </summary>
		private void SetType(IPropertyGui property)
		{
			// unsubscribe from event of current items to be destruct
			if (ItsContent != null)
			{
				// The old editors are detached before being replaced so they stop forwarding
				// change requests to this row.
				ItsContent.BaseRequestChange -= ContentBaseRequestChange;
			}
			if (extraPropertyContent != null)
			{
				extraPropertyContent.BaseRequestChange -= ContentBaseRequestChange;
			}

			// Recorded before the switch so the parameterless SetType compares against the type
			// being built now.
			currentActiveGuiType = property.GetActiveGuiType();
			switch (property.GetActiveGuiType())
			{
				case IPropertyImplementationGUI.EGuiType.NumericTextbox:
					ItsContent = new NumericTextBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					// Only the numeric, IP address and MAC editors get SetValidation; the text,
					// password, combo box, check box and time stamp editors are built without it.
					ItsContent.SetValidation(BaseContent);
					break;
				case IPropertyImplementationGUI.EGuiType.NumericUpDown:
					ItsContent = new NumericUpDownControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp());
					ItsContent.SetValidation(BaseContent);
					break;
				case IPropertyImplementationGUI.EGuiType.TextBox:
					ItsContent = new TextBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						 property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour],
						!property.GetActiveReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;

                case IPropertyImplementationGUI.EGuiType.PasswordBox:
                    ItsContent = new PasswordBoxControlViewModel(
                        property.PropertyImplementationGUI.VisibleInfoValue,
                        !property.GetActiveReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
                    break;

                case IPropertyImplementationGUI.EGuiType.AlphaNumericTextBox:
					ItsContent = new AlphaNumericTextBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;

				case IPropertyImplementationGUI.EGuiType.MultiLineTextBox:
					ItsContent = new MultiLineTextBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;

				case IPropertyImplementationGUI.EGuiType.ComboBox:
					ItsContent = new ComboBoxControlViewModel(property.PropertyImplementationGUI.GetSelectedVisibleItemsIndex(),
						property.PropertyImplementationGUI.VisibleInfoValues, !property.GetActiveReadOnlyProp());
					break;

				case IPropertyImplementationGUI.EGuiType.CheckBox:
					ItsContent = new CheckBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp());
					break;

				case IPropertyImplementationGUI.EGuiType.IpAddress:
					ItsContent = new IpBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp(), true);
					// For either IP editor, the left margin becomes 20 when validation is active;
					// with validation off, the margin is left as it was.
					ItsContent.SetValidation(BaseContent);
					if (ItsContent.DoValidation)
					{
						MarginContent = new Thickness(20, 0, 0, 0);
					}
					break;

				case IPropertyImplementationGUI.EGuiType.IpAddressNoMask:
					ItsContent = new IpBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp(), false);
					ItsContent.SetValidation(BaseContent);
					if (ItsContent.DoValidation)
					{
						MarginContent = new Thickness(20, 0, 0, 0);
					}
					break;

				case IPropertyImplementationGUI.EGuiType.TimeStamp:
					ItsContent = new TimeStampControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp());
					break;

				case IPropertyImplementationGUI.EGuiType.SimpleMacTextbox:
					ItsContent = new SimpleMacTextBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp());
					ItsContent.SetValidation(BaseContent);
					break;

				// Any unlisted GUI type gets a plain text box with no value converter and no
				// validation.
				default:
					ItsContent = new TextBoxControlViewModel(
						property.PropertyImplementationGUI.VisibleInfoValue,
						!property.GetActiveReadOnlyProp(), null);
					break;
			}
			OnPropertyChanged(@"BindingContent");

            if(ItsContent != null)
            { 
			    ItsContent.BaseRequestChange += ContentBaseRequestChange;
            }

			// The extra editor has no NumericUpDown or SimpleMacTextbox case, so those types get
			// the default text box, and none of the extra editors receive validation.
			switch (property.GetActiveExtraGuiType())
			{
				case IPropertyImplementationGUI.EGuiType.NumericTextbox:
					ExtraPropertyContent = new NumericTextBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(),
						!property.GetActiveExtraReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;
				case IPropertyImplementationGUI.EGuiType.AlphaNumericTextBox:
					ExtraPropertyContent = new AlphaNumericTextBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(),
						!property.GetActiveExtraReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;
				case IPropertyImplementationGUI.EGuiType.MultiLineTextBox:
					ExtraPropertyContent = new MultiLineTextBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(),
						!property.GetActiveExtraReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;
				case IPropertyImplementationGUI.EGuiType.TextBox:
					ExtraPropertyContent = new TextBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(),
						!property.GetActiveExtraReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;
				case IPropertyImplementationGUI.EGuiType.PasswordBox:
					ExtraPropertyContent = new PasswordBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(),
						!property.GetActiveExtraReadOnlyProp(), property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].ValueConverter);
					break;
				case IPropertyImplementationGUI.EGuiType.ComboBox:
					ExtraPropertyContent = new ComboBoxControlViewModel(
						property.PropertyImplementationGUI.GetSelectedExtraItemsIndex(),
						property.PropertyImplementationGUI.GetExtraInfoValues(),
						!property.GetActiveExtraReadOnlyProp());
					break;
				case IPropertyImplementationGUI.EGuiType.CheckBox:
					ExtraPropertyContent = new CheckBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(), !property.GetActiveExtraReadOnlyProp());
					break;

				case IPropertyImplementationGUI.EGuiType.IpAddress:
					ExtraPropertyContent = new IpBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(), !property.GetActiveExtraReadOnlyProp(), true);
					break;
				case IPropertyImplementationGUI.EGuiType.IpAddressNoMask:
					ExtraPropertyContent = new IpBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(), !property.GetActiveExtraReadOnlyProp(), false);
					break;
				case IPropertyImplementationGUI.EGuiType.TimeStamp:
					ExtraPropertyContent = new TimeStampControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(), !property.GetActiveExtraReadOnlyProp());
					break;

				default:
					ExtraPropertyContent = new TextBoxControlViewModel(
						property.PropertyImplementationGUI.GetExtraInfoValue(),
						!property.GetActiveExtraReadOnlyProp(), null);
					break;
			}

			if (extraPropertyContent != null)
			{
				extraPropertyContent.BaseRequestChange += ContentBaseRequestChange;
			}

			SetVisibility(property);
		}

		private void SetVisibility(IPropertyGui property)
		{
			// A behaviour index past the end of the list leaves PropertyVisible unchanged: with
			// three behaviours, for example, an ActiveBehaviour of 3 returns early.
			if (property.ActiveBehaviour >= property.PropertyImplementationGUI.PropertyBehaviours.Count)
			{
				return;
			}
			PropertyVisible = property.PropertyImplementationGUI.PropertyBehaviours[property.ActiveBehaviour].VisibleProp;
		}

        #region private methods

        /// <summary>
        /// Starts the parent property's wizard with the factory passed to the constructor; the
        /// button is shown only when that factory is not null.
        /// </summary>
        private void PropertyWizardCommandHandler()
        {
            BaseContent.ParentProperty.StartPropertyWizard(mainFactory);
        }

        #endregion

        /// <summary>
        /// Matches the event handler signature so BeginInvoke can queue a call back into either
        /// handler.
        /// </summary>
        private delegate void ItsProperty_EventDelegate(object sender, EventArgs e);
	}
}
