/*
 * Backs one monitoring table whose visibility follows whether its collection has rows. Its check
 * state behaves like a single choice shared with other tables through a static selected key.
 * Checking a table stores its key there and raises TableChecked, and a table built later with that
 * key starts checked. The reported check state also requires the table to be visible.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

 

namespace BELROBEX.EvveLia.ViewModel.UserControls
{
    public class Monitoring : INotifyPropertyChanged
    {
        #region fields
        private bool isVisible;
        ObservableCollection<ElementPropertyRowTag> collection;
        private FollowMe itsFollowMe;
        private bool isChecked;
        private string key;
        /// <summary>
        /// Static, so it is shared by every Monitoring instance and holds the key of the table
        /// checked most recently.
        /// </summary>
        private static string selectedKey;
        #endregion
        #region properties
        public Monitoring(string key)
        {
            this.key = key;
            // A null or empty key never starts checked, even if the stored key matches it.
            if (!(string.IsNullOrEmpty(key)) && (selectedKey == key))
                isChecked = true;
        }
        public ObservableCollection<ElementPropertyRowTag> Collection
        {
            get { return collection; }
            set
            {
                collection = value;
                // A null or empty collection hides the table; only this setter updates visibility.
                IsVisible = (value != null) && (value.Count > 0);
                OnPropertyChanged("Collection");
            }
        }

        public FollowMe ItsFollowMe
        {
            get { return itsFollowMe; }
            set { itsFollowMe = value; }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set 
            { 
                isVisible = value;
                OnPropertyChanged("IsVisible");
                // IsChecked reads isVisible, so its notification is raised here as well.
                OnPropertyChanged("IsChecked");
            }
        }
        public bool IsChecked
        {
            set
            {
                // Checking the table that already holds the selected key does nothing, so
                // TableChecked does not fire twice.
                if (value && (key == selectedKey))
                    return;
                // Unchecking clears only this instance's flag; selectedKey keeps its value.
                isChecked = value;
                if (isChecked)
                {
                    selectedKey = key;
                    // TableChecked fires before the IsChecked notification.
                    OnTableChecked();
                }
                OnPropertyChanged("IsChecked");
            }
            get { return isChecked && isVisible; }
        }

        #endregion

        public event EventHandler TableChecked;
        protected virtual void OnTableChecked()
        {
            if (TableChecked != null)
            {
                TableChecked(this, new EventArgs());
            }
        }


        #region INotifyProperty Members
        // members
        public event PropertyChangedEventHandler PropertyChanged;

        // methods
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
