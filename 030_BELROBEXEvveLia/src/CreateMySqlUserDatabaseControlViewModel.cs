using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PdfViewer;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;


namespace BELROBEX.EvveLia
{
   public class CreateMySqlUserDatabaseControlViewModel : BaseControl
   {

      public String UserName
      {
         get
         {
            return this.dbSettings.User;
         }
         set
         {
            this.dbSettings.User = value;
         }
      }
      public String Password
      {
         get
         {
            return this.dbSettings.Password;
         }
         set
         {
            this.dbSettings.Password = value;
         }
      }
      public String SQLPassword
      {
         get
         {
            return sqlPassword;
         }
         set
         {
            sqlPassword = value;
         }
      }
      public String RetypedSQLPassword
      {
         get
         {
            return retypedSQLPassword;
         }
         set
         {
            retypedSQLPassword = value;
         }
      }
      public bool ServerCredentialsOk
      {
         get
         {
            return serverCredentialsOk;
         }
         set
         {
            serverCredentialsOk = value;
            this.OnPropertyChanged("ServerCredentialsOk");
         }
      }
      /// <summary>
      /// Assigning either mode sets the stored ControlValid to true, which is the value the getter
      /// returns until GotoNextPage sets selectionDone.
      /// </summary>
      public bool CreateDatabase
      {
         get
         {
            return createDatabase;
         }
         set
         {
            createDatabase = value;
            this.OnPropertyChanged("CreateDatabase");
            this.ControlValid = true;
         }
      }

      public bool SelectDatabase
      {
         get
         {
            return selectDatabase;
         }
         set
         {
            selectDatabase = value;
            this.OnPropertyChanged("SelectDatabase");
            this.ControlValid = true;
         }
      }
      public String Message
      {
         get
         {
            return message;
         }
         set
         {
            this.message = value;
            this.OnPropertyChanged("Message");
         }
      }

      public String Message2
      {
         get
         {
            return message2;
         }
         set
         {
            this.message2 = value;
            this.OnPropertyChanged("Message2");
         }
      }
      public bool SelectUserdatabaseVisible
      {
         get
         {
            return selectUserdatabaseVisible;
         }
         set
         {
            this.selectUserdatabaseVisible = value;

            this.OnPropertyChanged("SelectUserdatabaseVisible");
         }
      }
      public bool CreateUserdatabaseVisible
      {
         get
         {
            return createUserdatabaseVisible;
         }
         set
         {
            this.createUserdatabaseVisible = value;

            this.OnPropertyChanged("CreateUserdatabaseVisible");
         }
      }


      public bool SelectionVisible
      {
         get
         {
            return selectionVisible;
         }
         set
         {
            this.selectionVisible = value;

            this.OnPropertyChanged("SelectionVisible");
         }
      }

      /// <summary>
      /// Returns null when there are no settings. The setter ignores null or empty input, so the
      /// server cannot be cleared from here.
      /// </summary>
      public String SelectedServer
      {
         get
         {
            if (this.dbSettings != null)
            {
               return this.dbSettings.DatabaseServer;
            }

            return null;
         }
         set
         {
            if (!String.IsNullOrEmpty(value))
            {
               this.dbSettings.DatabaseServer = value;

               this.OnPropertyChanged("SelectedServer");
            }
         }
      }
      public String ConnectedServer
      {
         get
         {
            return this.connectedServer;
         }
         set
         {
            this.connectedServer = value;
         }
      }
      /// <summary>
      /// After the page switch, select mode needs checked credentials and a SQL password. Create
      /// mode also needs a matching retyped password with no semicolon. CanUserDatabaseCreate
      /// rewrites Message2, so each read of ControlValid in create mode also refreshes that
      /// message.
      /// </summary>
      public override bool ControlValid
      {
         get
         {
            if (!selectionDone)
            {
               return controlValid;
            }
            else
            {
               if (selectDatabase)
               {
                  return CanSelectUserDatabase();

               }
               else
               {
                  return this.CanUserDatabaseCreate();
               }
            }
         }
         // Stores the flag without a change notification; once selectionDone is set, the getter no
         // longer returns it.
         set
         {
            if (controlValid != value)
            {
               controlValid = value;
            }
         }
      }
      public String SelectedDatabase { get; private set; }


