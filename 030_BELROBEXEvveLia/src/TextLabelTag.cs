/*
 * Tag for an editable text label in the diagram, exposing Text and the edit flags as notifying
 * properties for WPF binding. EditCommand enters edit mode. ApplyCommand leaves it, keeps the
 * current text as the saved copy and runs the owner's command. CancelCommand leaves it and
 * restores the saved copy. SetInitText sets the text and the saved copy together without a change
 * notification.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Tag für Beschriftungen als Texteditierfelder innerhalb der DiagramView 
    /// </summary>
    public class TextLabelTag : ModelItemTag
    {
        private bool isEnabled;
        private string text;
        /// <summary>
        /// Holds the text from the last Apply or SetInitText, which Cancel restores. Before either
        /// has run it is null.
        /// </summary>
        private string saveText;
        private bool checkBoxLabelIsChecked;
        private bool triggerRemoveFocus;
        private bool inEditMode;
        private ICommand editCommand;
        private ICommand applyCommand;
        private ICommand cancelCommand;

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                OnPropertyChanged("Text");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool TriggerRemoveFocus
        {
            get
            {
                return triggerRemoveFocus;
            }
            set
            {
                triggerRemoveFocus = value;
                OnPropertyChanged("TriggerRemoveFocus");
            }
        }

        public bool InEditMode
        {
            get
            {
                return inEditMode;
            }
            set
            {
                inEditMode = value;
                OnPropertyChanged("InEditMode");
            }
        }

        public ICommand ApplyToOwnerCommand { get; set; }

        public bool CheckBoxLabelIsChecked
        {
            get
            {
                return checkBoxLabelIsChecked;
            }
            // The owner command runs on every assignment, even when the value is unchanged.
            set
            {
                checkBoxLabelIsChecked = value;
                OnPropertyChanged("CheckBoxLabelIsChecked");
                if (ApplyToOwnerCommand != null)
                {
                    ApplyToOwnerCommand.Execute(this);
                }
            }
        }

        public TextLabelTag(ICommand applyToOwner, bool isEnabled)
        {
            this.ApplyToOwnerCommand = applyToOwner;
            this.Text = string.Empty;
            this.IsEnabled = isEnabled;
            InEditMode = false;
        }

        /// <summary>
        /// ApplyToOwnerCommand stays null and IsEnabled stays false here, so Apply and the checkbox
        /// only change local state.
        /// </summary>
        public TextLabelTag()
        {
            this.Text = string.Empty;
            InEditMode = false;
        }

        public ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                {
                    // Created lazily on first read and reused afterwards. Its can-execute check
                    // always returns true.
                    editCommand = new RelayCommand<object>(param => Edit(), param => this.CanEdit);
                }
                return editCommand;
            }
        }

        private bool CanEdit
        {
            get
            {
                return true;
            }
        }

        private void Edit()
        {
            InEditMode = true;
        }

        public ICommand ApplyCommand
        {
            get
            {
                if (applyCommand == null)
                {
                    applyCommand = new RelayCommand<object>(param => Apply(), param => this.CanApply);
                }
                return applyCommand;
            }
        }

        private bool CanApply
        {
            get
            {
                return true;
            }
        }

        private void Apply()
        {
            InEditMode = false;
            // Flipped rather than set, so every Apply or Cancel raises a change a view can react
            // to, whatever the previous value.
            TriggerRemoveFocus = !TriggerRemoveFocus;
            // The saved copy is updated before the owner runs, so a later Cancel reverts to the
            // applied text.
            saveText = text;
            if (ApplyToOwnerCommand != null)
            {
                ApplyToOwnerCommand.Execute(this);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new RelayCommand<object>(param => Cancel(), param => this.CanCancel);
                }
                return cancelCommand;
            }
        }

        private bool CanCancel
        {
            get
            {
                return true;
            }
        }

        private void Cancel()
        {
            InEditMode = false;
            TriggerRemoveFocus = !TriggerRemoveFocus;
            // Goes through the Text setter so bound views are notified. Without a prior Apply or
            // SetInitText, Text becomes null.
            Text = saveText;
        }

        public void SetInitText(string displayText)
        {
            // Writes the fields directly, so no PropertyChanged is raised; ReRenderElement is set
            // instead. A null argument becomes an empty string.
            this.text = displayText ?? string.Empty;
            this.saveText = displayText ?? string.Empty;
            ReRenderElement = true;
        }
    }
}
