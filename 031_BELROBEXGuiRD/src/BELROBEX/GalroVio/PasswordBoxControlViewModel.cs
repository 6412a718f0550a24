/*
 * Text box model for a password: TextValue holds the plain text, while StringValue exposes and
 * accepts its encrypted form through Encryption.
 */
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public class PasswordBoxControlViewModel : TextBoxControlViewModel
    {
        #region Constructors
        public PasswordBoxControlViewModel(bool enabled = true)
            : base(enabled)
        {
            TextValue = "";
        }

        public PasswordBoxControlViewModel(string content, bool enabled = true, System.Windows.Data.IValueConverter valueConverter = null)
            : base(enabled)
        {
            TextValue = content;
            this.ValueConverter = valueConverter;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Reading encrypts the current TextValue; writing decrypts the value into TextValue and
        /// notifies the view.
        /// </summary>
        public override string StringValue
        {
            get
            {
                return Encryption.GetEncryptedPassword(TextValue);
            }
            set
            {
                TextValue = Encryption.GetDecryptedPassword(value);
                OnPropertyChanged("TextValue");
            }

        }
        #endregion


        #region Overridable
        /// <summary>
        /// Stores the typed password and raises the change request only if validation passes; an
        /// invalid entry still stays in TextValue.
        /// </summary>
        public override void ChangeProperty(string userPassword)
        {
            TextValue = userPassword;
            if (ValidateAgain())
            {
                OnRequestChange();
            }
        }
        #endregion Overridable

    }
}
