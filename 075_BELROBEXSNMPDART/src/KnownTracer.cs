namespace BELROBEX.SNMP.DART
{
  /// <summary>
  /// DebugTracer can be one of these. Each is defined for each DDMib as parameter
  /// </summary>
  public enum KnownTracer
  {
    /// <summary>
    /// Default tracer, for global messages
    /// </summary>
    Common,

    /// <summary>
    /// Parameter for Element Manager DDMib
    /// </summary>
    ElementManager,

    /// <summary>
    /// Parameter for Network Configurator DDMib
    /// </summary>
    NetworkConfigurator,

    /// <summary>
    /// Parameter for Network Monitor DDMib
    /// </summary>
    NetworkMonitor,

    /// <summary>
    /// Parameter for User Manager DDMib
    /// </summary>
    UserManager,

    /// <summary>
    /// Parameter for the Database
    /// </summary>
    Database,

    /// <summary>
    /// Parameter for WCF
    /// </summary>
    WCF,

    /// <summary>
    /// Parameter for SNMP Tracers
    /// </summary>
    SNMP,

    /// <summary>
    /// Parameter for the GUI Tracers
    /// </summary>
    GUI,

    /// <summary>
    /// Parameter for the GUI Network Tracers
    /// </summary>
    GuiNetwork,

    /// <summary>
    /// Parameter for the GUI Memory Tracers
    /// </summary>
    GuiMemory,

    /// <summary>
    /// Parameter for the GUI Properties Tracers
    /// </summary>
    GuiProperties,

    /// <summary>
    /// All logging messages defined in TraceAPI
    /// </summary>
    Logging,

    /// <summary>
    /// Everything related to Alarms on GUI
    /// </summary>
    Alarms,
    /// <summary>
    /// Everything related to Rollback operation
    /// </summary>
    Rollback,

    /// <summary>
    /// Represents the Inventory Manager
    /// </summary>
    InventoryManager,

    /// <summary>
    /// Represents the Load Scenario
    /// </summary>
    LoadScenario,

    /// <summary>
    /// Represents the Boot Daemon
    /// </summary>
    BootDaemon,

    /// <summary>
    /// Represents the Ftp Server
    /// </summary>
    FtpServer,

    //Event log tracer
    EventLog,
    //alarm log tracer
    AlarmLog,

    /// <summary>
    /// Represent the Application DDMib
    /// </summary>
    Application,

    /// <summary>
    /// Represent the Verification Routing Tracer DDMib
    /// </summary>
    VerificationRouting,

    //OMS Console
    OmsConsole,

    // Database Server
    DatabaseServer,

    // Application Scheduler
    AppScheduler,

    //License Manager
    LicenseManager,

    // OMS Proxy
    OmsProxy,
  }
}
