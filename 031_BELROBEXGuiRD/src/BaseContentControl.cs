using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BELROBEX.Common;
using static BELROBEX.Common.IPropertyImplementationGUI;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Base of the content controls (text box, combo box, check box, ...) that show one value. The value
    /// is read and written as text (StringValue) or as a number (IntValue); the view asks for a change
    /// with OnRequestChange. A control with DoValidation set has a ValidationRef, the
    /// ValidationControlViewModel the view binds to, which runs ExecuteValidation.
    /// </summary>
    public abstract class BaseContentControl : BaseControl
    {
        private bool contentIsEnabled;
        private bool doValidation;

        protected BaseContentControl(bool enabled = true)
        {
            contentIsEnabled = enabled;
            BaseRequestChange += (sender, e) => ValueChanged = true;
        }

        /// <summary>
        /// Set when the view asks for a change of the value, cleared when the model's value is shown again.
        /// </summary>
        public bool ValueChanged { get; set; }

        public virtual int IntValue
        {
            get
            {
                int value;
                return int.TryParse(StringValue, out value) ? value : 0;
            }
            set { StringValue = value.ToString(); }
        }

        public virtual string StringValue { get; set; }

        public virtual bool ContentIsEnabled
        {
            get { return contentIsEnabled; }
            set
            {
                contentIsEnabled = value;
                OnPropertyChanged("ContentIsEnabled");
            }
        }

        /// <summary>
        /// Set when the content is checked; setting it makes the ValidationRef that runs the check.
        /// </summary>
        public bool DoValidation
        {
            get { return doValidation; }
            set
            {
                doValidation = value;
                if (doValidation && ValidationRef == null && !(this is ValidationControlViewModel))
                {
                    ValidationRef = new ValidationControlViewModel { ValidationRef = this };
                }
            }
        }

        /// <summary>
        /// For a checked content its validator; for the validator the content it checks.
        /// </summary>
        public BaseContentControl ValidationRef { get; set; }

        /// <summary>
        /// The text of the last failed check, null when the value is valid.
        /// </summary>
        public string ValidateResult { get; set; }

        public virtual void ClearContent()
        {
            StringValue = string.Empty;
        }

        public virtual void SetValidation(GuiBaseContent baseContent)
        {
        }

        public virtual void ExecuteValidation(ref string validateResult)
        {
        }

        /// <summary>
        /// Checks the current value again and tells the view. True when the value is valid (or not checked).
        /// </summary>
        public bool ValidateAgain()
        {
            if (!DoValidation || ValidationRef == null)
            {
                return true;
            }

            string validateResult = null;
            ExecuteValidation(ref validateResult);
            ValidationRef.ValidateResult = validateResult;
            ValidationRef.OnPropertyChanged("ValidationRef");
            return string.IsNullOrEmpty(validateResult);
        }

        /// <summary>
        /// Shows the values of the model content.
        /// </summary>
        public virtual void UpdateView(GuiBaseContent baseContent)
        {
            if (baseContent != null)
            {
                UpdateView(baseContent.VisibleInfoValue, baseContent.SelectedVisibleItemsIndex);
            }
        }

        public virtual void UpdateView(string value, int selectedIndex)
        {
            ValueChanged = false;
            StringValue = value;
            OnPropertyChanged("StringValue");
        }
    }

    /// <summary>
    /// A cell or row holding one content control (ItsContent) for a model content (BaseContent). Change
    /// requests of the content are passed on as this control's change requests.
    /// </summary>
    public class BaseXContentControl : BaseControl
    {
        public enum SpecialType
        {
            None,
            ExtraValueAvailable
        }

        private BaseContentControl itsContent;
        private Thickness marginContent;

        public GuiBaseContent BaseContent { get; set; }

        public BaseContentControl ItsContent
        {
            get { return itsContent; }
            set
            {
                itsContent = value;
                OnPropertyChanged("ItsContent");
            }
        }

        /// <summary>
        /// The control the view binds: the content's validator where the content is checked (it holds
        /// the check's ValidateResult), else the content itself.
        /// </summary>
        public BaseContentControl BindingContent
        {
            get { return ItsContent.ValidationRef ?? ItsContent; }
        }

        public Thickness MarginContent
        {
            get { return marginContent; }
            set
            {
                marginContent = value;
                OnPropertyChanged("MarginContent");
            }
        }

        /// <summary>
        /// The grid row this content is a cell of.
        /// </summary>
        public DataGridLine ParentRow { get; set; }

        public virtual bool CellEnable
        {
            get { return ItsContent != null && ItsContent.ContentIsEnabled; }
            set
            {
                if (ItsContent != null)
                {
                    ItsContent.ContentIsEnabled = value;
                }
                OnPropertyChanged("CellContent");
            }
        }

        public virtual void ChangeContentType()
        {
        }

        /// <summary>
        /// Shows the values of the model content again (after the model content has changed).
        /// </summary>
        public void UpdateToView()
        {
            ItsContent?.UpdateView(BaseContent);
        }

        protected void ContentBaseRequestChange(object sender, EventArgs e)
        {
            OnRequestChange();
        }
    }

    /// <summary>
    /// A content with its label.
    /// </summary>
    public class ContentControlViewModel : ContentSimpleVM
    {
        private string guiLabel;

        public string GuiLabel
        {
            get { return guiLabel; }
            set
            {
                guiLabel = value;
                OnPropertyChanged("GuiLabel");
            }
        }

        public string GuiPropertyWizardLabel { get; set; }

        public ContentControlViewModel()
        {
        }

        public ContentControlViewModel(GuiBaseContent content)
            : base(content)
        {
            if (content != null)
            {
                GuiLabel = content.GuiLabel;
            }
        }

        public ContentControlViewModel(string label, string value, EGuiType type)
            : base(type)
        {
            GuiLabel = label;
            if (ItsContent != null)
            {
                ItsContent.StringValue = value;
            }
        }
    }

    public class NumericTextBoxControlViewModel : TextBoxControlViewModel
    {
        public int? MinValue { get; set; }

        public int? MaxValue { get; set; }

        public NumericTextBoxControlViewModel()
        {
        }

        public NumericTextBoxControlViewModel(string content, bool enabled = true, IValueConverter valueConverter = null)
            : base(content, enabled, valueConverter)
        {
        }

        public override void ExecuteValidation(ref string validateResult)
        {
            base.ExecuteValidation(ref validateResult);
            if (validateResult != null || !ContentIsEnabled || (MinValue == null && MaxValue == null))
            {
                return;
            }

            int value;
            if (!int.TryParse(StringValue, out value) || value < (MinValue ?? int.MinValue) || value > (MaxValue ?? int.MaxValue))
            {
                validateResult = string.Format("{0} [{1} - {2}]", GuiTranslation.Translate("ValueOutOfRange"), MinValue, MaxValue);
            }
        }
    }

    public class ComboBoxControlViewModel : ComboBoxBaseControl
    {
        private List<string> comboBoxItems;

        public List<string> ComboBoxItems
        {
            get { return comboBoxItems; }
            private set
            {
                comboBoxItems = value;
                OnPropertyChanged("ComboBoxItems");
            }
        }

        /// <summary>
        /// The view of a property group dependency whose items the list holds; null for the property's own.
        /// </summary>
        public string CustomView { get; set; }

        public override string StringValue
        {
            get { return SelectedComboItem >= 0 && SelectedComboItem < ComboBoxItems.Count ? ComboBoxItems[SelectedComboItem] : string.Empty; }
            set { IntValue = ComboBoxItems.IndexOf(value); }
        }

        public ComboBoxControlViewModel(bool enabled)
            : base(enabled)
        {
            comboBoxItems = new List<string>();
        }

        public ComboBoxControlViewModel(int selectedItem, List<string> items, bool enabled)
            : base(selectedItem, enabled)
        {
            comboBoxItems = items ?? new List<string>();
        }

        /// <summary>
        /// Replaces the items and selects the given index.
        /// </summary>
        public void NewComboItems(List<string> items, int selectedItem)
        {
            ComboBoxItems = items ?? new List<string>();
            IntValue = selectedItem;
        }

        public override void UpdateView(GuiBaseContent baseContent)
        {
            if (baseContent != null)
            {
                NewComboItems(baseContent.VisibleInfoValues, baseContent.SelectedVisibleItemsIndex);
            }
        }

        public override void UpdateView(string value, int selectedIndex)
        {
            IntValue = selectedIndex;
        }
    }

    public class CheckBoxControlViewModel : BaseContentControl
    {
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    OnPropertyChanged("IsChecked");
                    OnRequestChange();
                }
            }
        }

        public override int IntValue
        {
            get { return isChecked ? 1 : 0; }
            set
            {
                isChecked = value != 0;
                OnPropertyChanged("IsChecked");
            }
        }

        public override string StringValue
        {
            get { return isChecked.ToString(); }
            set
            {
                bool parsed;
                isChecked = bool.TryParse(value, out parsed) ? parsed : value == "1";
                OnPropertyChanged("IsChecked");
            }
        }

        public CheckBoxControlViewModel(bool enabled = true)
            : base(enabled)
        {
        }

        public CheckBoxControlViewModel(string content, bool enabled = true)
            : base(enabled)
        {
            StringValue = content;
        }

        public override void ClearContent()
        {
            IntValue = 0;
        }
    }

    public class RadioButtonControlViewModel : CheckBoxControlViewModel
    {
        public RadioButtonControlViewModel(bool enabled)
            : base(enabled)
        {
        }
    }

    /// <summary>
    /// A button showing an icon; a press asks for a change.
    /// </summary>
    public class IconButtonItemVM : BaseContentControl
    {
        private ICommand buttonCommand;

        public ICommand ButtonCommand => buttonCommand ?? (buttonCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnRequestChange));
    }

    /// <summary>
    /// A text box of MAC addresses (separated by commas, semicolons or white space), of which at most
    /// MaxNrAllowedMacAddress may be given when that is set.
    /// </summary>
    public class MacTextBoxControlViewModel : SimpleMacTextBoxControlViewModel
    {
        public int? MaxNrAllowedMacAddress { get; set; }

        public MacTextBoxControlViewModel()
        {
        }

        public MacTextBoxControlViewModel(string content, bool enabled = true)
            : base(content, enabled)
        {
        }

        public override void ExecuteValidation(ref string validateResult)
        {
            base.ExecuteValidation(ref validateResult);
            if (validateResult == null && MaxNrAllowedMacAddress.HasValue &&
                (StringValue ?? string.Empty).Split(new[] { ',', ';', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length > MaxNrAllowedMacAddress.Value)
            {
                validateResult = string.Format("{0} {1}", GuiTranslation.Translate("MaxNrAllowedMacAddress"), MaxNrAllowedMacAddress.Value);
            }
        }
    }

    /// <summary>
    /// An icon with its text and legend.
    /// </summary>
    public class IconControlViewModel : BaseContentControl
    {
        public string IconText { get; set; }

        /// <summary>
        /// The colour of the legend entry the icon stands for (IGraphControlVM.AddLegend hands it out).
        /// </summary>
        public System.Windows.Media.Brush Legend { get; set; }

        public bool ShowLegend { get; set; }

        /// <summary>
        /// A picture shown instead of the text.
        /// </summary>
        public System.Windows.Media.ImageSource Icon { get; set; }

        public override string StringValue
        {
            get { return IconText; }
            set
            {
                IconText = value;
                OnPropertyChanged("IconText");
            }
        }

        public IconControlViewModel(string iconText, System.Windows.Media.Brush legend = null, bool showLegend = false)
        {
            IconText = iconText;
            Legend = legend;
            ShowLegend = showLegend;
        }

        public IconControlViewModel(System.Windows.Media.ImageSource icon)
        {
            Icon = icon;
        }
    }

    /// <summary>
    /// Two texts side by side.
    /// </summary>
    public class TwoLabelControlViewModel : LabelControlViewModel
    {
        public string SecondTextValue { get; set; }
    }

    /// <summary>
    /// A menu entry: its text, its command and, for a checkable entry, its check mark.
    /// </summary>
    public class CommandViewModel : BaseControl
    {
        private bool menuIsChecked;

        public string DisplayName { get; private set; }

        public ICommand Command { get; private set; }

        public bool IsCheckable { get; private set; }

        public bool MenuIsChecked
        {
            get { return menuIsChecked; }
            set
            {
                menuIsChecked = value;
                OnPropertyChanged("MenuIsChecked");
            }
        }

        public CommandViewModel(string displayName, ICommand command, bool isCheckable = false)
        {
            DisplayName = displayName;
            Command = command;
            IsCheckable = isCheckable;
        }
    }

    /// <summary>
    /// A column of a DDataGridVM: its header, tooltip and whether it shows and can be hidden.
    /// </summary>
    public class DataGridColumn
    {
        public string ColumnInfoHeader { get; set; }

        public string ColumnInfoTooltip { get; set; }

        public bool TooltipVisible => !string.IsNullOrEmpty(ColumnInfoTooltip);

        public bool ColumnVisible { get; set; }

        public bool ColumnCanHide { get; set; }

        public double MinColumnWidth { get; set; }

        public DataGridColumn(string header, bool visible = true, bool canHide = false)
            : this(header, string.Empty, visible, canHide)
        {
        }

        public DataGridColumn(string header, string tooltip, bool visible, bool canHide = false)
        {
            ColumnInfoHeader = header;
            ColumnInfoTooltip = tooltip;
            ColumnVisible = visible;
            ColumnCanHide = canHide;
        }
    }

    /// <summary>
    /// A row of a DDataGridVM: its header, one content per column and the caller's tag.
    /// </summary>
    public class DataGridLine
    {
        public string RowHeader { get; set; }

        public List<BaseXContentControl> CellContent { get; private set; }

        public object ItsTag { get; set; }

        /// <summary>
        /// The expert area of the row: contents shown only when the row is expanded.
        /// </summary>
        public ContentExpanderControlViewModel ExpertProperties { get; private set; }

        public void InitExpertProperties(ContentExpanderControlViewModel expertProperties)
        {
            ExpertProperties = expertProperties;
        }

        public DataGridLine(string rowHeader, List<BaseXContentControl> cellContent, object itsTag)
        {
            RowHeader = rowHeader;
            CellContent = cellContent ?? new List<BaseXContentControl>();
            ItsTag = itsTag;
        }
    }
}
