/*
 * Builds one input control view model, kept in ItsContent, either from a bare EGuiType, from a
 * GuiBaseContent model item, or as a label from plain text. Every other constructor first runs the
 * parameterless one to reset the margin. The built control's BaseRequestChange is wired to this
 * object's ContentBaseRequestChange. For IP boxes, the control's focus events are re-raised
 * through OnGotFocus and OnLostFocus. When a model item is given, its PropertyChanged pushes the
 * new values into the control through UpdateView. ChangeContentType later rebuilds only the IP box
 * controls from BaseContent.
 */
using BELROBEX.Common;
using static BELROBEX.Common.IPropertyImplementationGUI;
using System;
using System.Windows;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Class uses to automaticily create input controls. This class is used for technology viewers
    /// </summary>
    public class ContentSimpleVM : BaseXContentControl
    {
        /// <summary>
        /// Selection state bound by the view; setting it always raises IsSelected, even when the
        /// value is unchanged.
        /// </summary>
        private bool isSelected;
        private string toolTipText;

        /// <summary>
        /// Public property for isSelected 
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// public string property for the ToolTipText
        /// </summary>
        public string ToolTipText
        {
            // Tooltip text bound by the view; it is only stored and announced, and nothing in this
            // class fills it.
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                OnPropertyChanged("ToolTipText");
            }
        }

        /// <summary>
        /// Constructor for a input
        /// </summary>
        /// <param name="type"></param>
        public ContentSimpleVM(EGuiType? type)
            : this()
        {

            // A null type skips the switch, so no control is created here.
            if (type.HasValue)
            {
                // This switch covers RadioButton and MacTextbox, which the GuiBaseContent
                // constructor does not. It does not cover IpAddressNoMask or TwoLabel, which that
                // constructor does. Any other type leaves ItsContent untouched.
                switch (type)
                {
                    case EGuiType.Label:
                        ItsContent = new LabelControlViewModel();
                        break;
                    case EGuiType.NumericTextbox:
                        ItsContent = new NumericTextBoxControlViewModel();
                        break;
                    case EGuiType.ComboBox:
                        ItsContent = new ComboBoxControlViewModel(true);
                        break;
                    case EGuiType.TextBox:
                        ItsContent = new TextBoxControlViewModel(true);
                        break;
                    case EGuiType.PasswordBox:
                        ItsContent = new PasswordBoxControlViewModel(true);
                        break;
                    case EGuiType.AlphaNumericTextBox:
                        ItsContent = new AlphaNumericTextBoxControlViewModel(true);
                        break;
                    case EGuiType.MultiLineTextBox:
                        ItsContent = new MultiLineTextBoxControlViewModel(true);
                        break;
                    case EGuiType.CheckBox:
                        ItsContent = new CheckBoxControlViewModel();
                        break;
                    case EGuiType.NumericUpDown:
                        ItsContent = new NumericUpDownControlViewModel(true);
                        break;
                    case EGuiType.ImageButton:
                        ItsContent = new IconButtonItemVM();
                        break;
                    case EGuiType.IpAddress:
                        // With no model value to show, the IP box is seeded from a fixed literal
                        // string.
                        ItsContent = new IpBoxControlViewModel("123.456.789.200/31", true, true);
                        break;
                    case EGuiType.RadioButton:
                        ItsContent = new RadioButtonControlViewModel(true);
                        break;
                    case EGuiType.MacTextbox:
                        ItsContent = new MacTextBoxControlViewModel();
                        break;
                    default:
                        break;
                }
            }

            // The subscription is guarded because an unmatched type leaves no new control to wire.
            if (ItsContent != null)
                ItsContent.BaseRequestChange += ContentBaseRequestChange;
        }

        /// <summary>
        /// Constructor for a content
        /// </summary>
        /// <param name="content"></param>
        public ContentSimpleVM(GuiBaseContent content)
            : this()
        {
            // A null content leaves BaseContent unset and builds no control in the switch.
            if (content != null)
            {
                // BaseContentPropertyChanged skips ItsContent.UpdateView when this switch built no
                // control for the GuiType.
                BaseContent = content;
                // Subscribing here keeps the control in step with later model changes for the
                // lifetime of this object.
                BaseContent.PropertyChanged += BaseContentPropertyChanged;

                // Each case seeds the control from the model's visible value. ComboBox instead
                // takes the visible item list and the selected index.
                switch (content.GuiType)
                {
                    case EGuiType.Label:
                        ItsContent = new LabelControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.NumericTextbox:
                        ItsContent = new NumericTextBoxControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.TextBox:
                        ItsContent = new TextBoxControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.PasswordBox:
                        ItsContent = new PasswordBoxControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.AlphaNumericTextBox:
                        ItsContent = new AlphaNumericTextBoxControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.MultiLineTextBox:
                        ItsContent = new MultiLineTextBoxControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.CheckBox:
                        ItsContent = new CheckBoxControlViewModel(content.VisibleInfoValue);
                        break;
                    case EGuiType.ComboBox:
                        ItsContent = new ComboBoxControlViewModel(content.SelectedVisibleItemsIndex, content.VisibleInfoValues, true);
                        break;
                    case EGuiType.NumericUpDown:
                        ItsContent = new NumericUpDownControlViewModel(content.VisibleInfoValue);
                        ItsContent.SetValidation(content);
                        break;
                    case EGuiType.ImageButton:
                        ItsContent = new IconButtonItemVM();
                        break;
                    case EGuiType.IpAddress:
                        ItsContent = new IpBoxControlViewModel(content.VisibleInfoValue);   // With Mask
                        // Forwarding the child's focus events lets whoever listens on this wrapper
                        // react when the IP box gains or loses focus.
                        ItsContent.BaseGotFocus += ((c, d) =>
                            {
                                OnGotFocus();
                            });
                        ItsContent.BaseLostFocus += ((c, d) =>
                        {
                            OnLostFocus();
                        });
                        break;
                    case EGuiType.IpAddressNoMask:
                        // The extra true and false arguments select the IP box variant without a
                        // mask, unlike the IpAddress case above.
                        ItsContent = new IpBoxControlViewModel(content.VisibleInfoValue, true, false);   // No Mask
                        ItsContent.BaseGotFocus += ((c, d) =>
                        {
                            OnGotFocus();
                        });
                        ItsContent.BaseLostFocus += ((c, d) =>
                        {
                            OnLostFocus();
                        });
                        break;
                    case EGuiType.TwoLabel:
                        ItsContent = new TwoLabelControlViewModel();
                        break;
                    default:
                        break;
                }
            }

            if (ItsContent != null)
            {
                ItsContent.BaseRequestChange += ContentBaseRequestChange;
                // Validation comes from the model item. When the control reports DoValidation, the
                // content is shifted 20 units right, presumably to make room for a validation
                // marker.
                ItsContent.SetValidation(content);

                if (ItsContent.DoValidation)
                {
                    MarginContent = new Thickness(20, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Constructor for a content, is used to update all the technology properties if changed in the model and
        /// not all the properties of the technology are not shown in the view.
        /// </summary>
        public ContentSimpleVM()
        {
            // The zero margin is the default that the validating paths later widen to 20 on the
            // left.
            MarginContent = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructor for contents, will at default kick in and make an labelcontrolModel object, will use the given string as content.
        /// </summary>
        /// <param name="textContent"></param>
        public ContentSimpleVM(string textContent)
            : this()
        {
            // Text-only entries become a read-only label with no model item and no change wiring.
            ItsContent = new LabelControlViewModel(textContent);
        }

        /// <summary>
        /// Updates the content if the content has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseContentPropertyChanged(object sender, EventArgs e)
        {
            // This guard covers a model item whose GuiType built no control.
            if (ItsContent != null)
                ItsContent.UpdateView(BaseContent);
        }

        /// <summary>
        /// Method will called by the method ChangeContentType with inherits the class ContentSimpleVM & BaseXContentControl
        /// to change the content type of the control.
        /// </summary>
        public override void ChangeContentType()
        {
            // BaseContent must be set before this is called. In this class, only the
            // GuiBaseContent constructor assigns it.
            EGuiType guiType = BaseContent.GuiType;
            // Only the two IP types are rebuilt. Every other type keeps its current ItsContent.
            switch (guiType)
            {
                case EGuiType.IpAddress:
                    IpBoxControlViewModel ipV4Box = new IpBoxControlViewModel(BaseContent.VisibleInfoValue, true);
                    // The new box is fully wired before it replaces ItsContent, so it already
                    // forwards changes and focus from the moment it becomes visible.
                    ipV4Box.BaseRequestChange += ContentBaseRequestChange;
                    ipV4Box.BaseGotFocus += ((c, d) =>
                    {
                        OnGotFocus();
                    });
                    ipV4Box.BaseLostFocus += ((c, d) =>
                    {
                        OnLostFocus();
                    });
                    // Validation and the wider margin are applied only when the model's
                    // CheckCheckDelegate is true. Otherwise the margin keeps whatever value it
                    // already had.
                    if (BaseContent.CheckCheckDelegate)
                    {
                        ipV4Box.SetValidation(BaseContent);
                        MarginContent = new Thickness(20, 0, 0, 0);
                    }
                    ItsContent = ipV4Box;
                    break;
                case EGuiType.IpAddressNoMask:
                    // Same rebuild as the IpAddress case, but for the box without a mask.
                    IpBoxControlViewModel ipV6Box = new IpBoxControlViewModel(BaseContent.VisibleInfoValue, true, false);   // No Mask
                    ipV6Box.BaseRequestChange += ContentBaseRequestChange;
                    ipV6Box.BaseGotFocus += ((c, d) =>
                    {
                        OnGotFocus();
                    });
                    ipV6Box.BaseLostFocus += ((c, d) =>
                    {
                        OnLostFocus();
                    });
                    if (BaseContent.CheckCheckDelegate)
                    {
                        ipV6Box.SetValidation(BaseContent);
                        MarginContent = new Thickness(20, 0, 0, 0);
                    }
                    ItsContent = ipV6Box;
                    break;
                default:
                    break;
            }
        }
    }
}
