/*
 * Holds the state of a single-field input dialog: a label, an input mask, the entered text and an
 * optional validator. Whenever the text changes, the validator decides ControlValid and supplies
 * ValidationMessage. Validation only happens on a text change, so a validator assigned afterwards
 * does not re-check the current text.
 */
using BELROBEX.UserManagement;
namespace BELROBEX.EvveLia
{
    public class InputDialogControlViewModel: BELROBEX.GuiRD.BaseControl
    {
        string validationMessage = string.Empty;

        /// <summary>
        /// Writes the backing fields directly, which raises no notifications and runs no
        /// validation.
        /// </summary>
        public InputDialogControlViewModel(string inputlabel, string inputMask)
        {
            this.inputLabel = inputlabel;
            this.inputMask = inputMask;
        }

        /// <summary>
        /// Goes through the setters. Validator is still null here, so setting InputResult runs no
        /// validation.
        /// </summary>
        public InputDialogControlViewModel(string inputResult, string inputlabel, string  inputMask)
        {
            this.InputResult = inputResult;
            this.InputLabel = inputlabel;
            this.InputMask = inputMask;
        }

        /// <summary>
        /// Called with the new text and a message passed by ref. Its return value becomes
        /// ControlValid and the message becomes ValidationMessage.
        /// </summary>
        public InputDialogControlResultValidator Validator { get; set; }

        public string ValidationMessage
        {
            get { return this.validationMessage; }
            set 
            { 
                this.validationMessage = value;
                OnPropertyChanged("ValidationMessage"); 
            }
        }

        string inputResult = string.Empty;
        public string InputResult
        { 
            get { return inputResult; }
            set 
            {
                inputResult = value;
                OnPropertyChanged("InputResult");
                if (Validator != null)
                {
                    string result = string.Empty;
                    // The message starts empty, so a validator that does not set it clears any
                    // earlier message.
                    ControlValid = Validator.Invoke(InputResult, ref result);
                    ValidationMessage = result;
                }
            }
        }

        string inputLabel = string.Empty;
        public string InputLabel
        { 
            get { return inputLabel; }
            set 
            {
                inputLabel = value;
                OnPropertyChanged("InputLabel");
            }
        }

        string inputMask = string.Empty;
        public string InputMask
        {
            get { return inputMask; }
            set
            {
                inputMask = value;
                OnPropertyChanged("InputMask");
            }
        }
    }
}