      /// <summary>
      /// Fills in the default server on dbSettings when none is given. selectUserdatabaseVisible is
      /// assigned through its field, so unlike the other two panel flags it raises no notification
      /// here.
      /// </summary>
      public CreateMySqlUserDatabaseControlViewModel(DbSettings dbSettings)
      {
         this.dbSettings = dbSettings;
         ControlValid = false;

         SelectionVisible = true;

         CreateUserdatabaseVisible = false;
         selectUserdatabaseVisible = false;

         if (string.IsNullOrEmpty(this.dbSettings.DatabaseServer))
         {
            this.dbSettings.DatabaseServer = "127.0.0.1";
         }
      }
      /// <summary>
      /// When called off the application's dispatcher thread, it re-posts itself there and returns
      /// at once, so the cursor changes later. Passing null clears the override and restores the
      /// normal cursor.
      /// </summary>
      private void SetCursor(System.Windows.Input.Cursor cursor)
      {
         if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
         {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
            new SetCursorDelagate(SetCursor), cursor);
            return;
         }

         Mouse.OverrideCursor = cursor;
      }

      delegate void SetCursorDelagate(System.Windows.Input.Cursor cursor);

      /// <summary>
      /// Resets ServerCredentialsOk and ConnectedServer, shows a wait cursor, and asks
      /// Statics.IWCF_DBS for the server's database names using the entered user and password. A
      /// timeout or any other exception restores the cursor, shows a translated error if
      /// showMessage is set, and returns false. In select mode the returned list must contain the
      /// lowercase user database name. ServerCredentialsOk, ConnectedServer and the success message
      /// are set only when showMessage is true.
      /// </summary>
      private bool CheckServerCredentials(bool showMessage = true)
      {
         this.ServerCredentialsOk = false;
         this.ConnectedServer = string.Empty;
         List<String> dbList = new List<String>();
         SetCursor(Cursors.Wait);
         try
         {
            BELROBEX.Common.MethodResult methResult = BELROBEX.Common.MethodResult.OK;

            // Failure is reported through methResult, passed by ref, rather than by an exception.
            dbList = Statics.IWCF_DBS.GetDatabasesOfServer(this.SelectedServer, null, this.UserName, this.Password, false, Statics.UserCookie, ref methResult);

            if (!methResult.Success)
            {
               if (showMessage)
               {
                  SetCursor(null);
                  ShowMessage("DbUserDatabaseServerError", "DBError", MessageBoxImage.Error);
                  return false;
               }
            }
         }
         catch (TimeoutException)
         {
            SetCursor(null);
            if (showMessage)
            {
               ShowMessage("DbCommunicationError", "DBError", MessageBoxImage.Error);
            }
            return false;
         }
         catch (Exception exc)
         {
            SetCursor(null);
            if (showMessage)
            {
               ShowMessage(exc.Message, "DBError", MessageBoxImage.Error);
            }
            return false;
         }
         SetCursor(null);

         if (selectDatabase)
         {
            // Example: a server that lists only "mysql" and "test" fails here in select mode;
            // create mode skips this check.
            if (!dbList.Contains("TXCARE_USERS".ToLower()))
            {
               if (showMessage)
               {
                  ShowMessage("DbUserDatabaseServerError", "DBError", MessageBoxImage.Error);
               }
               return false;
            }
         }

         if (showMessage)
         {
            this.ServerCredentialsOk = true;

            ShowMessage("DbServerconnectionOk", "DBSuccess", MessageBoxImage.Information);
            this.ConnectedServer = this.SelectedServer;
         }

         return true;
      }

      /// <summary>
      /// Off the dispatcher thread it re-posts itself and returns before the box appears. message
      /// and title are translation keys looked up in the MainApp module.
      /// </summary>
      private void ShowMessage(string message, string title, MessageBoxImage image = MessageBoxImage.Information)
      {
         if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
         {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                     new ShowMessageDelagate(ShowMessage), message, title, image);
            return;
         }

