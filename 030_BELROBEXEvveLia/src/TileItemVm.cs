/*
 * Backs a dashboard tile whose display state is exposed as properties that raise change
 * notifications: texts, colours, image, size and the visibility of up to four extra buttons. The
 * main click runs the supplied command only if a rights check passes at click time; otherwise it
 * shows a translated message box. The four button commands run without that check. CheckIsEnabled
 * applies the same rights check to IsEnabled, which in turn sets the image opacity. ForceEnable or
 * ForceDisable can short-circuit the check; otherwise it asks the user-management service for a
 * claim on the tile's privilege for the current session.
 */
namespace BELROBEX.EvveLia
{
    /// <summary>ViewModel for a tile.</summary>
    public class TileItemVM : GuiRD.BaseControl
    {
        #region variables

        private string header = string.Empty;
        private string imageSource = string.Empty;
        private string upperRightText1 = string.Empty;
        private string upperRightText2 = string.Empty;
        private string lowerLeftText1 = string.Empty;
        /// <summary>
        /// Starts false, matching the 0.6 default of imageOpacity, until CheckIsEnabled or the
        /// IsEnabled setter changes it.
        /// </summary>
        private bool isEnabled = false;
        private DevExpress.Xpf.LayoutControl.TileSize tileSize = DevExpress.Xpf.LayoutControl.TileSize.Small;
        /// <summary>
        /// 0.6 is the dimmed opacity; IsEnabled switches between this value and 1.0.
        /// </summary>
        private double imageOpacity = 0.6;
        private System.Windows.Media.Brush backColor;
        private System.Windows.Visibility triangleVisibility = System.Windows.Visibility.Hidden;
        private string upperRightColor1;
        private string upperRightColor2;
        private string lowerLeftColor1;
        private bool button1Visible = false;
        private bool button2Visible = false;
        private bool button3Visible = false;
        private bool button4Visible = false;
        private System.Windows.Media.Stretch imageStretch = System.Windows.Media.Stretch.None;
        /// <summary>
        /// Action run by the main click through Start; the four button actions are optional and may
        /// stay null.
        /// </summary>
        private System.Action command = null;
        private System.Action button1command = null;
        private System.Action button2command = null;
        private System.Action button3command = null;
        private System.Action button4command = null;
        /// <summary>
        /// Privilege handed to the user-management claim lookup in CheckUserRights.
        /// </summary>
        private BELROBEX.Common.Security.StaticPrivileges privilege;

        #endregion variables

        #region properties
        public double ImageOpacity
        {
            get { return imageOpacity; }
            set
            {
                imageOpacity = value;
                OnPropertyChanged("ImageOpacity");
            }
        }

        public System.Windows.Media.Stretch ImageStretch
        {
            get { return imageStretch; }
            set
            {
                imageStretch = value;
                OnPropertyChanged("ImageStretch");
            }
        }


        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }


        public string UpperRightColor1
        {
            get { return upperRightColor1; }
            set
            {
                upperRightColor1 = value;
                OnPropertyChanged("UpperRightColor1");
            }
        }




        /// <summary>Gets the command for the CommandButton.</summary>
        /// <value>The linking command.</value>
        public System.Windows.Input.ICommand ClickedCommand
        {
            // Each read builds a new RelayCommand bound to Start; the setter discards the assigned
            // value and only raises a change notification.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Start); }
            set
            {
                OnPropertyChanged("ClickedCommand");
            }
        }

