/*
 * Presents the add-on mini-app by keeping two lists of add-on view models: every add-on the GUI
 * add-on factory returns, and the subset currently marked visible. The first Load fills the full
 * list once and initialises each add-on's view model. Every Load, including reloads, brings the
 * visible list in line with each add-on's visibility. OnDispose disposes every collected add-on
 * view model before the base class cleans up.
 */
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class AddonsVM : MiniAppVM
    {
        public ObservableCollection<AddonViewModel> AllAddons { get; private set; } = new ObservableCollection<AddonViewModel>();
        public ObservableCollection<AddonViewModel> VisibleAddons { get; private set; } = new ObservableCollection<AddonViewModel>();

        public AddonsVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            :base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Addons;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);  
        }

        /// <summary>
        /// On a reload the add-ons are not fetched again, so a reload only refreshes visibility and
        /// enabled state.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (!alreadyLoaded)
            {
               var allAddons = Statics.GuiAddonFactory.GetAllAddons();

                foreach(var addon in allAddons)
                {
                    addon.InitViewModel();
                    AllAddons.Add(addon.ViewModel);
                }      
            }
              
            UpdateVisibleAddons();

            return true;
        }

        protected override void OnDispose()
        {
            try
            {
                // An exception from any add-on skips the remaining add-ons and base.OnDispose, and
                // is only logged.
                foreach(var addon in AllAddons)
                {
                    addon.Dispose();
                }
                base.OnDispose();
            }
            catch (System.Exception exc)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, exc);
            }
        }

        /// <summary>
        /// Newly visible add-ons are appended, so order can drift from AllAddons: with [A,B,C] and
        /// visible [A,C], B turning visible gives [A,C,B].
        /// </summary>
        private void UpdateVisibleAddons()
        {
            foreach (var addon in AllAddons)
            {
                if (addon.IsAddonVisible && !VisibleAddons.Contains(addon))
                {
                    VisibleAddons.Add(addon);
                }
                else if (!addon.IsAddonVisible && VisibleAddons.Contains(addon))
                {
                    VisibleAddons.Remove(addon);
                }

                // Raised for every add-on, visible or not, so bindings re-read IsAddonEnabled on
                // each Load.
                addon.OnPropertyChanged("IsAddonEnabled");
            }
        }
    }
}
