/*
 * View model for one docked document tab, holding its caption, names, tooltip, image, content and
 * alarm, close and selection flags. Most setters raise PropertyChanged so bound UI refreshes.
 * Setting MyCaption also notifies the derived MyEscapedCaption.
 */
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Docking;
using BELROBEX.EvveLia;

namespace EvveLia
{
    public class DocumentViewModel : DependencyObject, INotifyPropertyChanged
    {
        string myCaption;
        string displayName;
        string tooltip;
        MiniAppVM myContent;
        string image;
        bool myAllowClose;
        bool inAlarm;
        bool selected;
        
        /// <summary>
        /// Plain auto-property: changing it raises no PropertyChanged, so bindings to it do not
        /// refresh.
        /// </summary>
        public BaseLayoutItem ItsItem { get; set; }
        public bool InAlarm { get { return inAlarm; } set {inAlarm = value; this.OnPropertyChanged("InAlarm");}}
        public bool MySelected { get { return selected; } set { selected = value; this.OnPropertyChanged("MySelected"); } }
        public Brush MySelectedColor { get { return selectedColor; } set { selectedColor = value; this.OnPropertyChanged("MySelectedColor"); } }
        /// <summary>
        /// Starts transparent and is separate from DefaultSelectedColor, which nothing here copies
        /// into it.
        /// </summary>
        Brush selectedColor = Brushes.Transparent;
        /// <summary>
        /// Like ItsItem, it raises no PropertyChanged when set.
        /// </summary>
        public Brush DefaultSelectedColor { get; set; }
        public bool MyAllowClose { get { return myAllowClose; } set { myAllowClose = value; this.OnPropertyChanged("MyAllowClose"); } }
        /// <summary>
        /// MyEscapedCaption is computed from myCaption, so both names are raised here or bindings
        /// to the escaped form go stale.
        /// </summary>
        public string MyCaption { get { return myCaption; } set { myCaption = value; this.OnPropertyChanged("MyCaption"); this.OnPropertyChanged("MyEscapedCaption"); } }
        /// <summary>
        /// Removes every character outside ASCII letters and digits, e.g. "Pump #2 (A)" becomes
        /// "Pump2A". Before MyCaption is set, myCaption is null and Replace throws.
        /// </summary>
        public string MyEscapedCaption { get { Regex rgx = new Regex("[^a-zA-Z0-9]"); return rgx.Replace(myCaption, ""); } }
        public string DisplayName { get { return displayName; } set { displayName = value; this.OnPropertyChanged("DisplayName"); } }
        public string ToolTip { get { return tooltip; } set { tooltip = value; this.OnPropertyChanged("ToolTip"); } }
        public string CaptionImage { get { return image; } set { image = value; this.OnPropertyChanged("CaptionImage"); } }
        public MiniAppVM MyContent { get { return myContent; } set { myContent = value; this.OnPropertyChanged("MyContent"); } }

        public DocumentViewModel()
        {
            this.DefaultSelectedColor = Brushes.Transparent;
            // Passes this instance and the name "DocumentHost" to MVVMHelper.SetTargetName.
            MVVMHelper.SetTargetName(this, "DocumentHost");
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so the check skips raising it.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion // INotifyPropertyChanged
    }
}
