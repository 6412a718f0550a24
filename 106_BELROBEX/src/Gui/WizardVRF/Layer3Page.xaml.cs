using System.Windows.Controls;
using System.Windows;


namespace BELROBEX.Gui.WizardVRF
{
  /// <summary>
  /// Interaction logic for Layer3Page.xaml
  /// </summary>
  public partial class Layer3Page : UserControl
  {
    // declaration  ************************************************************

    #region declaration



    #endregion /declaration
    // constructor *************************************************************

    #region constructor

    public Layer3Page()
    {
      // Builds the control from Layer3Page.xaml, which attaches Loaded to Page_Loaded; without
      // this call the handler is never hooked up. Page_Loaded must keep its name and signature
      // because the markup refers to it, or the build fails.
      InitializeComponent();
    }
    #endregion /constructor
    // eventHandler ************************************************************

    #region eventHandler

    /// <summary>
    /// event raised when the page is loaded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
    }


    #endregion /eventHandler
    // function ***************************************************************

    #region function



    #endregion /function
  }
}
