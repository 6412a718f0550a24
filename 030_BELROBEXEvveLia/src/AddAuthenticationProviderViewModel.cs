/*
 * Collects the type and name for a new authentication provider. The type list offers every
 * AuthenticationProviderType except Invalid, in enum order, and the first one is preselected. A
 * DevExpress validation command checks the entered name against the names passed to the
 * constructor and stores the result in a private flag. ControlValid combines that flag with the
 * base class check, so the form stays invalid until the name editor has been validated at least
 * once.
 */
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.EvveLia
{
    public class AddAuthenticationProviderViewModel : BaseControl
    {
        public AddAuthenticationProviderViewModel(List<string> existingAuthenticationProviderNames)
        {
            // Preselects the lowest non-Invalid value; FirstOrDefault falls back to the enum's
            // default if no other member exists.
            this.SelectedAuthenticationProviderType = AuthenticationProviderTypes.FirstOrDefault();
            this.ExistingAuthenticationProviderNames = existingAuthenticationProviderNames;
        }

        private List<string> ExistingAuthenticationProviderNames { get; set; }

        private AuthenticationProviderType selectedAuthenticationProviderType;
        private string name;
        private bool isValid;

        /// <summary>
        /// Rebuilt from the enum on every get, so a new enum member appears without other changes;
        /// OrderBy(t =&gt; t) sorts by the underlying numeric value.
        /// </summary>
        public List<AuthenticationProviderType> AuthenticationProviderTypes
        {
            get
            {
                return Enum
                    .GetValues(typeof(AuthenticationProviderType))
                    .Cast<AuthenticationProviderType>()
                    .Where(t => t != AuthenticationProviderType.Invalid)//do not show the invalid type
                    .OrderBy(t => t)
                    .ToList();
            }
        }

        public AuthenticationProviderType SelectedAuthenticationProviderType
        {
            get
            {
                return this.selectedAuthenticationProviderType;
            }
            set
            {
                this.selectedAuthenticationProviderType = value;
                this.OnPropertyChanged("SelectedAuthenticationProviderType");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public override bool ControlValid
        {
            get
            {
                // Both the base rule and the most recent name check must pass.
                return base.ControlValid && this.isValid;
            }
        }

        private RelayCommand<ValidationEventArgs> validateCommand;
        public RelayCommand<ValidationEventArgs> ValidateCommand
        {
            get
            {
                return this.validateCommand ?? (this.validateCommand = new RelayCommand<ValidationEventArgs>((e) => this.CheckName(e)));
            }
        }

        /// <summary>
        /// Blank or whitespace input only clears isValid and leaves the editor's error as it was. A
        /// name matching an existing one in any letter case, e.g. "Ldap" against "LDAP", sets a
        /// critical translated error. Any other name clears the error and sets isValid.
        /// </summary>
        private void CheckName(ValidationEventArgs e)
        {
            string input = e.Value?.ToString();
            if (string.IsNullOrWhiteSpace(input))
            {
                this.isValid = false;
                return;
            }

            if (this.ExistingAuthenticationProviderNames.Any(n => n.Equals(input, System.StringComparison.OrdinalIgnoreCase)))
            {
                e.SetError(
                    GuiRD.GuiTranslation.Translate("UMAErrorCodeAuthenticationProviderNameExistsAlready", ModuleType.ErrorCodes),
                    DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                this.isValid = false;
            }
            else
            {
                e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
                this.isValid = true;
            }
        }
    }
}