        public System.Windows.Input.ICommand Button1ClickedCommand
        {
            // Routes to ButtonClickedCommand with id 1; buttons 2 to 4 follow the same pattern
            // with their own ids.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => ButtonClickedCommand(1)); }
            set
            {
                OnPropertyChanged("Button1ClickedCommand");
            }
        }
        public System.Windows.Input.ICommand Button2ClickedCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => ButtonClickedCommand(2)); }
            set
            {
                OnPropertyChanged("Button2ClickedCommand");
            }
        }
        public System.Windows.Input.ICommand Button3ClickedCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => ButtonClickedCommand(3)); }
            set
            {
                OnPropertyChanged("Button3ClickedCommand");
            }
        }
        public System.Windows.Input.ICommand Button4ClickedCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => ButtonClickedCommand(4)); }
            set
            {
                OnPropertyChanged("Button4ClickedCommand");
            }
        }

        public string UpperRightColor2
        {
            get { return upperRightColor2; }
            set
            {
                upperRightColor2 = value;
                OnPropertyChanged("UpperRightColor2");
            }
        }
        public string LowerLeftColor1
        {
            get { return lowerLeftColor1; }
            set
            {
                lowerLeftColor1 = value;
                OnPropertyChanged("LowerLeftColor1");
            }
        }
        public string UpperRightText1
        {
            get { return upperRightText1; }
            set
            {
                upperRightText1 = value;
                OnPropertyChanged("UpperRightText1");
            }
        }

        public string UpperRightText2
        {
            get { return upperRightText2; }
            set
            {
                upperRightText2 = value;
                OnPropertyChanged("UpperRightText2");
            }
        }

        public bool Button1Visible
        {
            get { return button1Visible; }
            set
            {
                button1Visible = value;
                OnPropertyChanged("Button1Visible");
            }
        }
        /// <summary>
        /// Plain auto-property, so changing it raises no notification.
        /// </summary>
        public MiniAppVM.Enum_MiniApp MiniAppType { get; set; }


        public bool Button2Visible
        {
            get { return button2Visible; }
            set
            {
                button2Visible = value;
                OnPropertyChanged("Button2Visible");
            }
        }
        public bool Button3Visible
        {
            get { return button3Visible; }
            set
            {
                button3Visible = value;
                OnPropertyChanged("Button3Visible");
            }
        }
        public bool Button4Visible
        {
            get { return button4Visible; }
            set
            {
                button4Visible = value;
                OnPropertyChanged("Button4Visible");
            }
        }

        public string LowerLeftText1
        {
            get { return lowerLeftText1; }
            set
            {
                lowerLeftText1 = value;
                OnPropertyChanged("LowerLeftText1");
            }
        }
        public string ImageSource
        {
            get { return imageSource; }
            set
            {
                imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }
        public string LockImageSource
        {
            // Fixed relative path, neither stored nor notified.
            get { return @"../Icons/lock.png"; }
        }
        /// <summary>
        /// Only read by CheckUserRights; setting either flag changes IsEnabled only after
        /// CheckIsEnabled runs again, and ForceEnable wins if both are true.
        /// </summary>
        public bool ForceDisable { get; set; } = false;
        public bool ForceEnable { get; set; } = false;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;

                // Setting ImageOpacity raises its own notification, so the image brightens to 1.0
                // or dims to 0.6 together with IsEnabled.
                if (isEnabled)
                {
                    ImageOpacity = 1.0;
                }
                else
                {
                    ImageOpacity = 0.6;
                }
                OnPropertyChanged("IsEnabled");
            }
        }

        public DevExpress.Xpf.LayoutControl.TileSize TileSize
        {
            get { return tileSize; }
            set
            {
                tileSize = value;
                OnPropertyChanged("TileSize");
            }
        }

        public System.Windows.Point TileCenter
        {
            get
            {
                // center of the tile (75;75)
                System.Windows.Point result = new System.Windows.Point(75, 75);
                return result;
            }
        }

        /// <summary>Gets the BackColor for the CommandButton.</summary>
        /// <value>The background brush.</value>
        public System.Windows.Media.Brush BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                OnPropertyChanged("BackColor");
            }
        }

        /// <summary>Gets the TriangleVisiblity for the Element.</summary>
        /// <value>The visibility of the triangle.</value>
        public System.Windows.Visibility TriangleVisibility
        {
            get { return triangleVisibility; }
            set
            {
                triangleVisibility = value;
                OnPropertyChanged("TriangleVisibility");
            }
        }
        #endregion properties

        #region constructors
        /// <summary>Initializes a new instance of the TileItemVM class.</summary>
        /// <param name="header">The header of the TileItemVM.</param>
        /// <param name="imageSource">The imageSource for the TileItemVM.</param>
        /// <param name="command">The command of the dedicated button.</param>
        public TileItemVM(string header, System.Windows.Media.Brush backColor, string imageSource, System.Action command, BELROBEX.Common.Security.StaticPrivileges privilege, MiniAppVM.Enum_MiniApp miniAppType,
            System.Action button1command = null, System.Action button2command = null, System.Action button3command = null, System.Action button4command = null)
        {
            // Header, image and back colour go straight to the fields, so no change notifications
            // are raised for them while constructing.
            this.imageSource = imageSource;
            this.backColor = backColor;
            this.header = header;
            // Color.ToString gives the ARGB hex form, so all three text colours start as
            // "#FF000000".
            UpperRightColor1 = System.Windows.Media.Colors.Black.ToString();
            UpperRightColor2 = System.Windows.Media.Colors.Black.ToString();
            LowerLeftColor1 = System.Windows.Media.Colors.Black.ToString();
            // Re-applies the field defaults through the properties, which also raises their
            // notifications.
            TileSize = DevExpress.Xpf.LayoutControl.TileSize.Small;
            ImageStretch = System.Windows.Media.Stretch.None;
            this.command = command;
            this.button1command = button1command;
            this.button2command = button2command;
            this.button3command = button3command;
            this.button4command = button4command;
            this.privilege = privilege;
            MiniAppType = miniAppType;
        }
        #endregion constructors

        /// <summary>
        /// Not called by the constructor, so a new tile stays disabled at opacity 0.6 until this
        /// runs.
        /// </summary>
        public void CheckIsEnabled()
        {

            if (CheckUserRights())
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
            }
        }
        private bool CheckUserRights()
        {
            // Order matters: ForceEnable is tested first, so it overrides ForceDisable.
            if (ForceEnable) return true;
            if (ForceDisable) return false;
            // Without a user cookie the check falls through to false.
            if (GUIModel.Statics.UserCookie != null)
            {
                BELROBEX.UserManagement.StaticPrivilege privilege = new UserManagement.StaticPrivilege(this.privilege);
                BELROBEX.Common.MethodResult mr;
                // Asks the user-management service, keyed by the session id, for a claim on the
                // tile's privilege; mr reports whether the call succeeded.
                BELROBEX.UserManagement.Claim myClaim = GUIModel.Statics.IWCF_UM.GetClaim(GUIModel.Statics.UserCookie.SessionId, privilege, out mr);

                // Rights are granted only when the call succeeds and no claim comes back; a failed
                // call or any returned claim leads to false.
                if (System.Convert.ToBoolean(mr.Success) && myClaim == null)
                { return true; }
            }
            return false;
        }
        private void Start()
        {
            // Rights are checked again at click time, so a tile still shown as enabled is blocked
            // if the check now fails.
            if (CheckUserRights())
            { command(); }
            else
            {
                // Message and title come from the Dashboard translation keys, shown with an OK
                // button and the Hand icon.
                DevExpress.Xpf.Core.DXMessageBox.Show(GuiRD.GuiTranslation.Translate("InsufficientRights", GuiRD.ModuleType.Dashboard), GuiRD.GuiTranslation.Translate("InsufficientRightsTitle", GuiRD.ModuleType.Dashboard), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        private void ButtonClickedCommand(int buttonId)
        {
            // Ids outside 1 to 4, and buttons whose command is null, do nothing; unlike Start, no
            // rights check is made here.
            if (buttonId == 1 && button1command != null) { button1command(); }
            if (buttonId == 2 && button2command != null) { button2command(); }
            if (buttonId == 3 && button3command != null) { button3command(); }
            if (buttonId == 4 && button4command != null) { button4command(); }
        }
    }
}
