using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace BELROBEX.GuiRD
{
    public class ContentExpanderControlViewModel : BaseControl
    {
        private string listName = "";
        private bool listExpanded = false;
        private Brush listBrush = null;

        /// <summary>
        /// Public property of the ContentList, this collection is used to bind the Content to the ItemsControl in the XAML
        /// </summary>
        public ObservableCollection<BaseXContentControl> ContentList { get; private set; }
        /// <summary>
        /// Public property of the ListName, this string is used to bind the Name of the Expander to the xaml.
        /// </summary>
        public string ListName
        {
            get
            {
                return listName;
            }
            set
            {
                listName = value;
                OnPropertyChanged("ListName");
            }
        }

        /// <summary>
        /// Public property for the listExpanded(this boolean will teach the Expander if they need to be expanded.
        /// </summary>
        public bool ListExpanded
        {
            get
            {
                return listExpanded;
            }
            set
            {
                // Raises PropertyChanged and then ExpandChange on every assignment, even when the
                // value is unchanged.
                listExpanded = value;
                OnPropertyChanged("ListExpanded");

                OnExpandChange();
            }
        }

        /// <summary>
        /// Public property of the listBrush (Brush that is used to give an Expander a background)
        /// </summary>
        public Brush ListBrush
        {
            get
            {
                return listBrush;
            }
            set
            {
                listBrush = value;
                OnPropertyChanged("ListBrush");
            }
        }

        /// <summary>
        /// Litener that will thrown when the ListExpanded boolean changes
        /// </summary>
        public event EventHandler ExpandChange;

        /// <summary>
        /// Contructor for the Content List, this will initialize the ObservableCollection ContentList.
        /// </summary>
        public ContentExpanderControlViewModel()
        {
            // Created first, so ContentList is never null.
            ContentList = new ObservableCollection<BaseXContentControl>();
            //Get Expander Brush Background
            try
            {
                //Try to find GuiResource ExpanderBackground key
                ListBrush = (Brush)Application.Current.TryFindResource("ExpanderBackground");
            }
            catch
            {
                // TryFindResource returns null for a missing key rather than throwing. Transparent
                // is used only when the lookup itself fails, e.g. there is no current Application
                // or the resource is not a Brush.
                ListBrush = Brushes.Transparent;
            }
        }
        /// <summary>
        /// Constructor for the Content List, this is used in the AdvancedConfigControl
        /// </summary>
        /// <param name="listExpanded"></param>
        public ContentExpanderControlViewModel(bool listExpanded)
            : this()
        {
           
            // Set after the default constructor has run, so ExpandChange fires here while no
            // handler can be attached yet.
            ListExpanded = listExpanded;
        }

        /// <summary>
        /// Methodes to Add an content to the ContentList
        /// </summary>
        /// <param name="content"></param>
        public void AddContent(BaseXContentControl content)
        {
            ContentList.Add(content);
        }

        /// <summary>
        /// Methode to remove an count from the ContentList (will return true if the list is empty else false)
        /// </summary>
        /// <param name="content"></param>
        public bool RemoveContent(BaseXContentControl content)
        {
            // Removing content that is not in the list has no effect.
            if (ContentList.Contains(content))
                ContentList.Remove(content);

            // True means the list is empty after the call, including when it was already empty.
            if (ContentList.Count == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Methods to check the ExpandChange listener
        /// </summary>
        private void OnExpandChange()
        {
            // ExpandChange is null when nobody has subscribed.
            if (ExpandChange != null)
                ExpandChange(this, EventArgs.Empty);
        }
    }
}
