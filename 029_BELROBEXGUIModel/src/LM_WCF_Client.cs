/*
 * Carries license-usage changes from the license-manager client to the GUI in two stages. The
 * constructor subscribes a handler to the base client's LicenseUsageChangeEvent; that handler
 * packs the counts and tile severity into an LM_WCF_Command_LicenseInfo_Object inside an
 * LM_WCF_Command_Object and adds it to the model's LM event queue. Separately,
 * LicenseUsageUpdateEventTrigger fans one info object out to GUI subscribers, giving the full
 * object to one event and only its TileAlarm to the other. The ILM_WCF_Client members are explicit
 * implementations that forward to the base client.
 */
using BELROBEX.IWCF;
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class LM_WCF_Command_LicenseInfo_Object
    {
        public LicenseType LicenseType { get; set; }
        public int Avail { get; set; }
        public int Used { get; set; }
        public int Reserved { get; set; }
        public LicensesTileSeverity TileAlarm { get; set; }
        /// <summary>
        /// The parameters run avail, reserved, used, unlike the property order Avail, Used,
        /// Reserved, so callers must pass reserved before used, as the handler below does.
        /// </summary>
        public LM_WCF_Command_LicenseInfo_Object(LicenseType licenseType,
                                                     int avail,
                                                     int reserved,
                                                     int used,
                                                     LicensesTileSeverity tileAlarm) 
        {
            LicenseType = licenseType;
            Avail = avail;
            Reserved = reserved;
            Used = used;
            TileAlarm = tileAlarm;
        }

        public override string ToString()
        {
            // Follows the constructor's order, e.g. avail 5, reserved 1, used 3 gives " A:5 R:1
            // U:3" after the license type, then the tile severity.
            return "LicenseType: " + LicenseType.ToString() + 
                " A:" + Avail.ToString() + " R:" + Reserved.ToString() + " U:" + Used.ToString() + 
                " TileAlarm:" + TileAlarm.ToString();
        }
    }

    public class LM_WCF_Command_Object
    {
        public LmEventType Eventtype { get; set; }
        public LM_WCF_Command_LicenseInfo_Object LicenseInfo { get; set; }

        public LM_WCF_Command_Object(LmEventType evttype, LM_WCF_Command_LicenseInfo_Object licenseInfo)
        {
            Eventtype = evttype;
            LicenseInfo = licenseInfo;
        }
    }

    public class LM_WCF_Client : WCFLicenseManagerClient, ILM_WCF_Client
    {
        //GUI clients can subscribe and unsubscribe events from here
        public event LicensesUsageUpdateUIDelegate LicenseUsageUpdateEvent;
        public event LicensesUsageTileNotificationDelegate LicenseUsageTileUpdateEvent;

        /// <summary>
        /// Each subscriber group is checked on its own, so the tile event still fires when nobody
        /// listens to the full-info event; licenseInfo must not be null whenever either event has
        /// subscribers, because both branches read from it.
        /// </summary>
        public void LicenseUsageUpdateEventTrigger(LM_WCF_Command_LicenseInfo_Object licenseInfo)
        {
            // An event with no subscribers is null, and invoking it would throw, so each raise is
            // guarded.
            if (LicenseUsageUpdateEvent != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LicenseUsageUpdateEventTrigger: LicenseUsageChange {0}", licenseInfo.ToString());
                LicenseUsageUpdateEvent(licenseInfo);
            }

            if (LicenseUsageTileUpdateEvent != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LicenseUsageUpdateEventTrigger: LicenseUsageTileUpdate {0}", licenseInfo.TileAlarm.ToString());
                LicenseUsageTileUpdateEvent(licenseInfo.TileAlarm);
            }
        }
        #region declare the delegates for callback
        public delegate void LicensesUsageUpdateUIDelegate(LM_WCF_Command_LicenseInfo_Object licenseInfo);
        public delegate void LicensesUsageTileNotificationDelegate(LicensesTileSeverity TileSeverity);

        #endregion
        public LM_WCF_Client(string endpoint) : base(endpoint)
        {
            LicenseUsageChangeEvent += LM_WCF_Client_LicenseUsageChangeEvent;
        }

        /// <summary>
        /// The arguments go into the info object in the same order they arrive, which matches the
        /// info constructor's avail, reserved, used order.
        /// </summary>
        private void LM_WCF_Client_LicenseUsageChangeEvent(LicenseType licenseType, int avail, int reserved, int used, Common.LicensesTileSeverity tileAlarm)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LM WCF Event: LicenseUsageChangeEvent:");
            var evt = new LM_WCF_Command_Object(LmEventType.LicenseUsageChange, 
                    new LM_WCF_Command_LicenseInfo_Object(
                    licenseType,
                        avail,
                        reserved,
                        used,
                        tileAlarm));

            // The record is only queued here; GUI subscribers are reached through
            // LicenseUsageUpdateEventTrigger, which this class never calls itself.
            Statics.ItsIModel.AddToLmEventQueue(evt);
        }

        #region ILM_WCF_Client Members

        /// <summary>
        /// Explicit interface members are reachable only through an ILM_WCF_Client reference and
        /// simply forward to the base-class members of the same name.
        /// </summary>
        IWCFLicenseManager ILM_WCF_Client.Client
        {
            get { return base.Client; }
            set { base.Client = value; }
        }

        /// <summary>
        /// Subscribing through the interface attaches to the same base event the constructor uses,
        /// so interface subscribers run alongside the queueing handler.
        /// </summary>
        event LicenseUsageChangeDelegate ILM_WCF_Client.LicenseUsageChangeEvent
        {
            add { base.LicenseUsageChangeEvent += value; }
            remove { base.LicenseUsageChangeEvent -= value; }
        }

        void ILM_WCF_Client.UpdateEndpoint()
        {
            base.UpdateEndpoint();
        }

        void ILM_WCF_Client.CloseConnection()
        {
            base.CloseConnection();
        }

        void ILM_WCF_Client.CreateChannel()
        {
            base.CreateChannel();
        }

        void ILM_WCF_Client.Connect()
        {
            base.Connect();
        }

        #endregion
    }
}
