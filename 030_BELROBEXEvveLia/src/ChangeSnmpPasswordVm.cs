/*
 * Collects an admin password, a user password and which password kind to change. Display names for
 * Both, Auth and Priv come from translations, and Both is preselected. Three DevExpress validation
 * commands set private flags: a length check shared by both password editors and a match check for
 * each confirmation editor. ControlValid requires all three flags and also checks that both bound
 * passwords are at least 8 characters long.
 */
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System.Collections.Generic;

namespace BELROBEX.EvveLia
{
    public class ChangeSnmpPasswordVm : BaseControl
    {
        public ChangeSnmpPasswordVm()
        {
            // Keys are the PasswordType values offered for selection; values are their translated
            // labels.
            this.PasswordTypes = new Dictionary<PasswordType, string>()
            {
                { PasswordType.Both, GuiTranslation.Translate("PasswordTypeBoth", ModuleType.MainApp) },
                { PasswordType.Auth, GuiTranslation.Translate("PasswordTypeAuth", ModuleType.MainApp) },
                { PasswordType.Priv, GuiTranslation.Translate("PasswordTypePriv", ModuleType.MainApp) },
            };

            SelectedPasswordType = PasswordType.Both;
        }

        public Dictionary<PasswordType, string> PasswordTypes { get; set; }

        public override bool ControlValid
        {
            get
            {
                // The confirmation flags change only when a confirmation editor is validated. If a
                // password is changed after its confirmation passed, the old true flag stays until
                // that confirmation is validated again.
                return this.passwordsValid && this.passwordConfirmAdminValid && this.passwordConfirmUserValid
                    && this.AdminPassword != null && this.AdminPassword.Length >= 8
                    && this.UserPassword != null && this.UserPassword.Length >= 8;
            }
        }

        private bool passwordsValid;
        private bool passwordConfirmAdminValid;
        private bool passwordConfirmUserValid;

        private string adminPassword;
        private string userPassword;
        private PasswordType selectedPasswordType;

        public string AdminPassword
        {
            get
            {
                return this.adminPassword;
            }
            set
            {
                this.adminPassword = value;
                this.OnPropertyChanged("AdminPassword");
            }
        }

        public string UserPassword
        {
            get
            {
                return this.userPassword;
            }
            set
            {
                this.userPassword = value;
                this.OnPropertyChanged("UserPassword");
            }
        }

        public PasswordType SelectedPasswordType
        {
            get
            {
                return this.selectedPasswordType;
            }
            set
            {
                this.selectedPasswordType = value;
                this.OnPropertyChanged("SelectedPasswordType");
            }
        }

        private RelayCommand<ValidationEventArgs> validatePasswordCommand;
        public RelayCommand<ValidationEventArgs> ValidatePasswordCommand
        {
            get
            {
                return this.validatePasswordCommand ?? (this.validatePasswordCommand = new RelayCommand<ValidationEventArgs>((e) => ValidatePassword(e)));
            }
        }

        /// <summary>
        /// Shared by both password editors, so passwordsValid reflects whichever editor validated
        /// last, not both together; ControlValid therefore also checks both lengths itself.
        /// </summary>
        private void ValidatePassword(ValidationEventArgs e)
        {
            // A null value casts to null and is rejected by the length test below.
            string param = (string)e.Value;

            // Exactly 8 characters is accepted and 7 is rejected. This message is a literal, not a
            // translation lookup.
            if (string.IsNullOrEmpty(param) || param.Length < 8)
            {
                e.SetError("Password needs at least 8 characters",
                            DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                passwordsValid = false;
                return;
            }

            e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            passwordsValid = true;
        }

        private RelayCommand<ValidationEventArgs> validateConfirmAdminPasswordCommand;
        public RelayCommand<ValidationEventArgs> ValidateConfirmAdminPasswordCommand
        {
            get
            {
                return this.validateConfirmAdminPasswordCommand ?? (this.validateConfirmAdminPasswordCommand = new RelayCommand<ValidationEventArgs>((e) => ValidateConfirmAdminPassword(e)));
            }
        }

        private void ValidateConfirmAdminPassword(ValidationEventArgs e)
        {
            // Compares with ordinal string equality against AdminPassword as it is at validation
            // time, so letter case matters. An empty confirmation is rejected even when
            // AdminPassword is also empty.
            if (string.IsNullOrEmpty ((string)e.Value) || (string)e.Value != this.AdminPassword)
            {
                e.SetError("Passwords do not match",
                            DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                this.passwordConfirmAdminValid = false;
                return;
            }

            e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            this.passwordConfirmAdminValid = true;
        }

        private RelayCommand<ValidationEventArgs> validateConfirmUserPasswordCommand;
        public RelayCommand<ValidationEventArgs> ValidateConfirmUserPasswordCommand
        {
            get
            {
                return this.validateConfirmUserPasswordCommand ?? (this.validateConfirmUserPasswordCommand = new RelayCommand<ValidationEventArgs>((e) => ValidateConfirmUserPassword(e)));
            }
        }

        private void ValidateConfirmUserPassword(ValidationEventArgs e)
        {
            // Same rule as the admin confirmation, applied against UserPassword.
            if (string.IsNullOrEmpty((string)e.Value) || (string)e.Value != this.UserPassword)
            {
                e.SetError("Passwords do not match",
                            DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                this.passwordConfirmUserValid = false;
                return;
            }

            e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            this.passwordConfirmUserValid = true;
        }
    }
}
