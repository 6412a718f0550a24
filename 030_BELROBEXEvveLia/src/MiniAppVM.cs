/*
 * Base view model for mini apps: it offers lifecycle hooks, busy indicator properties, and
 * batching of element added and deleted notifications. Each notification is queued in a
 * thread-safe list and a lazily made commit helper is asked for a callback, with a forced flag
 * once the queue reaches its limit. The callback takes the queued entries and hands them as one
 * batch to an overridable handler on the UI dispatcher. Under unit testing the handler is called
 * at once with only the new entry. An extension method lists the mini apps available in LNM mode.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Common;
    using Common.Util;
    using DevExpress.Xpf.Core;
    using GuiRD;
    using GUIModel;
    using System.Threading;

    public class MiniAppVM : LoadableBaseControl, ISerializeLayout
    {
        /// <summary>
        /// Members get implicit values from 0 upward in declared order.
        /// </summary>
        public enum Enum_MiniApp
        {
            MiniApp_Database,
            MiniApp_DashBoard,
            MiniApp_DCN,
            MiniApp_Network,
            MiniApp_Advanced,
            MiniApp_Equipment,
            MiniApp_Services,
            MiniApp_BootDaemon,
            MiniApp_Alarm,
            MiniApp_EventLog,
            MiniApp_Users,
            MiniApp_DownLoad,
            MiniApp_ConfigViews,
            MiniApp_Oam,
            MiniApp_Test,
            MiniApp_Protocols,
            MiniApp_ProtocolsMonitor,
            MiniApp_Licenses,
            MiniApp_Help,
            MiniApp_Assurance,
            MiniApp_LargeNetwork1,
            MiniApp_LargeNetwork2,
            MiniApp_LargeNetwork3,
            MiniApp_LargeNetwork4,
            MiniApp_Addons,
            MiniApp_Inventory
        }



        #region Constructor
        public MiniAppVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set by each subclass in its constructor, as EventLogVM does with MiniApp_EventLog.
        /// </summary>
        public Enum_MiniApp MiniAppType { get; set; }


        public UserControl ItsView { get; set; }

        private bool busyIndicatorIsBusy;
        /// <summary>
        /// This setter and the next raise a change notification on every set, even when the value
        /// is unchanged.
        /// </summary>
        public bool BusyIndicatorIsBusy
        {
            get
            {
                return this.busyIndicatorIsBusy;
            }
            set
            {
                this.busyIndicatorIsBusy = value;
                this.OnPropertyChanged("BusyIndicatorIsBusy");
            }
        }

        private string busyIndicatorBusyContent = string.Empty;
        public string BusyIndicatorBusyContent
        {
            get
            {
                return this.busyIndicatorBusyContent;
            }
            set
            {
                this.busyIndicatorBusyContent = value;
                this.OnPropertyChanged("BusyIndicatorBusyContent");
            }
        }

        /// <summary>
        /// Filled by ElementsAdded and ElementsDeleted and read through ToList(true) when a batch
        /// is processed.
        /// </summary>
        protected ThreadsafeList<AddedElementsData> UnhandledAddedElements { get; } = new ThreadsafeList<AddedElementsData>();

        protected ThreadsafeList<DeletedElementsData> UnhandledDeletedElements { get; } = new ThreadsafeList<DeletedElementsData>();
        #endregion

        #region Methods
        protected override void OnDispose()
        {
            base.OnDispose();
            this.ItsView = null;
        }

        /// <summary>
        /// The hooks below do nothing by default; CanClose allows closing with an empty reason.
        /// </summary>
        public virtual void OnClose(bool closeByCode)
        {
        }

        public virtual void SaveLayoutSettings()
        {
        }

        public virtual bool CanClose(out string cannotCloseReason)
        {
            cannotCloseReason = string.Empty;
            return true;
        }

        public virtual void MiniAppSelected()
        {
        }

        public virtual void MiniAppDeselected()
        {
        }

        #region Element Added

        private ICommitCallbacksHelper unhandledAddedElementsCallbackHelper;
        /// <summary>
        /// Made on first use, so the delay property is read once then; a subclass override must
        /// already return its value by the first ElementsAdded call.
        /// </summary>
        private ICommitCallbacksHelper UnhandledAddedElementsCallbackHelper
        {
            get { return this.unhandledAddedElementsCallbackHelper ?? (this.unhandledAddedElementsCallbackHelper = new CommitCallbacksHelper(TimeSpan.FromMilliseconds(this.UnhandledAddedElementsDelayBeforeAction), this.ProcessUnhandledAddedElements)); }
        }

        /// <summary>
        /// Defaults of 100 ms and 50 entries; subclasses may override both.
        /// </summary>
        protected virtual int UnhandledAddedElementsDelayBeforeAction
        {
            get { return 100; }
        }

        protected virtual int MaximumUnhandledAddedElements
        {
            get { return 50; }
        }

        protected virtual bool UnhandledAddedElementsForcedCommit
        {
            // Counted after the new entry is added, so with the default limit the 50th queued
            // entry passes true.
            get { return this.UnhandledAddedElements.Count >= this.MaximumUnhandledAddedElements; }
        }

        public virtual void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            var addedElementsData = new AddedElementsData
            {
                ParentElement = parentElement,
                ChildElements = childElements
            };
            this.UnhandledAddedElements.Add(addedElementsData);

            // In unit tests the entry is still queued, but the handler gets a list holding only
            // this entry, on the caller's thread.
            if (Statics.UnitTesting)
            {
                this.ProcessUnhandledAddedElements(new List<AddedElementsData> { addedElementsData });
            }
            else
            {
                this.UnhandledAddedElementsCallbackHelper.RequestCommitCallback(this.UnhandledAddedElementsForcedCommit);
            }
        }

        /// <summary>
        /// The commit callback: it takes the queue first, and off the UI thread re-posts the
        /// overload with that list through BeginInvoke and returns, so the handler always runs on
        /// the dispatcher.
        /// </summary>
        protected virtual void ProcessUnhandledAddedElements()
        {
            var unhandledAddedElements = this.UnhandledAddedElements.ToList(true);

            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal, new ProcessUnhandledAddedElementsDelegate(this.ProcessUnhandledAddedElements), unhandledAddedElements);
                return;
            }

            this.ProcessUnhandledAddedElements(unhandledAddedElements);
        }

        /// <summary>
        /// Override point for a batch; the default ignores it.
        /// </summary>
        protected virtual void ProcessUnhandledAddedElements(List<AddedElementsData> unhandledAddedElements)
        {
        }

        /// <summary>
        /// Gives BeginInvoke a delegate whose signature matches the list argument.
        /// </summary>
        private delegate void ProcessUnhandledAddedElementsDelegate(List<AddedElementsData> unhandledAddedElements);

        protected class AddedElementsData
        {
            public IElement ParentElement { get; set; }

            public IList<IElement> ChildElements { get; set; }
        }

        #endregion

        #region Element Deleted

        private ICommitCallbacksHelper unhandledDeletedElementsCallbackHelper;
        /// <summary>
        /// Mirrors the added-elements path with its own queue, helper, delay and limit, so add and
        /// delete batches are committed apart.
        /// </summary>
        private ICommitCallbacksHelper UnhandledDeletedElementsCallbackHelper
        {
            get { return this.unhandledDeletedElementsCallbackHelper ?? (this.unhandledDeletedElementsCallbackHelper = new CommitCallbacksHelper(TimeSpan.FromMilliseconds(this.UnhandledDeletedElementsDelayBeforeAction), this.ProcessUnhandledDeletedElements)); }
        }

        protected virtual int UnhandledDeletedElementsDelayBeforeAction
        {
            get { return 100; }
        }

        protected virtual int MaximumUnhandledDeletedElements
        {
            get { return 50; }
        }

        protected virtual bool UnhandledDeletedElementsForcedCommit
        {
            // Becomes true when the 50th entry is queued under the default limit.
            get { return this.UnhandledDeletedElements.Count >= this.MaximumUnhandledDeletedElements; }
        }

        public virtual void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            var deletedElementsData = new DeletedElementsData()
            {
                ParentElement = parentElement,
                ChildElements = childElements
            };
            this.UnhandledDeletedElements.Add(deletedElementsData);

            // As with added elements, tests get only this entry while it stays queued.
            if (Statics.UnitTesting)
            {
                this.ProcessUnhandledDeletedElements(new List<DeletedElementsData> { deletedElementsData });
            }
            else
            {
                this.UnhandledDeletedElementsCallbackHelper.RequestCommitCallback(this.UnhandledDeletedElementsForcedCommit);
            }
        }

        /// <summary>
        /// Takes the queue, then re-posts to the UI dispatcher when called on another thread.
        /// </summary>
        protected virtual void ProcessUnhandledDeletedElements()
        {
            var unhandledDeletedElements = this.UnhandledDeletedElements.ToList(true);

            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal, new ProcessUnhandledDeletedElementsDelegate(this.ProcessUnhandledDeletedElements), unhandledDeletedElements);
                return;
            }

            this.ProcessUnhandledDeletedElements(unhandledDeletedElements);
        }

        protected virtual void ProcessUnhandledDeletedElements(List<DeletedElementsData> unhandledDeletedElements)
        {
        }

        private delegate void ProcessUnhandledDeletedElementsDelegate(List<DeletedElementsData> unhandledDeletedElements);

        protected class DeletedElementsData
        {
            public IElement ParentElement { get; set; }

            public IList<IElement> ChildElements { get; set; }
        }

        #endregion
        #endregion
    }

    public static class Enum_MiniApp_Extensions
    {
        /// <summary>
        /// Returns true for the 13 listed members; every other member, including any new one not
        /// added here, falls to default and returns false.
        /// </summary>
        public static bool AvailableInLnmMode(this MiniAppVM.Enum_MiniApp miniApp)
        {
            switch (miniApp)
            {
                case MiniAppVM.Enum_MiniApp.MiniApp_Database:
                case MiniAppVM.Enum_MiniApp.MiniApp_Equipment:
                case MiniAppVM.Enum_MiniApp.MiniApp_BootDaemon:
                case MiniAppVM.Enum_MiniApp.MiniApp_Alarm:
                case MiniAppVM.Enum_MiniApp.MiniApp_EventLog:
                case MiniAppVM.Enum_MiniApp.MiniApp_Users:
                case MiniAppVM.Enum_MiniApp.MiniApp_ConfigViews:
                case MiniAppVM.Enum_MiniApp.MiniApp_Licenses:
                case MiniAppVM.Enum_MiniApp.MiniApp_Help:
                case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork1:
                case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork2:
                case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork3:
                case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork4:
                    return true;
                default:
                    return false;
            }
        }
    }
}
