/*
 * Edits a user group's login message. The constructor copies the enabled flag and the message from
 * UserData, turning a null message into an empty one. Every message change refreshes a count
 * string shown against 500 characters. ControlValid requires a non-blank message only while the
 * login message is enabled.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.UserManagement;
using System;

namespace BELROBEX.EvveLia
{
    public class ModifyUserGroupViewModel : BaseControl
    {
        private bool formLoaded = false;
        private Boolean loginMessageEnabled = false;
        private String groupLoginMessage = String.Empty;
        private String groupLoginMessageCharCount = String.Empty;

        public Boolean LoginMessageEnabled
        {
            get
            {
                return this.loginMessageEnabled;
            }

            set
            {
                this.loginMessageEnabled = value;
                this.OnPropertyChanged("LoginMessageEnabled");
            }
        }

        public String GroupLoginMessage
        {
            get
            {
                return this.groupLoginMessage;
            }

            set
            {
                this.groupLoginMessage = value;
                this.OnPropertyChanged("GroupLoginMessage");
                // Example: a 42-character message gives "42/500". The 500 is display text only;
                // length is not enforced here. A null value would be dereferenced, so the
                // constructor passes string.Empty instead.
                GroupLoginMessageCharCount = this.groupLoginMessage.Length + "/500";
            }
        }

        public String GroupLoginMessageCharCount
        {
            get
            {
                return this.groupLoginMessageCharCount;
            }

            set
            {
                this.groupLoginMessageCharCount = value;
                this.OnPropertyChanged("GroupLoginMessageCharCount");
            }
        }

        public override bool ControlValid
        {
            get
            {
                return CheckInputs();
            }
        }
        /// <summary>
        /// Whitespace-only text counts as blank. When the message is disabled, any text passes,
        /// including empty.
        /// </summary>
        private Boolean CheckInputs()
        {
            if (this.LoginMessageEnabled)
            {
                if (String.IsNullOrWhiteSpace(GroupLoginMessage))
                {
                    return false;
                }
            }
            return true;
        }


        public ModifyUserGroupViewModel(UserData userdata)
        {
            this.LoginMessageEnabled = userdata.LoginMessageEnabled;
            if (userdata.LoginMessage == null)
            {
                this.GroupLoginMessage = string.Empty;
            }
            else
            {
                this.GroupLoginMessage = userdata.LoginMessage;
            }
        }

        /// <summary>
        /// Sets formLoaded on the first call; later calls leave it unchanged.
        /// </summary>
        public void FormLoaded()
        {
            if (!this.formLoaded)
            {
                this.formLoaded = true;
            }
        }
    }
}
