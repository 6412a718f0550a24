/*
 * Hosts the inventory mini app by finding an externally provided mini app whose name matches the
 * inventory enum value, loading it on demand and exposing its view model for binding. Load loads
 * the entry only when it has no view model yet, and merges its resource dictionary into the
 * application resources. Closing routes disposal onto the UI dispatcher thread, and disposal
 * releases the external view model before the base cleanup. Of the update-interface members, only
 * the name-change notification does anything, and it only logs.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace BELROBEX.EvveLia
{
    public class InventoryVM : MiniAppVM, IViewModelUpdate
    {
        private ExternalMiniAppViewModel externalMiniAppVM;

        public ExternalMiniAppViewModel ExternalMiniAppVM
        {
            get => externalMiniAppVM;
            // Raising the change notification lets bindings react when the hosted view model is
            // set by Load or cleared on disposal.
            private set { externalMiniAppVM = value; OnPropertyChanged("ExternalMiniAppVM"); }
        }

        public InventoryVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Inventory;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
        }

        protected override bool Load(bool alreadyLoaded)
        {
            using (new OverrideCursor(Cursors.Wait))
            {
                // Repeat loads return at once, while the using block still shows and then restores
                // the wait cursor.
                if (alreadyLoaded)
                    return true;

                var extenalMiniApps = Statics.GuiExternalMiniAppFactory.GetAllExternalMiniApps();
                var loadMiniApp = extenalMiniApps.FirstOrDefault(eMA => eMA.Name == Enum_MiniApp.MiniApp_Inventory.ToString());
                // When no external mini app matches, nothing is bound and Load still reports
                // success.
                if (loadMiniApp != null)
                {
                    if (loadMiniApp.ViewModel == null)
                    {
                        loadMiniApp.LoadMiniApp();
                    }

                    ExternalMiniAppVM = loadMiniApp.ViewModel;

                    var dic = Application.Current.Resources;
                    // The Contains check stops repeated loads from merging the same dictionary
                    // twice.
                    if (!dic.MergedDictionaries.Contains(loadMiniApp.ResourceDictionary))
                    {
                        dic.MergedDictionaries.Add(loadMiniApp.ResourceDictionary);
                    }
                }
            }

            return true;
        }

        protected override void OnDispose()
        {
            try
            {
                // If Dispose throws, the reference is not cleared, base.OnDispose is skipped, and
                // the exception is only logged.
                ExternalMiniAppVM?.Dispose();
                ExternalMiniAppVM = null;
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override void OnClose(bool closeByCode)
        {
            try
            {
                // From a non-UI thread, disposal is queued asynchronously, so OnClose returns
                // before it runs.
                if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        OnDispose();
                        return;
                    }));
                }
                else
                {
                    OnDispose();
                }
            }
            catch (Exception)
            {
            }
        }

        #region IViewModelUpdate
        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Inventiry miniapp: ElementNameChanged {0}", element.ElementAddress.ToString());
        }

        public void ElementUpdated(IElement element)
        {
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        public void Subscribe()
        {
        }

        public void UnSubscribe()
        {
        }
        #endregion

    }
}
