/*
 * Routes requests to the view models behind each mini-app and enforces the privilege needed to
 * open one. View models register under their navigator interface. GetNavigator returns the
 * registered one, or first tries to open the owning mini-app so that it can register. Opening a
 * mini-app asks the user management service for a claim on its privilege and is refused in LNM
 * mode where the mini-app is unavailable. The NavigateTo methods pick a navigator, select the
 * target and then show the mini-app, logging any failure to the alarm tracer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using ModuleType = BELROBEX.GuiRD.ModuleType;

namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    /// <summary>
    /// Innehåller privilegiehanteringen!!
    /// </summary>
    public class Navigator
    {
        const int ModuleIdInventoryManager = 4;// HardCoded beacuse the package is not usable in gui
        /// <summary>
        /// Alarm code of the version alarm within the inventory manager module; see
        /// NavigateToAlarmSource.
        /// </summary>
        const int AlarmIdVersionAlarm = 2;
        
        private readonly IAppInterface mainWindowVM;
        /// <summary>
        /// Holds one navigator per interface type; a later Register for the same type replaces the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<Type, INavigator> registeredViewmodels = new Dictionary<Type, INavigator>();

        /// <summary>
        /// Navigator interfaces that belong to a mini-app, each with the mini-app to show and the
        /// privilege checked before showing it. Types not listed here are never shown by ShowView.
        /// </summary>
        private readonly Dictionary<Type, Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>> registeredMiniapps =
            new Dictionary<Type, Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>>
            {
                {typeof (IAlarmVMNavigator), new Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>(MiniAppVM.Enum_MiniApp.MiniApp_Alarm, StaticPrivileges.View_Active_alarms)},
                {typeof (IDCNVMNavigator), new Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>(MiniAppVM.Enum_MiniApp.MiniApp_DCN, StaticPrivileges.DCN_Configuration)},
                {typeof (IDownLoadVMNavigator), new Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>(MiniAppVM.Enum_MiniApp.MiniApp_DownLoad, StaticPrivileges.Software_Downloading) },
                {typeof (IEquipmentVMNavigator), new Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>(MiniAppVM.Enum_MiniApp.MiniApp_Equipment, StaticPrivileges.Network_Hardware_Configuration)},
                {typeof (INetworkVMNavigator), new Tuple<MiniAppVM.Enum_MiniApp, StaticPrivileges>(MiniAppVM.Enum_MiniApp.MiniApp_Network, StaticPrivileges.View_Network)},
            };
        

        public Navigator(IAppInterface mainWindowVM)
        {
            this.mainWindowVM = mainWindowVM;
        }

        public void Register<T>(T viewModel) where T : INavigator
        {
            // The key is the static type argument T, not the runtime type of viewModel, so callers
            // must register under the navigator interface.
            registeredViewmodels[typeof(T)] = viewModel;
        }

        /// <summary>
        /// Only unregister if the code is running on the UI thread
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="viewModel"></param>
        public void UnRegister<T>( T viewModel) where T : INavigator
        {
            if (Application.Current != null && Application.Current.Dispatcher.Thread == Thread.CurrentThread)
            {
                // Removes by type alone, so whichever instance is registered under T is dropped,
                // not necessarily viewModel.
                registeredViewmodels.Remove(typeof(T));
            }
        }

        /// <summary>
        /// Shows view no navigation.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private void ShowView<T>()
        {
            Type type = typeof(T);
            // Types that are not listed return without any message.
            if (registeredMiniapps.ContainsKey(type))
            {
                StaticPrivilege privilege = new StaticPrivilege(registeredMiniapps[type].Item2);
                MethodResult result;
                Claim claim = Statics.IWCF_UM.GetClaim(Statics.UserCookie.SessionId, privilege, out result);

                // A failed service call and a non-null claim both end here, with the no-access
                // message and nothing shown.
                if (!result.Success || claim != null)
                {
                    DXMessageBox.Show(Application.Current.MainWindow,
                        GuiTranslation.Translate("MiniappNoAccessRightsText", ModuleType.MainApp),
                        GuiTranslation.Translate("MiniappNoAccessRightsCaption", ModuleType.MainApp),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // Even when access is granted, LNM mode blocks mini-apps whose enum value reports
                // them as unavailable there.
                if (mainWindowVM.LnmMode && !registeredMiniapps[type].Item1.AvailableInLnmMode())
                {
                    DXMessageBox.Show(Application.Current.MainWindow,
                        GuiTranslation.Translate("MiniappNotAvailableInLnmModeText", ModuleType.MainApp),
                        GuiTranslation.Translate("MiniappNotAvailableInLnmModeCaption", ModuleType.MainApp),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                mainWindowVM.ShowMiniApp(registeredMiniapps[type].Item1);
            }
        }

        /// <summary>
        /// Returns the registered navigator cast to T; a null entry counts as unregistered.
        /// </summary>
        public T GetNavigator<T>() where T : INavigator
        {
            Type type = typeof(T);

            if (!registeredViewmodels.ContainsKey(type) || registeredViewmodels[type] == null)
            {
                // If showing the mini-app registers its view model, the second check finds it.
                // Otherwise, including when access was refused, ArgumentException is thrown.
                ShowView<T>();
                if (!registeredViewmodels.ContainsKey(type) || registeredViewmodels[type] == null)
                {
                    throw new ArgumentException("The interface " + typeof(T).Name + "doesn't have a viewmodel that registers itself in the Navigator!");
                }
            }

            return (T)registeredViewmodels[type];
        }


        /// <summary>
        /// Always wait for the method to return before navigating. Let it select something. don't always use null.
        /// </summary>
        /// <param name="alarmId"></param>
        public void NavigateToAlarm(int alarmId)
        {
            try
            {
                // Navigation runs before the mini-app is shown, so the selection is made first.
                // Exceptions, including a missing navigator, are only logged.
                GetNavigator<IAlarmVMNavigator>().NavigateToAlarm(alarmId);
                ShowView<IAlarmVMNavigator>();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Alarms, TracingLevel.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Always wait for the method to return before navigating. Let it select something. don't always use null.
        /// </summary>
        /// <param name="alarm"></param>
        public void NavigateToAlarmSource(AlarmModel alarm)
        {
            // A null alarm does nothing; a null ElementAddress on an alarm from another module
            // throws and is logged below.
            if (alarm == null)
                return;
           
            try
            {
                //Exception for Version Alarm because we want it to open in Download MiniApp
                if (alarm.AlarmCode != null &&  alarm.AlarmCode.ModuleId == ModuleIdInventoryManager && alarm.AlarmCode.Code == AlarmIdVersionAlarm)
                {
                    // An inventory manager alarm with the version alarm code goes to the Download
                    // mini-app. Any other inventory manager alarm goes to DCN, before address
                    // types are considered.
                    GetNavigator<IDownLoadVMNavigator>().NavigateToElement(alarm.ElementAddress);
                    ShowView<IDownLoadVMNavigator>();
                }
                //Some Inventory Manager alarms should be opened in the DCN MiniApp
                else if (alarm.AlarmCode != null && alarm.AlarmCode.ModuleId == ModuleIdInventoryManager)
                {
                    GetNavigator<IDCNVMNavigator>().NavigateToElement(alarm.ElementAddress);
                    ShowView<IDCNVMNavigator>();
                }
                else if (alarm.ElementAddress.AddressType == AddressType.ServiceAddress)
                {
                    //Its not a element that resides in the equipment tree
                    GetNavigator<INetworkVMNavigator>().NavigateToElement(alarm.ElementAddress);
                    ShowView<INetworkVMNavigator>();
                }
                else if (alarm.ElementAddress.AddressType == AddressType.ExternalLanAddress)
                {
                    //Its not a element that resides in the equipment tree
                    GetNavigator<INetworkVMNavigator>().NavigateToElement(alarm.ElementAddress);
                    ShowView<INetworkVMNavigator>();
                }
                else
                {
                    // Service and external LAN addresses go to the Network mini-app above, and
                    // every other address type lands in Equipment.
                    GetNavigator<IEquipmentVMNavigator>().NavigateToElement(alarm.ElementAddress);
                    ShowView<IEquipmentVMNavigator>();
                }

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Alarms, TracingLevel.Error, ex.ToString());
            }
        }
    }
}
