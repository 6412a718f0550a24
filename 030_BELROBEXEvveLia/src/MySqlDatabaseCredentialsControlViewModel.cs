/*
 * Collects a MySQL server address, user name and password, and tests them through the database
 * service when ServerConnectCommand runs. ControlValid becomes true only after a successful test
 * and drops back to false whenever the server, user or password changes, so any edit forces a new
 * test. Cursor changes and message boxes are marshalled to the WPF dispatcher thread when called
 * from another thread. Every failure path clears the wait cursor and shows a translated error
 * before returning false.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Core;

using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class MySqlDatabaseCredentialsControlViewModel : BaseControl
    {
        private Boolean formLoaded = false;
        private bool controlValid = false;
        private string selectedServer;
        private string userName;
        private string password;
        private string message = string.Empty;

        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged("Message"); }
        }

        public string SelectedServer
        {
            get
            {
                return selectedServer;
            }
            set
            {
                // Empty or null values are dropped without touching the stored server or the
                // validity flag; a real value invalidates any earlier successful test.
                if(!string.IsNullOrEmpty(value))
                {
                    selectedServer = value;
                    controlValid = false;
                    OnPropertyChanged("SelectedServer");
                }
            }
        }

        public string UserName
        {
            get
            {
                return userName; 
            }
            set
            {
                // Unlike SelectedServer, no change notification is raised here; the edit still
                // invalidates a previous test.
                userName = value;
                controlValid = false;
            }
        }

        public string Password
        {
            get
            {
                return password; 
            }
            set
            {
                password = value;
                controlValid = false;
            }
        }

        public MySqlDatabaseCredentialsControlViewModel(DbSettings dbSettings)
        {
            this.SelectedServer = dbSettings.DatabaseServer;
            this.UserName = dbSettings.User;
            this.Password = dbSettings.Password;
            controlValid = false;
            if(string.IsNullOrEmpty(this.SelectedServer)) this.SelectedServer = "127.0.0.1";
        }

        override public bool ControlValid
        {
            get { return controlValid; }
            set
            {
                if (controlValid != value)
                {
                    controlValid = value;
                }
            }
        }

        private delegate void SetCursorDelagate(Cursor cursor);
        private void SetCursor(Cursor cursor)
        {
            // BeginInvoke queues the call and returns at once, so the cursor changes later on the
            // UI thread. On that thread Mouse.OverrideCursor is set directly, and null removes the
            // override.
            if(Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new SetCursorDelagate(SetCursor),
                    cursor);
            }
            else
            {
                Mouse.OverrideCursor = cursor;
            }
        }

        /// <summary>
        /// Calls CheckConnectionMySqlServer with the current fields and the session cookie, then
        /// maps outcomes in order: unreachable server, general service exception, then any other
        /// failed result or false return. A timeout and any other exception get their own messages.
        /// Example: a result that is OK but a false return gives the unknown-error message. The
        /// success message appears and true is returned only when nothing failed.
        /// </summary>
        private bool CheckServerCredentials()
        {
            bool canConnectToDatabaseServer = false;
            SetCursor(Cursors.Wait);
            try
            {
                MethodResult result = MethodResult.OK;
                canConnectToDatabaseServer = Statics.IWCF_DBS.CheckConnectionMySqlServer(this.SelectedServer, this.UserName, this.Password, Statics.UserCookie, ref result);
                if (result.Contains(ErrorCode.ErrorDomain.DatabaseServiceClient, (int)DBSErrorCode.mysqlServerNotReachable))
                {
                    SetCursor(null);
                    ShowMessage("DatabaseServerNotReachable", "DBError", MessageBoxImage.Error);
                    return false;
                }
                else if (result.Contains(ErrorCode.ErrorDomain.DatabaseServiceClient, (int)DBSErrorCode.generalExceptionInMethod))
                {
                    SetCursor(null);
                    ShowMessage("DbConfigDatabaseServerError", "DBError", MessageBoxImage.Error);
                    return false;
                }
                else if ((result.Success == false) || (canConnectToDatabaseServer == false))
                {
                    SetCursor(null);
                    ShowMessage("DatabaseServerUnknowunError", "DBError", MessageBoxImage.Error);
                    return false;
                }
            }
            catch (System.TimeoutException)
            {
                SetCursor(null);
                ShowMessage("DbCommunicationError", "DBError", MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                SetCursor(null);
                // The exception text goes through the same translation call as the message keys.
                ShowMessage(ex.Message, "DBError", MessageBoxImage.Error);
                return false;
            }
            SetCursor(null);
            ShowMessage("DbServerconnectionOk", "DBSuccess", MessageBoxImage.Information);
            return canConnectToDatabaseServer;
        }

        delegate void ShowMessageDelagate(string message, string title, MessageBoxImage image);
        void ShowMessage(string message, string title, MessageBoxImage image = MessageBoxImage.Information)
        {
            // Off the UI thread the call is queued again, with message as the single argument and
            // title and image packed into the params array, matching the delegate's parameter
            // order.
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new ShowMessageDelagate(ShowMessage),
                    message,
                    new object[] { title, image });
            }
            else
            {
                DXMessageBox.Show(GuiTranslation.Translate(message, ModuleType.MainApp), GuiTranslation.Translate(title, ModuleType.MainApp), MessageBoxButton.OK, image);
            }
        }

        private ICommand _serverConnectCommand;
        public ICommand ServerConnectCommand
        {
            get
            {
                if (_serverConnectCommand == null)
                {
                    // The command is created once on first read and cached; CanServerConnect
                    // always allows it to execute.
                    _serverConnectCommand = new RelayCommand<object>(
                        param => this.ServerConnect(), param => this.CanServerConnect());
                }
                return _serverConnectCommand;
            }
        }

        private bool CanServerConnect()
        {
            return true;
        }

        private void ServerConnect()
        {
            // The field is written directly, so no change notification is raised for ControlValid.
            if (CheckServerCredentials())
            {
                controlValid = true;
            }
            else
            {
                controlValid = false;
            }
        }
        public void FormLoaded()
        {
            formLoaded = true;
        }
    }
}
