using System.Collections.Generic;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using Enum_MiniApp = BELROBEX.EvveLia.MiniAppVM.Enum_MiniApp;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;

namespace BELROBEX.GuiRD {
    /// <summary>
    /// Contract of the main shell: login, language, docked sub-applications, layout and alarm
    /// navigation.
    /// </summary>
    public interface IAppInterface
    {
        void ShowMiniApp(Enum_MiniApp involvedMiniApp);
        void Shutdown();
        void ShowLogonScreen();
        void StartGuiModel();
        /// <summary>
        /// Miniapps listed in excludeMiniApps stay open.
        /// </summary>
        void CloseAllMiniApps(List<Enum_MiniApp> excludeMiniApps);
        /// <summary>
        /// Returns the open sub-applications as enum values; GetAllOpenMiniAppVMs returns their
        /// view models.
        /// </summary>
        List<Enum_MiniApp> GetAllOpenMiniApps();
        List<MiniAppVM> GetAllOpenMiniAppVMs();
        /// <summary>
        /// Calling with no argument passes alarm = false.
        /// </summary>
        void DashBoardAlarm(bool alarm = false);
        MiniAppVM GetMiniAppVM(Enum_MiniApp involvedMiniApp);
        /// <summary>
        /// GetMiniAppVM is the lookup without "Open" in its name; use whichever matches the case.
        /// </summary>
        MiniAppVM GetOpenMiniAppVM(Enum_MiniApp involvedMiniApp);
        void SaveUserIdForTableLayout();
        Enum_MiniApp GetActiveMiniApp();
        /// <summary>
        /// Restoring and saving the dock layout are separate calls, so the caller chooses when each
        /// happens.
        /// </summary>
        void RestoreDockLayout();
        void SaveDockLayout();
        /// <summary>
        /// Reports floating state, size and position through out parameters; all three are assigned
        /// on return.
        /// </summary>
        void GetMiniAppInfo(Enum_MiniApp miniApp, out bool floating, out Size floatSize, out Point floatPosition);

        /// <summary>
        /// Returns the app's main window.
        /// </summary>
        /// <returns>The AVMs main window.</returns>
        Window GetGuiMainWindow();

        /// <summary>
        /// True, if the database has been configured.
        /// </summary>
        bool DatabaseConfigured { get; set; }

        /// <summary>
        /// True, if the servers shell be started automatically. Otherwise the 
        /// GUI has to start the servers.
        /// </summary>
        bool AutoStartServers { get; }

        /// <summary>
        /// True, if the application is closing.
        /// </summary>
        bool Closing { get; set; }

        /// <summary>
        /// The language of the application.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Event fires if the GUIs language changed.
        /// </summary>
        event System.EventHandler<LanguageChangedEventArgs> LanguageChanged;

        /// <summary>
        /// The cookie of the current user.
        /// </summary>
        BELROBEX.Common.Cookie UserCookie { get; set; } 

        /// <summary>
        /// The name of the current user.
        /// </summary>
        string CurrentUserName { get;  set; }

        /// <summary>
        /// The password of the current user.
        /// </summary>
        string CurrentUserPassword { get; set; }

        /// <summary>
        /// True, if the GUI should login an the user autonomously.
        /// </summary>
        bool AutoLogon { get; }

        /// <summary>
        /// Returns true if the application was started in LNM mode.
        /// </summary>
        bool LnmMode { get; }

        /// <summary>
        /// Returns true if the application is used remote.
        /// </summary>
        bool RemoteGui { get; }

        /// <summary>
        /// Shell navigator; ItsAlarmVM below is documented as the AlarmVM this navigator uses.
        /// </summary>
        Navigator Navigator { get; }

        /// <summary>
        /// returns the AlarmVM used in this context by its Navigator for use in
        ///  AlarmVM ItsAlarmVM = author.GetAppInterface().ItsAlarmVM;
        /// /// </summary>
        AlarmVM ItsAlarmVM { get; }
        /// <summary>
        /// Declared as a property despite the Get prefix, alongside ItsAlarmVM with the same type.
        /// </summary>
        AlarmVM GetAlarmVM { get; }   
    }
}
