/*
 * Lists the VRRP details worked out for the configured groups and checks the setup before the
 * wizard moves on. LoadPage sends the GetVRRPDetailsList step to the model, stores the returned
 * data as the wizard's data, and rebuilds VRRPDetails from it. Each row watches its own changes
 * and copies IPAddress, Interval, Preempt and TextAuthentication to every row in the same group.
 * NextPage sets a wait cursor and runs the CheckValidSetUp step through the VRRP wizard. The
 * result of that step is what IsSuccess reports, while IsValid and IsPreviousPageValid always
 * return true.
 */
namespace BELROBEX.Gui.WizardVRRP
{
    using GUIModel;
    using GuiRD;
    using System;
    using System.Linq;
    using NetworkConfigurator;
    using VRRP;
    using VRRP = BELROBEX.Gui.VRRP;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using NetworkConfigurator.VRRP;
    using NetworkConfigurator.Wizard;
    using GalaSoft.MvvmLight.Command;
    using Common;
    using Gui.VRF;
    using BELROBEX.WizardVRRP;

    public class WizardCreateVrrpPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Rows bound to the details table, one per VRRPDetail in the wizard data; FillTable
        /// rebuilds it each time the page loads.
        /// </summary>
        public ObservableCollection<VRRPRowTag> VRRPDetails
        {
            get;
            private set;
        } = new ObservableCollection<VRRPRowTag>();

        private string pageMessage;
        /// <summary>
        /// Set by NextPage from the CheckValidSetUp step and reported by IsSuccess; it stays false
        /// until NextPage has run.
        /// </summary>
        private bool isSuccess;
        /// <summary>
        /// Read-only upper bound the view can bind to, with MinAdvertiseInterval as the lower
        /// bound.
        /// </summary>
        public int MaxAdvertiseInterval
        {
            get;
        } = 255000;
        public int MinAdvertiseInterval
        {
            get;
        } = 100;
        public WizardCreateVrrpPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardConfigurationPage"); }
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            handler.WizardStep = VRRPWizardStep.GetVRRPDetailsList;
            MethodResult mr;
            // The model returns new wizard data for the step; mr carries the outcome.
            WCFWizardData res = Statics.ItsIModel.WizardStep(handler.WizardData, out mr);
            // On failure the error is logged and the page keeps its previous rows and wizard data.
            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                    mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                return;
            }
            handler.LoadWizardData(res);
            // The stored data must be in place before FillTable, because FillTable reads its
            // details through a new handler over ItsGuiWizard.WizardData.
            ItsGuiWizard.WizardData = res;
            FillTable();
        }

        /// <summary>
        /// Marks the page loaded, reports its content to the wizard by the page number looked up
        /// from this class's name, and clears the wait cursor.
        /// </summary>
        public override void PageLoaded()
        {
            Loaded = true;
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Requires the wizard to be a GuiVRRPWizard; pageMessage is passed by reference so the
            // step can fill it in.
            isSuccess = (ItsGuiWizard as GuiVRRPWizard).DoValidStep(VRRPWizardStep.CheckValidSetUp, ref pageMessage, true);
        }

        private VRRPDataHandler GetDatahandler()
        {
            return new VRRPDataHandler(ItsGuiWizard.WizardData);
        }

        /// <summary>
        /// Clears and refills VRRPDetails, giving each row a display name of "address - protocol
        /// name - VRF IP" plus the group's current settings.
        /// </summary>
        private void FillTable()
        {
            VRRPDetails.Clear();
            foreach(VRRPDetail rd in GetDatahandler().VRRPDetails)
            {
                VRRP.VRRPRowTag rwTag = new VRRP.VRRPRowTag(string.Format("{0} - {1} - {2}", rd.Address,rd.ProtocolAddress.Name,rd.VrfIp), rd)
                {
                    GroupId=rd.GroupId,
                    IPAddress=rd.IPv4,
                    Interval=rd.Interval,
                    Priority=rd.Priority,
                    Preempt=rd.Preempt,
                    TextAuthentication =rd.TextAuthentication
                };
                // Keeps group-wide settings in step. For example, if two rows share GroupId 3 and
                // one row's Interval changes to 1000, the other row's Interval is set to 1000 too.
                // Priority is not copied, so each row keeps its own.
                rwTag.PropertyChanged += (rt, args) =>
                {
                    VRRP.VRRPRowTag vrrpRwtg = rt as VRRP.VRRPRowTag;
                    // Only VRRPRowTag senders are handled; any other sender is ignored.
                    if (vrrpRwtg == null)
                        return;
                    if (args.PropertyName.Equals(nameof(VRRP.VRRPRowTag.IPAddress)))
                    {
                        foreach(VRRP.VRRPRowTag d in VRRPDetails.Where(d => d.GroupId == vrrpRwtg.GroupId))
                        {
                            d.IPAddress = vrrpRwtg.IPAddress;
                        }
                    }
                    if (args.PropertyName.Equals(nameof(VRRP.VRRPRowTag.Interval)))
                    {
                        foreach (VRRP.VRRPRowTag d in VRRPDetails.Where(d => d.GroupId == vrrpRwtg.GroupId))
                        {
                            d.Interval = vrrpRwtg.Interval;
                        }
                    }
                    if (args.PropertyName.Equals(nameof(VRRP.VRRPRowTag.Preempt)))
                    {
                        foreach (VRRP.VRRPRowTag d in VRRPDetails.Where(d => d.GroupId == vrrpRwtg.GroupId))
                        {
                            d.Preempt = vrrpRwtg.Preempt;
                        }
                    }
                    if(args.PropertyName.Equals(nameof(VRRP.VRRPRowTag.TextAuthentication)))
                    {
                        foreach (VRRP.VRRPRowTag d in VRRPDetails.Where(d => d.GroupId == vrrpRwtg.GroupId))
                        {
                            d.TextAuthentication = vrrpRwtg.TextAuthentication;
                        }
                    }
                };
                VRRPDetails.Add(rwTag);
            }
        }
    }
}
