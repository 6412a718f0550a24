/*
 * View model for the MiniApp_Oam mini-app. It hosts a CounterControlVM in Monitor mode, which is
 * created once in the constructor and exposed through a change-notifying property. Load calls
 * Subscribe only on the first load. On disposal the counter control is told that the mini-app
 * closed before base cleanup runs, and any exception is logged as a warning instead of being
 * thrown. Element update and name-change notifications that arrive on another thread are passed to
 * the WPF dispatcher thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class OamVM : MiniAppVM, IViewModelUpdate
    {
        private CounterControlVM counterUserControl;

        public CounterControlVM CounterUserControl
        {
            get { return counterUserControl; }
            // The private setter raises PropertyChanged so that bindings see the control created
            // in the constructor.
            private set
            {
                counterUserControl = value;
                OnPropertyChanged("CounterUserControl");
            }
        }

        public OamVM(IAppControlFactory mainFactory, IAppInterface appInterface) :
            base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Oam;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
            CounterUserControl = new CounterControlVM() { Mode = CounterControlMode.Monitor };

        }

        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }

            Subscribe();

            return true;
        }

        protected override void OnDispose()
        {
            try
            {
                // MiniAppClosed runs before base.OnDispose. An exception from either is caught
                // below, so disposal does not pass an error to the caller.
                CounterUserControl?.MiniAppClosed();
                
                base.OnDispose();

            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        #region Handle Changed Element 
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        public void ElementUpdated(IElement element)
        {
            // A call from a non-UI thread is queued with BeginInvoke and returns at once, while on
            // the UI thread UpdateElement runs synchronously. In both cases element.Parent is read
            // on the calling thread.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, element);
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }

        public void ElementNameChanged(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // The delegate type selects the two-argument ElementNameChanged overload, so the
                // queued call does not re-enter this method.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ElementNameChangedDelegate(ElementNameChanged), element.Parent, element);
            }
            else
            {
                ElementNameChanged(element.Parent, element);
            }
        }

        public void Subscribe()
        {
            
        }

        public void UnSubscribe()
        {
            
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
            // ignore
        }

        public void UpdateElement(IElement parentElement, IElement childElement)
        {
            
        }

        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            
        }
        #endregion

    }
}
