/*
 * Shows a logon window that uses the custom DevExpress theme and is owned by the application's
 * main window. Pressing Return moves from the user name field to the password field, and then to
 * the logon button once both fields hold text. Clicking the close image closes the window. On
 * load, the window attaches a new LogonViewModel that holds a reference back to the window, then
 * forces keyboard focus into the user name field.
 */
namespace BELROBEX.BELROBEX_NDAC
{
  using System;
  using System.Media;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  /// <summary>
  /// Interaction logic for LogonScreen.xaml
  /// </summary>
  public partial class LogonScreen : Window
  {
    public LogonScreen()
    {
      DevExpress.Xpf.Core.Theme customTheme = new DevExpress.Xpf.Core.Theme("NDACTheme1",
                        "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
      customTheme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
      DevExpress.Xpf.Core.ThemeManager.SetTheme(this, customTheme);

      this.InitializeComponent();
      // The owner is whatever Application.Current.MainWindow is when the window is built.
      this.Owner = Application.Current.MainWindow;        
    }

    private void UserNameField_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        this.passwordField.Focus();
      }
    }

    private void PasswordField_KeyUp(object sender, KeyEventArgs e)
    {
      // Return in the password field enables and focuses the logon button only when both fields
      // are non-empty; otherwise the key press does nothing here.
      if (e.Key == Key.Return && (!string.IsNullOrEmpty(this.passwordField.Text)) &&
        (!string.IsNullOrEmpty(this.userNameField.Text)))
      {
        LogonButton.IsEnabled = true;
        LogonButton.Focus();
      }
    }

    private void CloseImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      Close();
    }

    private void LogonWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // App.Mainwin is set by MainWindow's constructor; it is made topmost only while focus is set
      // up, and the flag is cleared further down.
      var mw = App.Mainwin;
      if (mw != null)
      {
        mw.Topmost = true;
      }

      var logonscreen = sender as LogonScreen;
      if (logonscreen == null)
      {
        return;
      }

      // The view model gets this window so it can act on the logon screen itself.
      logonscreen.DataContext = new LogonViewModel();
      ((LogonViewModel)logonscreen.DataContext).LogonScreen = this;
      this.image1.Focus();
      this.userNameField.UpdateLayout();
      this.userNameField.Focus();
      Keyboard.Focus(this.userNameField);
      this.userNameField.Visibility = Visibility.Visible;

      //KeyBoard not properly focusing on infrequent but repeatable instances.  This will force it. [Issue 23877]
      this.Dispatcher.BeginInvoke(
        new Action(() =>
        {
          Keyboard.Focus(this.userNameField);  
        }), System.Windows.Threading.DispatcherPriority.Render);

      if (mw != null) // needs to NOT be topmost to show security button help popup.
      {
        mw.Topmost = false;
      }

      this.Focus(); // if it is not visible, there is not focus. 

    }
  }
}
