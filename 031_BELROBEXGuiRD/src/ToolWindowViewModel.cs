/*
 * Drives a modal ToolWindowNdac window that shows a BaseControl as content above OK and Cancel
 * buttons. One of three constructors fills the content from a message, from a MethodResult or from
 * a caller's control, and ShowWindow then opens the window as a dialog on the UI thread with this
 * object as its DataContext. Button text, enabling and visibility can be stored per level with
 * AddButtonsLevel. Each OK press raises PreOKButtonEvent, then either closes the dialog with a
 * true result on the last level or switches to the next level's buttons, then raises
 * OKButtonEvent.
 */
namespace BELROBEX.GuiRD
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Command;

    using BELROBEX.Common;

    public class ToolWindowViewModel : BaseControl
    {
        /// <summary>
        /// One level's button settings, stored by AddButtonsLevel and applied by InitButtons.
        /// </summary>
        public struct ButtonsInfo
        {
            public string OKButton;
            public bool OKEnabled;
            public bool OKVisible;
            public string CancelButton;
            public bool CancelEnabled;
            public bool CancelVisible;
        }

        public enum ToolWindowType
        {
            Message,
            Question,
            About,
            AboutNDAC,
            Result,
            OtherBaseControl
        }

        /// <summary>
        /// Keys run consecutively from 0, because AddButtonsLevel uses the current count as the
        /// next key.
        /// </summary>
        private readonly Dictionary<int, ButtonsInfo> buttonsInfoPerLevel = new Dictionary<int, ButtonsInfo>();

        private string itsTitle;

        private string okButtonContent = "";

        private bool okButtonVisible = true;
        private bool okButtonEnabled = true;

        private string cancelButtonContent = "";

        private bool cancelButtonVisible = true;
        private bool cancelButtonEnabled = true;
        private RelayCommand<object> okCommand;
        private ICommand cancelCommand;
        private BaseControl itsContent;
        /// <summary>
        /// Starts as true; while it is false, neither OK nor Cancel can execute.
        /// </summary>
        private bool finished = true;
        private int currentlevel;

        /// <summary>
        /// Set by ShowWindow; CancelWindow and OKWindow close the dialog through it.
        /// </summary>
        private Window toolWin;
        private SizeToContent sizeToContent;
        private ResizeMode canResize;

        private ImageBrush resultImage;
        private bool resultImageVisible;

        private ImageSource icon;

        public ToolWindowViewModel(string title, string okButton, string cancelButton, string message, ToolWindowType type, ImageSource icon)
        {
            this.OKButtonContent = okButton;
            this.CancelButtonContent = cancelButton;
            this.WindowTitle = title;

            this.icon = icon;
            this.OneLevelButtonPressed = false;

            // Only the Message type builds content here: the message becomes a label and the OK
            // button is hidden, leaving Cancel as the only button. Other types leave ItsContent
            // null, so OK cannot execute.
            switch (type)
            {
                case ToolWindowType.Message:
                    this.ItsContent = new LabelControlViewModel(message);
                    this.OKButtonVisible = false;
                    break;
            }

            this.WindowSizeToContent = SizeToContent.WidthAndHeight;

            // Clears any cursor override so the normal cursor shows while the dialog is open.
            Mouse.OverrideCursor = null;
        }

        public ToolWindowViewModel(
            string title,
            MethodResult result,
            ImageSource icon,
            string okButton = null,
            string cancelButton = null,
            string addString = null)
        {
            this.OKButtonContent = okButton ?? "";
            this.icon = icon;
            // Without OK text, the OK button is hidden, and the Cancel button, labelled with the
            // translated "ButtonOK" text when no other text is given, is the one that closes the
            // window.
            if (okButton == null)
            {
                this.OKButtonVisible = false;
            }

            this.CancelButtonContent = cancelButton ?? GuiTranslation.Translate("ButtonOK");
            this.WindowTitle = title;
            this.OneLevelButtonPressed = false;
            this.WindowSizeToContent = SizeToContent.WidthAndHeight;
            // The label holds result.ErrorCodes converted to text, a blank line, the translated
            // result text, and then addString if one is given.
            this.ItsContent =
                new LabelControlViewModel(
                    result.ErrorCodes
                    + "\r\n\r\n"
                    + GuiTranslation.Translate(result.ToString())
                    + addString);
            ImageBrush img = new ImageBrush();
            // A failed result shows the attention image and a successful result with warnings
            // shows the warning image; any other result shows no image.
            if (!result.Success)
            {
                img.ImageSource = new BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/attention.png"));
                this.ResultImage = img;
                this.ResultImageVisible = true;
            }
            else if (result.HasWarnings)
            {
                img.ImageSource = new BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/warning.png"));
                this.ResultImage = img;
                this.ResultImageVisible = true;
            }
        }

        /// <summary>
        /// Used for arbitrary content; by default the window is sized manually and can be resized.
        /// </summary>
        public ToolWindowViewModel(string title, BaseControl content, ImageSource icon,
            SizeToContent sizeToContent = SizeToContent.Manual,
            ResizeMode mode = ResizeMode.CanResize)
        {
            this.icon = icon;
            this.WindowTitle = title;
            this.ItsContent = content;
            this.WindowSizeToContent = sizeToContent;
            this.WindowResizeMode = mode;
            this.OneLevelButtonPressed = false;
        }

        public static void ShowMessage(string message, string title, Window owner)
        {
            // The owner must not be null, because its icon is read here. The Message type hides
            // OK, so the only button is Cancel, labelled with the translated "ButtonOK" text.
            ToolWindowViewModel toolWin = new ToolWindowViewModel(
                title,
                "",
                GuiTranslation.Translate("ButtonOK"),
                message,
                ToolWindowType.Message,
                owner.Icon);
            toolWin.ShowWindow(owner);
        }

        public static void ShowErrorMessage(MethodResult result, string title, Window owner)
        {
            string msg = string.Empty;
            // Each error code is followed by a blank line and its translated text, and entries are
            // separated by two blank lines, so codes E1 and E2 give E1, blank, T1, two blanks, E2,
            // blank, T2. With no error codes, an empty message is shown.
            foreach (ErrorCode errorCode in result.ErrorCodes)
            {
              if (msg != string.Empty)
              {
                msg += "\r\n\r\n\r\n";
              }

              msg = msg + errorCode + "\r\n\r\n" + GuiTranslation.Translate(errorCode.ErrorText);
            }

            ShowMessage(msg, title, owner);
        }

        public event EventHandler OKButtonEvent;

        public event EventHandler PreOKButtonEvent;

        public string WindowTitle
        {
            get
            {
                return this.itsTitle;
            }

            private set
            {
                this.itsTitle = value;
                this.OnPropertyChanged("WindowTitle");
            }
        }

        public string OKButtonContent
        {
            get
            {
                return this.okButtonContent;
            }

            private set
            {
                this.okButtonContent = value;
                this.OnPropertyChanged("OKButtonContent");
            }
        }

        public bool OKButtonVisible
        {
            get
            {
                return this.okButtonVisible;
            }

            set
            {
                this.okButtonVisible = value;
                this.OnPropertyChanged("OKButtonVisible");
            }
        }

        public bool OKButtonEnabled
        {
            get
            {
                return this.okButtonEnabled;
            }

            private set
            {
                this.okButtonEnabled = value;
                this.OnPropertyChanged("OKButtonEnabled");
            }
        }

        public string CancelButtonContent
        {
            get
            {
                return this.cancelButtonContent;
            }

            private set
            {
                this.cancelButtonContent = value;
                this.OnPropertyChanged("CancelButtonContent");
            }
        }

        public bool CancelButtonVisible
        {
            get
            {
                return this.cancelButtonVisible;
            }

            private set
            {
                this.cancelButtonVisible = value;
                this.OnPropertyChanged("CancelButtonVisible");
            }
        }

        public bool CancelButtonEnabled
        {
            get
            {
                return this.cancelButtonEnabled;
            }

            private set
            {
                this.cancelButtonEnabled = value;
                this.OnPropertyChanged("CancelButtonEnabled");
            }
        }

        public BaseControl ItsContent
        {
            get
            {
                return this.itsContent;
            }
            set
            {
                // The old content's handler is removed before the new one is attached, so only the
                // current content can refresh the OK command.
                if (this.ItsContent != null)
                {
                    this.ItsContent.PropertyChanged -= this.ItsContentOnPropertyChanged;
                }

                this.itsContent = value;

                if (this.ItsContent != null)
                {
                    this.ItsContent.PropertyChanged += this.ItsContentOnPropertyChanged;
                }

                this.OnPropertyChanged("ItsContent");
            }
        }

        public override bool Finished
        {
            get
            {
                return this.finished;
            }

            set
            {
                this.finished = value;
                // The value is passed on to the content, and WPF is asked to re-query CanExecute
                // so the buttons reflect the new state at once.
                this.itsContent.Finished = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public override string ResultString
        {
            get
            {
                return "";
            }

            set
            {
                this.itsContent.ResultString = value;
            }
        }

        /// <summary>
        /// Reading always gives false. Setting false disables OK, and setting true does not enable
        /// it again; in both cases the value is forwarded to the content.
        /// </summary>
        public override bool ResultSuccess
        {
            get
            {
                return false;
            }

            set
            {
                if (!value)
                {
                    this.OKButtonEnabled = false;
                }

                this.itsContent.ResultSuccess = value;
            }
        }

        public int CurrentLevel
        {
            get { return this.currentlevel; }
            set
            {
                this.currentlevel = value;
                // Changing the level reapplies that level's buttons; a level with no stored entry
                // leaves the buttons as they are.
                this.InitButtons(this.currentlevel);
            }
        }

        public bool IsOnLastLevel
        {
            // With three levels, the last is 2. With no levels, the count minus one is -1, so
            // level 0 already counts as the last and OK closes the dialog at once.
            get { return this.CurrentLevel >= (this.buttonsInfoPerLevel.Count - 1); }
        }

        /// <summary>
        /// Becomes true after the first OK press and stays true.
        /// </summary>
        public bool OneLevelButtonPressed { get; private set; }

        public object ReferenceObject { get; set; }

        public ResizeMode WindowResizeMode
        {
            get { return this.canResize; }
            set
            {
                this.canResize = value;
                this.OnPropertyChanged("WindowResizeMode");
            }
        }

        public SizeToContent WindowSizeToContent
        {
            get { return this.sizeToContent; }
            set
            {
                this.sizeToContent = value;
                this.OnPropertyChanged("WindowSizeToContent");
            }
        }

        public ImageBrush ResultImage
        {
            get
            {
                return this.resultImage;
            }

            set
            {
                this.resultImage = value;
                this.OnPropertyChanged("ResultImage");
            }
        }

        public bool ResultImageVisible
        {
            get
            {
                return this.resultImageVisible;
            }

            set
            {
                this.resultImageVisible = value;
                this.OnPropertyChanged("ResultImageVisible");
            }
        }

        public UIElement PrintUiElement { get; private set; }

        public ImageSource Icon
        {
            get { return this.icon; }
            set
            {
                this.icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            this.ItsContent.PropertyChanged -= this.ItsContentOnPropertyChanged;
        }

        private void ItsContentOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only changes of ControlValid matter here, since CanOKWindow depends on it.
            if (args.PropertyName == "ControlValid")
            {
                this.okCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    // Created once on first access and reused afterwards.
                    this.cancelCommand = new RelayCommand(
                        () => { this.CancelWindow(); },
                        () => { return this.CanCancelWindow; });
                }

                return this.cancelCommand;
            }
        }

        private bool CanCancelWindow
        {
            get
            {
                return
                    this.CancelButtonEnabled
                    && this.finished;
            }
        }

        private void CancelWindow()
        {
            try
            {
                // Setting DialogResult closes the dialog. WPF throws InvalidOperationException
                // when the window is not showing as a dialog, and that case is ignored.
                this.toolWin.DialogResult = false;
            }
            catch (InvalidOperationException)
            {
            }
        }

        public ICommand OKCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new RelayCommand<object>(
                        param => { this.OKWindow(param); },
                        param => { return this.CanOKWindow; });
                }

                return this.okCommand;
            }
        }

        private bool CanOKWindow
        {
            get
            {
                // OK needs its button enabled, Finished true, and content that exists and reports
                // itself valid.
                return
                    this.OKButtonEnabled
                    && this.finished
                    && this.ItsContent != null
                    && this.ItsContent.ControlValid;
            }
        }

        private void OKWindow(object param)
        {
            // An optional UIElement passed with the command is kept as PrintUiElement for handlers
            // to read.
            UIElement element = param as UIElement;
            if (element != null)
            {
                this.PrintUiElement = element;
            }

            // Order matters: PreOKButtonEvent handlers see the current level before any change,
            // and OKButtonEvent handlers run afterwards, even when the dialog has just been given
            // a true result.
            this.OnPreOKButton();
            if (this.IsOnLastLevel)
            {
                this.toolWin.DialogResult = true;
            }
            else
            {
                this.CurrentLevel++;
            }

            this.OnOKButton();
        }

        private ICommand checkCanCloseCommand;

        /// <summary>
        /// Gets the command that checks whether the window may be closed.
        /// </summary>
        public ICommand CheckCanCloseCommand
        {
            get
            {
                if (this.checkCanCloseCommand == null)
                {
                    // The command takes the CancelEventArgs of a closing window and may cancel the
                    // closing.
                    this.checkCanCloseCommand = new RelayCommand<CancelEventArgs>(
                        param => { this.CheckCanClose(param); });
                }

                return this.checkCanCloseCommand;
            }
        }

        private void CheckCanClose(CancelEventArgs e)
        {
          if (e == null)
          {
            return;
          }

          // Closing is blocked only while a LoadControlViewModel content is loading, and a warning
          // is shown in that case; for any other content, e.Cancel is left as it was.
          LoadControlViewModel vm = this.ItsContent as LoadControlViewModel;
          if (vm != null)
          {
            e.Cancel = vm.IsLoading;
            if (vm.IsLoading)
            {
              DXMessageBox.Show(
                GuiTranslation.Translate("LoadControlCanNotClose", ModuleType.MainApp),
                GuiTranslation.Translate("Warning"),
                MessageBoxButton.OK,
                MessageBoxImage.Exclamation);
            }
          }
        }

        private delegate bool ShowWindowDelegate(Window mainwindow);

        public bool ShowWindow(Window mainwindow = null)
        {
          try
          {
            // Returns false when there is no running application or no owner window can be found;
            // the main window is the default owner.
            if (Application.Current == null)
            {
              return false;
            }

            if (mainwindow == null)
            {
              mainwindow = Application.Current.MainWindow;
            }

            if (mainwindow == null)
            {
              return false;
            }

            // When called from another thread, the method posts itself to the UI dispatcher and
            // returns false at once, so that caller never learns the dialog's outcome.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
              Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,
                new ShowWindowDelegate(this.ShowWindow),
                mainwindow);
            }
            else
            {
              // A new window is built on every call and bound to this object, and ShowDialog
              // blocks until it closes; true is returned only for a true DialogResult.
              this.toolWin = new ToolWindowNdac(mainwindow);
              this.toolWin.DataContext = this;
              this.toolWin.ShowDialog();

              if (this.toolWin.DialogResult == true)
              {
                return true;
              }
            }

            return false;
          }
          catch (Exception)
          {
            // Any exception while showing the window is reported as false.
            return false;
          }
        }

        public void AddButtonsLevel(
            string okButton,
            bool okEnabled,
            bool okVisible,
            string cancelButton,
            bool cancelEnabled = true,
            bool cancelVisible = true)
        {
            ButtonsInfo buttons;
            buttons.OKButton = okButton;
            buttons.OKEnabled = okEnabled;
            buttons.OKVisible = okVisible;
            buttons.CancelButton = cancelButton;
            buttons.CancelEnabled = cancelEnabled;
            buttons.CancelVisible = cancelVisible;

            // The new level gets the next index. Adding the first level applies its buttons
            // immediately through CurrentLevel, while later levels wait until OK reaches them.
            int count = this.buttonsInfoPerLevel.Count;

            this.buttonsInfoPerLevel.Add(count, buttons);
            if (count == 0)
            {
                this.CurrentLevel = 0;
            }
        }

        private void InitButtons(int level)
        {
            if (level < this.buttonsInfoPerLevel.Count)
            {
                ButtonsInfo newButtons = this.buttonsInfoPerLevel[level];

                this.OKButtonContent = newButtons.OKButton;
                this.OKButtonEnabled = newButtons.OKEnabled;
                this.OKButtonVisible = newButtons.OKVisible;

                this.CancelButtonContent = newButtons.CancelButton;
                this.CancelButtonEnabled = newButtons.CancelEnabled;
                this.CancelButtonVisible = newButtons.CancelVisible;
            }
        }

        private void OnPreOKButton()
        {
          // The handler is copied to a local before the null check, so a concurrent unsubscribe
          // cannot leave a null to invoke.
          EventHandler handler = this.PreOKButtonEvent;
          if (handler != null)
          {
            handler(this, EventArgs.Empty);
          }
        }

        private void OnOKButton()
        {
          // The flag is set before the handlers run, so they already see it as true.
          this.OneLevelButtonPressed = true;
          EventHandler handler = this.OKButtonEvent;
          if (handler != null)
          {
            handler(this, EventArgs.Empty);
          }
        }
    }
}
