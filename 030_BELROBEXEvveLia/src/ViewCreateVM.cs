using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The dialog (ViewCreate) that names a new layout or group, or renames one, with its background picture.
    /// </summary>
    public class ViewCreateVM : BaseControl
    {
        private string viewName;
        private byte[] backgroundImageByteArray;

        /// <summary>
        /// modify: the dialog changes an existing view, whose name and background it starts from.
        /// </summary>
        public ViewCreateVM(string viewName, byte[] backgroundImageByteArray = null, bool modify = false)
        {
            this.viewName = viewName;
            this.backgroundImageByteArray = backgroundImageByteArray;
            Modify = modify;
        }

        public bool Modify { get; private set; }

        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; OnPropertyChanged(); }
        }

        public byte[] BackgroundImageByteArray
        {
            get { return backgroundImageByteArray; }
            set { backgroundImageByteArray = value; OnPropertyChanged(); }
        }
    }
}
