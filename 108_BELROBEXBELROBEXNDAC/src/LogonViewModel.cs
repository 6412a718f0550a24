/*
 * Backs the logon screen. The user name and password properties drive the logon button, and
 * LogonCommand runs Logon. Logon authenticates through the user management service, fetches the
 * user's info and checks that the user's culture is licensed and matches the application language
 * before closing the screen. A user already logged on elsewhere is asked to confirm, and
 * confirming authenticates again with checkMaxConfigUsers set to false. Failed logons clear the
 * fields and show a message box, switching App.Language to the message's culture while it is open.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.UserManagement;
using Cursors = System.Windows.Input.Cursors;

namespace BELROBEX.BELROBEX_NDAC
{

    public class LogonViewModel : BaseControl
    {


        #region viewModel

        // variables

        private bool isLogonButtonEnabled;

        /// <summary>
        /// Assigned by the owner; Logon closes it and ShowLoginMessageInCulture focuses its
        /// userNameField, so it must be set before the command runs.
        /// </summary>
        private LogonScreen logonScreen;

        #region Properties


        public LogonScreen LogonScreen
        {
            get
            {
                return logonScreen;
            }
            set
            {
                this.logonScreen = value;
            }
        }

        /// <summary>
        /// Raises change notification on every set, even when the value is unchanged; the getters
        /// of UserNameText and PasswordText set it on each read.
        /// </summary>
        public bool IsLogonButtonEnabled
        {
            get
            {
                return isLogonButtonEnabled;
            }
            set
            {
                isLogonButtonEnabled = value;
                OnPropertyChanged("IsLogonButtonEnabled");
            }
        }

        /// <summary>
        /// Unlike the neighbouring text properties, the setter raises no change notification.
        /// </summary>
        public String LogonText
        {
            get
            {
                return logonText;
            }
            set
            {
                logonText = value;
            }
        }

        public String UserNameNullText
        {
            get
            {
                return userNameNullText;
            }
            set
            {
                userNameNullText = value;
                OnPropertyChanged("UserNameNullText");
            }
        }

        public String PasswordBoxNullText
        {
            get
            {
                return passwordBoxNullText;
            }
            set
            {
                passwordBoxNullText = value;
                OnPropertyChanged("PasswordBoxNullText");
            }
        }

        /// <summary>
        /// Reading recomputes IsLogonButtonEnabled, which is true only when neither field equals
        /// String.Empty: name "a" with password "" leaves the button off. A null field passes these
        /// != checks.
        /// </summary>
        public string UserNameText
        {
            get
            {
                IsLogonButtonEnabled = userNameText != String.Empty && passwordText != String.Empty;
                return userNameText;
            }
            set
            {
                userNameText = value;
                OnPropertyChanged("UserNameText");
            }
        }

        public string PasswordText
        {
            get
            {
                IsLogonButtonEnabled = userNameText != String.Empty && passwordText != String.Empty;
                return passwordText;
            }
            set
            {
                passwordText = value;
                OnPropertyChanged("PasswordText");
            }
        }

        #region Commands

        private ICommand logonCommand;
        /// <summary>
        /// Created on first read and then reused, so every binding gets the same RelayCommand.
        /// </summary>
        public ICommand LogonCommand
        {
            get
            {
                return logonCommand ?? (logonCommand = new RelayCommand(Logon));
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Translated once, when the view model is constructed, so the placeholders keep the
        /// language active at that moment.
        /// </summary>
        private String userNameNullText = GuiTranslation.Translate(Translate_DashBoard.DashBoardLogonEnterUserName, ModuleType.Dashboard);
        private String userNameText = String.Empty;
        private String passwordBoxNullText = GuiTranslation.Translate(Translate_DashBoard.DashBoardLogonEnterUserPassword, ModuleType.Dashboard);
        private String passwordText = String.Empty;
        private String logonText = GuiTranslation.Translate(Translate_DashBoard.DashBoardLogon, ModuleType.Dashboard);
        #endregion viewModel

        /// <summary>
        /// Clears any cursor override so the normal cursor shows while the logon screen is up.
        /// </summary>
        public LogonViewModel()
        {
            this.isLogonButtonEnabled = false;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The wait cursor covers only the session check and authentication; it is disposed before
        /// any result dialog appears.
        /// </summary>
        private void Logon()
        {
            MethodResult result = MethodResult.OK;
            string message = string.Empty;
            using (new OverrideCursor(Cursors.Wait))
            {
                // check if the user has been logged on by another session already
                if (Statics.IWCF_UM.CheckUserLogon(UserNameText, out result))
                {
                    // there is an active session for this user
                    if (DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(Translate_UserManagement.UserLoggedOnElseWhere, ModuleType.MainApp), GuiTranslation.Translate(Translate_UserManagement.UserLogonQuestion, ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK) 
                    { 
                        // user confirmed warning
                        result = UserLogon(out message, false);
                    }
                    else
                    {
                        // user has denied to logon
                        logonScreen.Close();
                        // Declining closes the screen without logging on; returning from inside
                        // the using block still disposes the cursor override.
                        return;
                    }

                }
                else
                {
                    // there is no session for this user
                    result = UserLogon(out message);
                }
            }


            // This is the result of UserLogon, which is OK only when both authentication and the
            // user info fetch succeeded.
            if (result.Success)
            {
                // Fetches the user info again with the session id that UserLogon stored in
                // Statics.UserCookie.
                UserManagement.UserInfo userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out result);

                string errorMessage = string.Empty, errorCaption = string.Empty;

                // A user whose culture is unlicensed or differs from App.Language sees a message
                // in that culture and is logged off again, leaving the screen open for another
                // try.
                if (!IsLanguageOfLoggingInUserValid(userInfo, ref errorMessage, ref errorCaption))
                {
                    // disable invalid culture for the server
                    ShowLoginMessageInCulture(userInfo.Culture, errorMessage , errorCaption, MessageBoxImage.Information);

                    // delete the greated session for this user
                    Statics.IWCF_UM.LogOff(Statics.UserCookie, out result);
                    // Resets the shared cookie so later calls see no session.
                    ClearUserCookie();
                    

                }
                else
                {
                    // Closes the screen first, so any login board appears after the logon screen
                    // is gone.
                    logonScreen.Close();
                    ShowLoginBoard(message, userInfo);
                }
            }
            else
            {
                // Shows the text of the first error code only, with a failure caption translated
                // into App.Language.
                ShowLoginMessageInCulture(App.Language, result.ErrorCodes[0].ErrorText, GuiTranslation.Translate(Translate_DashBoard.DashBoardLogonFailure, ModuleType.Dashboard, new CultureInfo(App.Language)), MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows nothing when no login message was found; otherwise shows it with no icon as an
        /// adorner, captioned in the user's culture.
        /// </summary>
        private void ShowLoginBoard(string message, UserInfo userInfo)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            String caption = GuiTranslation.Translate("LoginBoard", ModuleType.MainApp, System.Globalization.CultureInfo.GetCultureInfo(userInfo.Culture)); ;
            ShowLoginMessageInCulture(userInfo.Culture, message, caption, MessageBoxImage.None, FloatingMode.Adorner);
        }
        /// <summary>
        /// Authenticates with the encrypted password and stores the returned cookie in
        /// Statics.UserCookie. The user's own login message wins over the group's when both are
        /// enabled and non-empty: an enabled but empty user message with an enabled group message
        /// gives the group message. App.CurrentUserName is set only when the user info fetch
        /// succeeds.
        /// </summary>
        private MethodResult UserLogon(out string message, bool checkMaxConfigUsers = true)
        {
            MethodResult result = MethodResult.OK;
            message = string.Empty;
            try
            {
                UserAuthenticationData userData = new UserAuthenticationData()
                {
                    UserName = this.UserNameText,
                    EncryptedPassword = Encryption.GetEncryptedPassword(this.PasswordText)
                };

                // The cookie is stored before result is checked; the failure branch below replaces
                // it.
                GUIModel.Statics.UserCookie = GUIModel.Statics.IWCF_UM.Authenticate(userData, out result, checkMaxConfigUsers);
                if (result.Success)
                {
                    UserManagement.UserInfo userInfo = Statics.IWCF_UM.GetUserInfo(GUIModel.Statics.UserCookie.SessionId, out result);
                    if (result.Success)
                    {
                        if (userInfo.LoginMessage_Enabled && !string.IsNullOrEmpty(userInfo.LoginMessage))
                        {
                            message = userInfo.LoginMessage;
                        }
                        else if (userInfo.GroupLoginMessage_Enabled && !string.IsNullOrEmpty(userInfo.GroupLoginMessage))
                        {
                            message = userInfo.GroupLoginMessage;
                        }
                        App.CurrentUserName = this.UserNameText;
                    }
                    else
                    {
                        // Authentication worked but the user info did not: only the session id is
                        // blanked, the rest of the cookie stays, and the failed result is
                        // returned.
                        GUIModel.Statics.UserCookie.SessionId = Guid.Empty;
                    }
                }
                else
                {
                    ClearUserCookie();
                    return result;
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the encryption or the service call, becomes a
                // general error code and a fresh cookie.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod));
                ClearUserCookie();
            }
            return result;
        }


        /// <summary>
        /// Replaces the cookie object rather than editing the old one, then sets an empty session
        /// id on the new one.
        /// </summary>
        private static void ClearUserCookie()
        {
            GUIModel.Statics.UserCookie = new Cookie();
            GUIModel.Statics.UserCookie.SessionId = Guid.Empty;
        }

        /// <summary>
        /// Checks the license before the language match, so an unlicensed culture is reported even
        /// when it equals App.Language. A culture that differs from App.Language passes only while
        /// Statics.ItsIModelIsNull is true and servers are not starting or stopping; for example a
        /// licensed "de-DE" user under "en-US" with the model up is rejected. Message and caption
        /// are translated into the user's culture.
        /// </summary>
        private static bool IsLanguageOfLoggingInUserValid(UserInfo userInfo, ref string errorMessage, ref string errorCaption)
        {
            MethodResult result;

            if (!Statics.IWCF_LM.HasLicenseForLanguage(System.Globalization.CultureInfo.GetCultureInfo(userInfo.Culture), Statics.UserCookie, out result))
            {
                errorMessage = GuiTranslation.Translate(Translate_UserManagement.UserLoginNoLanguageLicense, ModuleType.MainApp, System.Globalization.CultureInfo.GetCultureInfo(userInfo.Culture));
                errorCaption = GuiTranslation.Translate(Translate_DashBoard.DashBoardLogonFailure, ModuleType.Dashboard, System.Globalization.CultureInfo.GetCultureInfo(userInfo.Culture));
                return false;
            }

            // The comparison ignores case, so "en-us" matches "en-US".
            if (!userInfo.Culture.Equals(App.Language, StringComparison.OrdinalIgnoreCase))
            {
                if (Statics.ItsIModelIsNull && !Statics.ItsServersStartingStopping)
                { // allow different culture if itsi is down or starting/stopping
                    return true;
                }
                errorMessage = GuiTranslation.Translate(Translate_UserManagement.UserLoginInvalidLanguage, ModuleType.MainApp, System.Globalization.CultureInfo.GetCultureInfo(userInfo.Culture));
                errorCaption = GuiTranslation.Translate(Translate_DashBoard.DashBoardLogonFailure, ModuleType.Dashboard, System.Globalization.CultureInfo.GetCultureInfo(userInfo.Culture));
                return false;
            }

            return true;
        }



        /// <summary>
        /// Switches App.Language to the message's culture only while the box is shown and restores
        /// it once Show returns; when the cultures already match, oldLanguage stays empty and
        /// nothing is restored. Focus goes back to the user name field after the box.
        /// </summary>
        private void ShowLoginMessageInCulture(string culture, string errorText, string caption, MessageBoxImage messageBoxImage, FloatingMode floatingMode = FloatingMode.Popup)
        {
            string oldLanguage = string.Empty;

            if (!culture.Equals(App.Language, StringComparison.OrdinalIgnoreCase))
            {
                oldLanguage = App.Language;
                App.Language = culture;
            }

            // The fields are cleared before the box shows; the button is disabled explicitly
            // because its state is otherwise recomputed only when the text properties are read.
            PasswordText = String.Empty;
            UserNameText = String.Empty;
            IsLogonButtonEnabled = false;

            DXMessageBox.Show(Application.Current.MainWindow, errorText, caption, MessageBoxButton.OK, messageBoxImage, MessageBoxResult.OK, MessageBoxOptions.None, floatingMode);

            LogonScreen.userNameField.Focus();

            if (!String.IsNullOrWhiteSpace(oldLanguage))
            {
                App.Language = oldLanguage;
            }
        }
    }
}