         DXMessageBox.Show(GuiTranslation.Translate(message, ModuleType.MainApp), GuiTranslation.Translate(title, ModuleType.MainApp), MessageBoxButton.OK, image);
      }
      delegate void ShowMessageDelagate(string message, string title, MessageBoxImage image);

      /// <summary>
      /// Does nothing once actionFinished is set. Sets selectionDone, so from then on ControlValid
      /// is computed, and chooses the panel from selectDatabase; the ControlValid = false below
      /// only changes the stored flag.
      /// </summary>
      public void GotoNextPage()
      {
         if (actionFinished)
         {
            return;
         }

         selectionDone = true;

         if (this.selectDatabase)
         {
            SelectionVisible = false;
            CreateUserdatabaseVisible = false;
            SelectUserdatabaseVisible = true;
            ControlValid = false;
         }
         else
         {
            SelectionVisible = false;
            CreateUserdatabaseVisible = true;
            SelectUserdatabaseVisible = false;
            ControlValid = false;
         }

      }
      #region ICommand members

      public ICommand DatabaseTableSelectionChangedCommand
      {
         get
         {
            return this.databaseTableSelectionChangedCommand ??
                (this.databaseTableSelectionChangedCommand = new RelayCommand(() => this.DatabaseTableSelectionChanged()));
         }
      }

      private void DatabaseTableSelectionChanged()
      {
      }
      ICommand databaseTableSelectionChangedCommand;


      /// <summary>
      /// Created on first access. It can execute until actionFinished is set, and it runs the
      /// credential check with messages shown.
      /// </summary>
      public ICommand ServerConnectCommand
      {
         get
         {
            if (this.serverConnectCommand == null)
            {
               this.serverConnectCommand = new RelayCommand<Object>((param) => this.ServerConnect(),
                                                                  (param) => this.CanServerConnect());
            }
            return this.serverConnectCommand;
         }
      }
      private Boolean CanServerConnect()
      {
         if (this.actionFinished)
         {
            return false;
         }

         return true;
      }
      private void ServerConnect()
      {
         this.CheckServerCredentials();
      }
      ICommand serverConnectCommand;

      /// <summary>
      /// Tests run in order and stop at the first failure. Message2 is cleared first and set only
      /// on a mismatch or a semicolon: "abc" against "abd" shows the mismatch text, and "a;b" typed
      /// twice shows the illegal-character text.
      /// </summary>
      private Boolean CanUserDatabaseCreate()
      {
         this.Message2 = String.Empty;
         if (this.actionFinished)
         {
            return false;
         }

         if (String.IsNullOrEmpty(this.SQLPassword))
         {
            return false;
         }

         if (String.IsNullOrEmpty(this.RetypedSQLPassword))
         {
            return false;
         }

         if (this.SQLPassword != this.RetypedSQLPassword)
         {
            this.Message2 = GuiTranslation.Translate("PasswordsDoNotMatch", ModuleType.MainApp);
            return false;
         }

         // this limitation is inherited from previous version of NDAC
         if (this.SQLPassword.Contains(";"))
         {
            this.Message2 = GuiTranslation.Translate("IllegalCharInPassword", ModuleType.MainApp);
            return false;
         }

         return this.ServerCredentialsOk;
      }

      /// <summary>
      /// Unlike creation, this path does not look at the retyped password.
      /// </summary>
      private Boolean CanSelectUserDatabase()
      {
         if (this.actionFinished)
         {
            return false;
         }

         if (!this.ServerCredentialsOk)
         {
            return false;
         }

         if (String.IsNullOrEmpty(this.SQLPassword))
         {
            return false;
         }

         return true;
      }

      #endregion

      #region private
      private DbSettings dbSettings;
      private bool controlValid;
      private bool serverCredentialsOk;
      private bool selectionVisible;
      private bool selectUserdatabaseVisible;
      private bool createUserdatabaseVisible;
      private bool selectDatabase;
      private bool createDatabase;
      private bool actionFinished;
      private bool selectionDone;

      /// <summary>
      /// Both start empty rather than null, so the IsNullOrEmpty tests return false until a
      /// password is typed.
      /// </summary>
      private String sqlPassword = string.Empty;
      private String retypedSQLPassword = string.Empty;

      private String message = string.Empty;
      private String message2 = string.Empty;

      private String connectedServer = string.Empty;
      #endregion

   }
}
