/*
 * Holds one card type with the nodes that share a version for it, and offers a command that asks
 * the owning download view model to reload its data. The card type raises a change only when its
 * value actually changes. The node list is created once and never replaced, so bindings follow
 * edits made to it in place.
 */
using System;
using System.ComponentModel;

using GalaSoft.MvvmLight.Command;

 
using System.Windows.Input;
 
 

namespace BELROBEX.EvveLia.ViewModel.Download

{
    public class SameTypeSameVersionConflict : INotifyPropertyChanged
    {
        private string         cardType;
        /// <summary>
        /// Created with the object and only read afterwards; callers fill or clear this list
        /// instead of swapping it.
        /// </summary>
        private BindingList<NodeContainer> nodesWithSameVersion = new BindingList<NodeContainer>();
        
        private ICommand cmdRefreshAll = null;
        private DownLoadVM downLoadVM;
   
        public SameTypeSameVersionConflict(DownLoadVM downLoadVM)
        {
            this.downLoadVM = downLoadVM;
        }
        
        private void OnDispose()
        {
        }
        
        public string CardType
        {
            get
            {
                return cardType;
            }
            set
            {
                if (cardType == value) return;
                cardType = value;
                OnPropertyChanged("CardType");
            }
        }

        public BindingList<NodeContainer> NodesWithSameVersion
        {
            get { return nodesWithSameVersion; }
        }

        public ICommand RefreshAll
        {
            get
            {
                // The command is built on first read and the same instance is returned after that.
                return cmdRefreshAll ?? (cmdRefreshAll = new RelayCommand(RefreshAllHandler));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void RefreshAllHandler()
        {
            try
            {
                // Any exception thrown by the manual refresh is caught here and goes no further
                // than this handler.
                downLoadVM.RefreshDataManual();
            }
            catch (Exception)
            {
            }
        }
    }
}
