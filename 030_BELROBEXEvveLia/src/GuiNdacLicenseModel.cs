/*
 * View model for a licenses mini app that asks the license manager service for license status and
 * shows it as an overview table of license types, plus a detail list of the nodes holding licenses
 * for the selected type. Load fetches the status once and subscribes to usage update events. Each
 * update is run on the UI dispatcher and either rebuilds everything or patches, adds or removes a
 * single overview row. LicenseTypes and a dictionary keyed by license type hold the same row
 * models, and every add or remove changes both. OnClose unsubscribes from the update event on the
 * dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

// ReSharper disable once CheckNamespace
namespace BELROBEX.EvveLia
{
    public class LicensesVM : MiniAppVM
    {
        /// <summary>
        /// Taken from Statics.UserCookie at construction and passed to every
        /// RetrieveLicenceInformation call.
        /// </summary>
        private readonly Cookie cookie;

        /// <summary>
        /// Set only by the SelectedRow setter. It decides whether an update triggers a full
        /// rebuild, and it filters the node list.
        /// </summary>
        private LicenseType selectedLicenseType;
        private LicenseTypeModel selectedRow;
        /// <summary>
        /// Lookup by license type into the same models held in LicenseTypes, so updates can patch a
        /// row without scanning the collection.
        /// </summary>
        private Dictionary<LicenseType, LicenseTypeModel> licenseTypeToModelDictionary;

        private string licenseKey;
        private string licenseFilePath;
        private string licenseFileName;

        public ObservableCollection<LicenseTypeModel> LicenseTypes { get; set; }
        public ObservableCollection<LicenseTypeModel> SelectedFromLicenseTypes { get; set; }
        /// <summary>
        /// Node rows for the selected license type, refilled by RetrieveLicenseTypeAllocation.
        /// </summary>
        public ObservableCollection<LicenseTypeSelectedModel> LicenseTypeSelected { get; set; }

        public LicenseTypeModel SelectedRow
        {
            get { return selectedRow; }

            // Un-highlights the old row before the field is replaced, then clears the detail
            // lists, highlights the new row and queries the service again for its node allocation.
            set
            {
                if (selectedRow != null)
                {
                    selectedRow.RowHighlighted = false;
                }

                LicenseTypeSelected.Clear();
                SelectedFromLicenseTypes.Clear();
                selectedRow = value;
                selectedRow.RowHighlighted = true;
                selectedLicenseType = selectedRow.LicenseTypeId;
                RetrieveLicenseTypeAllocation();
            }
        }

        /// <summary>
        /// Creates the empty collections here so the bound views have instances before Load fills
        /// them.
        /// </summary>
        public LicensesVM(IAppControlFactory mainFactory, IAppInterface appInterface) : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Licenses;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);

            cookie = Statics.UserCookie;
            LicenseTypes = new ObservableCollection<LicenseTypeModel>();
            licenseTypeToModelDictionary = new Dictionary<LicenseType, LicenseTypeModel>();
            SelectedFromLicenseTypes = new ObservableCollection<LicenseTypeModel>();
            LicenseTypeSelected = new ObservableCollection<LicenseTypeSelectedModel>();
        }

        protected override bool Load(bool alreadyLoaded)
        {
            // Returning early keeps a second load from fetching again and from adding a second
            // event subscription.
            if (alreadyLoaded)
            {
                return true;
            }

            RetrieveLicenseStatus();

            var iwcf = Statics.IWCF_LM  as LM_WCF_Client;
            // The event is only available on the concrete LM_WCF_Client. With any other client, no
            // live updates arrive.
            if (iwcf != null)
            {
                iwcf.LicenseUsageUpdateEvent += UpdateLicensesStatus;
            }

            return true;
        }

        /// <summary>
        /// Handles one license usage update. Dispatcher.Invoke blocks the caller until the UI
        /// thread has applied the change, because the collections are bound to the UI.
        /// </summary>
        private void UpdateLicensesStatus(LM_WCF_Command_LicenseInfo_Object licenseInfo)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Retrieving LicenseUsage Update Information {0}", licenseInfo);

            Application.Current.Dispatcher.Invoke(() =>
            {
                // For the selected type, the counts and the node list are rebuilt from scratch.
                // Assigning SelectedRow to the new model instance highlights it again and reloads
                // its nodes. If the type now has all-zero counts, no row is found and the
                // selection is left unchanged.
                if (selectedLicenseType == licenseInfo.LicenseType)
                {
                    LicenseTypes.Clear();
                    licenseTypeToModelDictionary.Clear();
                    LicenseTypeSelected.Clear();
                    RetrieveLicenseStatus();

                    LicenseTypeModel licenseTypeModel = LicenseTypes.FirstOrDefault(ltm => ltm.LicenseTypeId == licenseInfo.LicenseType);
                    if (licenseTypeModel != null)
                    {
                        SelectedRow = licenseTypeModel;
                    }
                }
                else
                {
                    LicenseTypeModel licenseTypeModel = null;
                    if (licenseTypeToModelDictionary.TryGetValue(licenseInfo.LicenseType, out licenseTypeModel))
                    {
                        // A known type is removed when all its counts are zero. Otherwise its
                        // counts are updated in place as text, for example Avail=3, Used=1,
                        // Reserved=0 gives "3", "1" and "0".
                        if (!CheckAndDeleteLicenseTypeFromTable(licenseInfo))
                        {
                            licenseTypeModel.LicensesAvailable = licenseInfo.Avail.ToString();
                            licenseTypeModel.LicensesUsed = licenseInfo.Used.ToString();
                            licenseTypeModel.LicensesReserved = licenseInfo.Reserved.ToString();
                        }
                    }
                    else
                    {
                        // An unknown type only gets a row if one of its counts is nonzero.
                        CheckAndAddNewLicenseTypeToTable(licenseInfo.LicenseType, licenseInfo.Avail, licenseInfo.Reserved, licenseInfo.Used);
                    }
                }
            });
        }

        /// <summary>
        /// True when any count is nonzero. For example, (0,0,0) hides the type and (0,2,0) shows
        /// it.
        /// </summary>
        private bool ShowLicenseTypeInOverview(int avail, int reserved, int used)
        {
            return reserved != 0 || used != 0 || avail != 0;
        }

        /// <summary>
        /// Adds a row, or replaces the row of the same type, and keeps the dictionary pointing at
        /// the new model. SingleOrDefault throws if two rows share a type, so this replacement
        /// keeps types unique. A replaced row moves to the end of the table.
        /// </summary>
        private void CheckAndAddNewLicenseTypeToTable(LicenseType licenseType, int avail, int reserved, int used)
        {
            if (ShowLicenseTypeInOverview(avail, reserved, used))
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Add LicenseType: {0} Avail={1} Reserved={2} Used={3} to overview", licenseType, avail, reserved, used);

                var licenseTypeModel = new LicenseTypeModel(licenseType, avail, reserved, used);
                var oldModel = LicenseTypes.SingleOrDefault(l => l.LicenseTypeId == licenseType);
                if (oldModel != null)
                {
                    LicenseTypes.Remove(oldModel);
                }

                LicenseTypes.Add(licenseTypeModel);

                if (licenseTypeToModelDictionary.ContainsKey(licenseType))
                {
                    licenseTypeToModelDictionary[licenseType] = licenseTypeModel;
                }
                else
                {
                    licenseTypeToModelDictionary.Add(licenseType, licenseTypeModel);
                }
            }
        }

        /// <summary>
        /// Returns true only when a row was actually removed. The caller reads false as "update the
        /// counts in place". All-zero counts for a type not in the table also return false.
        /// </summary>
        private bool CheckAndDeleteLicenseTypeFromTable(LM_WCF_Command_LicenseInfo_Object licenseInfo)
        {
            if (!ShowLicenseTypeInOverview(licenseInfo.Avail, licenseInfo.Reserved, licenseInfo.Used) &&
                licenseTypeToModelDictionary.ContainsKey(licenseInfo.LicenseType))
            {
                LicenseTypeModel licenseTypeModel = null;
                if (licenseTypeToModelDictionary.TryGetValue(licenseInfo.LicenseType, out licenseTypeModel))
                {
                    LicenseTypes.Remove(licenseTypeModel);
                    licenseTypeToModelDictionary.Remove(licenseInfo.LicenseType);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Remove LicenseType: {0} from overview", licenseInfo.LicenseType);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the header fields and adds or replaces one row per available license type. It does
        /// not clear the table itself, so callers wanting a full rebuild clear it first. On a
        /// failed result nothing changes.
        /// </summary>
        private void RetrieveLicenseStatus()
        {
            MethodResult result = MethodResult.OK;
            LicenseStatus licenseStatus = Statics.IWCF_LM.RetrieveLicenceInformation(cookie, out result);

            if (result.Success)
            {
                LicenseKey = licenseStatus.CDKey;
                LicenseFilePath = licenseStatus.LicenseFilePath;
                LicenseFile = licenseStatus.LicenseFileName;

                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "--- LICENSE INFO------------------------------------");

                foreach (var l in licenseStatus.AvailableLicenses)
                {
                    // Reserved is the number of consuming entries and used is the number of using
                    // entries for this type. Avail comes straight from the status object.
                    var reserved = licenseStatus.GetConsumedLicenses(l).Count;
                    var used = licenseStatus.GetUsedLicenses(l).Count;
                    var avail = licenseStatus.GetNumberOfAvailableLicenses(l);

                    CheckAndAddNewLicenseTypeToTable(l, avail, reserved, used);
                }

                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "---------------------------------------");
            }
        }

        /// <summary>
        /// Builds one detail row per consuming node of the selected type, with a flag from
        /// ReportsUsedLicenseFor. On a failed result the existing list is kept.
        /// </summary>
        private void RetrieveLicenseTypeAllocation()
        {
            MethodResult result;
            LicenseStatus licenseStatus = Statics.IWCF_LM.RetrieveLicenceInformation(cookie, out result);

            if (result.Success)
            {
                LicenseTypeSelected.Clear();

                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "---NODE INFO------------------------------------");

                var consumedLicenses = licenseStatus.GetConsumedLicenses(selectedLicenseType);
                foreach (var cl in consumedLicenses)
                {
                    var used = licenseStatus.ReportsUsedLicenseFor(cl, selectedLicenseType);

                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Retrieving Nodes for licencetype={0} Node:{1} Used={2} ",
                                            selectedLicenseType,
                                             cl?.ToString(),
                                            used);

                    // Null entries are still logged above but get no row.
                    if (cl != null)
                    {
                        LicenseTypeSelected.Add(new LicenseTypeSelectedModel(cl.ToString(), used.ToString())
                        {
                            Node = cl.ToString(),
                            Used = used
                        });
                    }
                }

                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "---------------------------------------");
            }
        }

        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name, so a rename must
        /// change both.
        /// </summary>
        public string LicenseKey
        {
            get { return licenseKey; }

            set
            {
                licenseKey = value;
                OnPropertyChanged("LicenseKey");
            }
        }

        public string LicenseFilePath
        {
            get { return licenseFilePath; }

            set
            {
                licenseFilePath = value;
                OnPropertyChanged("LicenseFilePath");
            }
        }

        public string LicenseFile
        {
            get { return licenseFileName; }

            set
            {
                licenseFileName = value;
                OnPropertyChanged("LicenseFile");
            }
        }

        /// <summary>
        /// Finalizer path: hands over to Dispose with false when the object is collected without
        /// being disposed.
        /// </summary>
        ~LicensesVM()
        {
            Dispose(false);
        }

        /// <summary>
        /// Removing the handler stops the client's event from holding a reference to this view
        /// model and from calling it after close.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (!Statics.ItsIModelIsNull && Statics.IWCF_IM != null)
            {
                var iwcf = Statics.IWCF_LM as LM_WCF_Client;

                if (iwcf != null)
                {
                    iwcf.LicenseUsageUpdateEvent -= UpdateLicensesStatus;
                }
            }
        }

        public override void OnClose(bool closeByCode)
        {
            try
            {
                // Now that this thread knows it's an STA thread, we can call OnDispose, which contains a .Close statement on a DevExpress window.
                if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
                {
                    // BeginInvoke queues OnDispose without waiting, so OnClose returns before the
                    // unsubscribe has run.
                    Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.Normal, new Action(
                                delegate
                                {
                                    OnDispose();
                                })
                            );
                }
                else
                {
                    OnDispose();
                }

            }
            catch(System.Exception)
            {
                /// Problems with the disposing don't really matter for us.
                /// When the application closes, memory problems on dereferenced objects should at that point be irrelevant.
            }
        }
    }

    /// <summary>
    /// One row of the node list. Setting Used switches the row icon on or off through the RowTag
    /// helpers.
    /// </summary>
    public class LicenseTypeSelectedModel : RowTag
    {
        public string Node { get; set; }
        public bool Used
        {
            get
            {
                return true;
            }

            set
            {
                if (value)
                {
                    SetIcon(MyIcons.SelectedIcon(), GuiTranslation.Translate("test"));
                }
                else
                {
                    ResetIcon(GuiTranslation.Translate("test"));
                }
            }
        }

        /// <summary>
        /// Passes the node name and the used text to RowTag. The initializer in
        /// RetrieveLicenseTypeAllocation then sets Node and Used, which also sets the icon.
        /// </summary>
        public LicenseTypeSelectedModel(string node, string used) : base(node, used)
        {
        }
    }
}
