namespace BELROBEX.EvveLia
{
    using System.Windows.Controls;

    /// <summary>
    /// ViewCreate Control UserControl.
    /// </summary>
    public partial class ViewCreate : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreate"/> class.
        /// </summary>
        public ViewCreate()
        {
            // Named elements such as ViewNameTextEdit stay null until this call returns.
            InitializeComponent();
        }

        /// <summary>
        /// The layout's background picture, read from a file the user picks (the buttons have no command on
        /// ViewCreateVM; they set its BackgroundImageByteArray).
        /// </summary>
        private void ButtonOpenFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.OpenFileDialog { Multiselect = false, Filter = "Image Files (*.png,)|*.png*|JPEG (*.jpg,)|*.jpg*" };
            if (DataContext is ViewCreateVM vm && dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                vm.BackgroundImageByteArray = System.IO.File.ReadAllBytes(dlg.FileName);
            }
        }

        private void ButtonClearBackground_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is ViewCreateVM vm)
            {
                vm.BackgroundImageByteArray = null;
            }
        }
    }
}
