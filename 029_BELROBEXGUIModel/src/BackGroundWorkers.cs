/*
 * Runs single remote operations off the calling thread, one BackgroundWorker subclass per
 * operation, and reports each outcome as a MethodResult through the subclass's own completion
 * event. Each worker stores its arguments in fields when it is built and makes its call in
 * OnDoWork on a pool thread, where the callee's out parameter writes straight into the result
 * field. In OnRunWorkerCompleted, a worker whose work threw replaces that result with a
 * generalExceptionInMethod error. The entry-point workers call IWCF_IM, the create-group workers
 * call IWCF_NC, and the other group workers look the group up in the shared model and call the
 * network monitor recorded on it. BWGetAllGroups differs: it builds the group tree in the model
 * and shows failures in a message box. Completion runs on the thread whose synchronization context
 * was current at RunWorkerAsync, so starting a worker from the UI thread keeps events and dialogs
 * there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Asks IWCF_IM to set expected values for one link address and hands the outcome to
    /// BwDoneEvent subscribers wrapped in BWResultEventArgs.
    /// </summary>
    public class BWImSetDcnExpectedValues : BackgroundWorker
    {
        /// <summary>
        /// Written by the remote call through its out parameter on the worker thread and read later
        /// on the completion thread; it stays null if IWCF_IM was null, because nothing else
        /// assigns it then.
        /// </summary>
        MethodResult result;
        private readonly LinkAddress linkAddress;
        private readonly Cookie cookie;

        /// <summary>
        /// Handlers receive the arguments typed as EventArgs and must cast them to
        /// BWResultEventArgs to read the result.
        /// </summary>
        public event EventHandler BwDoneEvent;

        /// <summary>
        /// Returns the same object the done event carries, so it is only meaningful once
        /// BwDoneEvent has fired; before the first run it is null.
        /// </summary>
        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Only stores the arguments; nothing is contacted until RunWorkerAsync, which then calls
        /// OnDoWork on a pool thread.
        /// </summary>
        public BWImSetDcnExpectedValues(LinkAddress linkAddress, Cookie cookie)
        {
            this.cookie = cookie;
            this.linkAddress = linkAddress;
        }

        /// <summary>
        /// Overrides without calling the base, so DoWork handlers attached to this instance never
        /// run; all work is the single call below.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // call IWCF_IM
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // Passes the shared Statics.UserCookie. When IWCF_IM is null this line is skipped
                // and no error is recorded, so the done event later carries a null result rather
                // than a failure, and subscribers must allow for that.
                Statics.ItsIModel.IWCF_IM.SetDcnExpectedValues (linkAddress, Statics.UserCookie, out result);
            }
        }

        /// <summary>
        /// The base method is not called, so handlers on RunWorkerCompleted never fire; callers
        /// must subscribe to BwDoneEvent. An exception thrown in OnDoWork is caught by
        /// BackgroundWorker and appears in e.Error; it is passed on as a failed result.
        /// </summary>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // e.Error is non-null only when OnDoWork threw; anything the call had already written
            // to result is discarded in favour of a fresh result holding just the exception
            // message.
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        /// <summary>
        /// Builds the event from the result field; when OnRunWorkerCompleted calls it, that field
        /// is the same object as the argument.
        /// </summary>
        public void OnBackgroundWorkerDone(MethodResult result)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                // The worker itself is the sender, so a handler can read Result from it or
                // unsubscribe from it.
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }

    /// <summary>
    /// Follows the same flow as BWImSetDcnExpectedValues but calls SetAllDcnExpectedValues with an
    /// entry point name instead of a single link address.
    /// </summary>
    public class BWImSetAllDcnExpectedValues : BackgroundWorker
    {
        MethodResult result;
        private readonly string entryPointName;
        private readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        public BWImSetAllDcnExpectedValues(string entryPointName, Cookie cookie)
        {
            this.cookie = cookie;
            this.entryPointName = entryPointName;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // call IWCF_IM
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // As in the single-link worker, a null IWCF_IM leaves result untouched and
                // unreported, so the done event can carry null.
                Statics.ItsIModel.IWCF_IM.SetAllDcnExpectedValues(entryPointName, Statics.UserCookie, out result);
            }
        }

        /// <summary>
        /// The base handler is not called here either, so only BwDoneEvent signals completion; an
        /// exception from the call becomes a generalExceptionInMethod error carrying its message.
        /// </summary>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }

    /// <summary>
    /// Mirrors BWImSetAllDcnExpectedValues with ClearAllDcnExpectedValues; its inputs, threading
    /// and error handling are the same.
    /// </summary>
    public class BWImClearAllDcnExpectedValues : BackgroundWorker
    {
        MethodResult result;
        private readonly string entryPointName;
        private readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        public BWImClearAllDcnExpectedValues(string entryPointName, Cookie cookie)
        {
            this.cookie = cookie;
            this.entryPointName = entryPointName;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // call IWCF_IM
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // A null IWCF_IM again skips the call without recording an error.
                Statics.ItsIModel.IWCF_IM.ClearAllDcnExpectedValues(entryPointName, Statics.UserCookie, out result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }

    /// <summary>
    /// Deletes an entry point through IWCF_IM. Unlike the other workers, it reports with
    /// BWImDeleteEntryPointsArgs, which carries the entry point's name next to the result, so one
    /// handler can serve several deletions.
    /// </summary>
    public class BWImDeleteEntryPoint : BackgroundWorker
    {
        MethodResult result;
        /// <summary>
        /// Sent both to DeleteEntryPoint and, unchanged, in the done event's arguments.
        /// </summary>
        private readonly string name;
        private readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        public BWImDeleteEntryPoint(string name, Cookie cookie)
        {
            this.cookie = cookie;
            this.name = name;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // call IWCF_IM
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                Statics.ItsIModel.IWCF_IM.DeleteEntryPoint(name, Statics.UserCookie, out result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            // The name travels with the outcome, so the event identifies which entry point it
            // belongs to even when the deletion threw.
            OnBackgroundWorkerDone(result, name);
        }

        public void OnBackgroundWorkerDone(MethodResult result, string name)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                // Built from the fields rather than the parameters; when called from
                // OnRunWorkerCompleted, both hold the same values.
                handler(this, new BWImDeleteEntryPointsArgs(this.name, this.result));
            }
        }
    }

    /// <summary>
    /// Calls ActivatedEntryPoint on IWCF_IM for the named entry point; the done event carries only
    /// the result, as BWResultEventArgs, so handlers cannot read the name from it.
    /// </summary>
    public class BWImActivateBackupEntryPoint : BackgroundWorker
    {
        MethodResult result;
        private readonly Cookie cookie;
        private readonly string name;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        public BWImActivateBackupEntryPoint(string name, Cookie cookie)
        {
            this.cookie = cookie;
            this.name = name;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // call IWCF_IM
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // With IWCF_IM null, nothing runs and the event carries a null result.
                Statics.ItsIModel.IWCF_IM.ActivatedEntryPoint(name, Statics.UserCookie, out result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result, name);
        }

        public void OnBackgroundWorkerDone(MethodResult result, string name)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }

    // Create a group
    public class BWCreateGroup : BackgroundWorker
    {
        /// <summary>
        /// Assigned from the out parameter of CreateGroup, or replaced in OnRunWorkerCompleted when
        /// that call threw.
        /// </summary>
        MethodResult result;
        private readonly string groupName;
        /// <summary>
        /// The constructor keeps the caller's list reference, so the caller should leave the list
        /// unchanged until the worker completes.
        /// </summary>
        private readonly List<Address> elementAddresses;
        private readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        public BWCreateGroup(string groupName, List<Address> elementAddresses, Cookie cookie)
        {
            this.elementAddresses = elementAddresses;
            this.groupName = groupName;
            this.cookie = cookie;
        }

        /// <summary>
        /// Passes null for the parent address where BWCreateGroupInGroup passes one; otherwise the
        /// two workers make the same call.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Unlike the entry-point workers, this does not check IWCF_NC for null. It uses the
            // constructor cookie, and a call that throws is reported as a failed result.
            Statics.ItsIModel.IWCF_NC.CreateGroup(groupName, null, elementAddresses, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                // Sends the parameter rather than the field; from OnRunWorkerCompleted these are
                // the same object.
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    /// <summary>
    /// Creates a group under parentAddress through IWCF_NC.CreateGroup, otherwise taking the same
    /// path as BWCreateGroup.
    /// </summary>
    public class BWCreateGroupInGroup : BackgroundWorker
    {
        MethodResult result;
        private readonly string groupName;
        private readonly Address parentAddress;
        private readonly List<Address> elementAddresses;
        private readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get
            {
                return result;
            }
        }

        public BWCreateGroupInGroup(string groupName, Address parentAddress, List<Address> elementAddresses, Cookie cookie)
        {
            this.parentAddress = parentAddress;
            this.elementAddresses = elementAddresses;
            this.groupName = groupName;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // If IWCF_NC is null, the dereference throws, and the completion turns that into a
            // generalExceptionInMethod result.
            Statics.ItsIModel.IWCF_NC.CreateGroup(groupName, parentAddress, elementAddresses, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    // Rename group
    public class BWRenameGroup : BackgroundWorker
    {
        /// <summary>
        /// Starts each run as a fresh empty MethodResult. After a successful lookup it is replaced
        /// by the network monitor's result; otherwise it carries an ElementNotFound entry.
        /// </summary>
        MethodResult result;
        readonly Address groupAddress;
        readonly string newName;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Records which group to rename and the new name; the group must be in the model's
        /// configuration when the worker runs, not just when it is built.
        /// </summary>
        public BWRenameGroup(Address groupAddress, string newName, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.newName = newName;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Result is set before the lookup, so the not-found branch has an object to add its
            // error to. If the ping or the rename throws, the completion reports a failed result.
            result = new MethodResult();
            // Reads the shared model from the worker thread; a null return sends control to the
            // ElementNotFound branch without contacting any service.
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                // The client is chosen by the NetworkMonitorId stored on the group node, so groups
                // recorded under different monitors go to different clients.
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                // The ping runs first on the same client; if it throws, RenameGroup is never
                // attempted and the exception surfaces as e.Error in the completion.
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                // The out argument overwrites the empty result created above with whatever the
                // monitor returns.
                iwcf_nm.RenameGroup(groupAddress, newName, cookie, out result);
            }
            else
            {
                // The group address is attached to the error, so the result delivered by the done
                // event identifies which group was missing.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        /// <summary>
        /// An exception from the lookup, client retrieval, ping or rename arrives here as e.Error
        /// and replaces any partial result.
        /// </summary>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    // Delete group
    public class BWDeleteGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly GroupElementMoveMode groupElementMoveMode;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// The move mode is stored only to be forwarded unchanged to DeleteGroup.
        /// </summary>
        public BWDeleteGroup(Address groupAddress, GroupElementMoveMode groupElementMoveMode, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.groupElementMoveMode = groupElementMoveMode;
            this.cookie = cookie;
        }

        /// <summary>
        /// Uses the same lookup, client choice and ping sequence as BWRenameGroup; only the final
        /// monitor call differs.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                // Every delete through this worker passes the literal true as DeleteGroup's second
                // argument; callers cannot change it here.
                iwcf_nm.DeleteGroup(groupAddress, true, groupElementMoveMode, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    // Add in Group
    public class BWAddInGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly Address elementAddress;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// The parameter named elementAddresses is a single Address, stored in elementAddress; a
        /// list goes through BWAddElementsInGroup instead.
        /// </summary>
        public BWAddInGroup(Address groupAddress, Address elementAddresses, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddress = elementAddresses;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                // Only the group is looked up locally; the element address is not checked in the
                // model and goes to AddGroupElement as given.
                iwcf_nm.AddGroupElement(groupAddress, elementAddress, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    // Add elements in Group
    public class BWAddElementsInGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly List<Address> elementAddresses;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Takes a list and sends it in one AddGroupElements call, so the done event carries one
        /// result for the whole list rather than one per element.
        /// </summary>
        public BWAddElementsInGroup(Address groupAddress, List<Address> elementAddresses, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddresses = elementAddresses;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                // The list is passed through as is; nothing here checks it for null or emptiness
                // before the call.
                iwcf_nm.AddGroupElements(groupAddress, elementAddresses, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    // Remove from Group
    public class BWRemoveFromGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly Address elementAddress;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// As with adding, only the group address is resolved in the model; the element address is
        /// handed straight to the monitor.
        /// </summary>
        public BWRemoveFromGroup(Address groupAddress, Address elementAddress, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddress = elementAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                // The ElementNotFound branch below covers only a missing group, never a missing
                // element.
                iwcf_nm.RemoveGroupElement(groupAddress, elementAddress, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    // Remove elements from Group
    public class BWRemoveElementsFromGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly List<Address> elementAddresses;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Sends all addresses in a single RemoveGroupElements call, yielding one combined result.
        /// </summary>
        public BWRemoveElementsFromGroup(Address groupAddress, List<Address> elementAddresses, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddresses = elementAddresses;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                iwcf_nm.RemoveGroupElements(groupAddress, elementAddresses, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    // Move element from a group
    public class BWMoveGroupElementFromGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly Address elementAddress;
        readonly GroupElementMoveMode groupElementMoveMode;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// The network monitor is chosen from the group at groupAddress, and the move mode is
        /// forwarded unchanged to MoveGroupElementFromGroup.
        /// </summary>
        public BWMoveGroupElementFromGroup(Address groupAddress, Address elementAddress, GroupElementMoveMode groupElementMoveMode, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddress = elementAddress;
            this.groupElementMoveMode = groupElementMoveMode;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                iwcf_nm.MoveGroupElementFromGroup(groupAddress, elementAddress, groupElementMoveMode, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    // Move elements from a group
    public class BWMoveGroupElementsFromGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly List<Address> elementAddresses ;
        readonly GroupElementMoveMode groupElementMoveMode;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Batch form of BWMoveGroupElementFromGroup: one list, one move mode and one
        /// MoveGroupElementsFromGroup call, hence one result.
        /// </summary>
        public BWMoveGroupElementsFromGroup(Address groupAddress, List<Address> elementAddresses, GroupElementMoveMode groupElementMoveMode, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddresses = elementAddresses;
            this.groupElementMoveMode = groupElementMoveMode;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                iwcf_nm.MoveGroupElementsFromGroup(groupAddress, elementAddresses, groupElementMoveMode, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }

    // Move element to a group
    public class BWMoveGroupElementToGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly Address elementAddress;  
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Here groupAddress is the group passed to MoveGroupElementToGroup, and the monitor is
        /// picked from that group; no move mode is passed, unlike the FromGroup workers.
        /// </summary>
        public BWMoveGroupElementToGroup(Address groupAddress, Address elementAddress, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddress = elementAddress;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                iwcf_nm.MoveGroupElementToGroup(groupAddress, elementAddress, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }


    // Move elements to a group
    public class BWMoveGroupElementsToGroup : BackgroundWorker
    {
        MethodResult result;
        readonly Address groupAddress;
        readonly List<Address> elementAddresses;
        readonly Cookie cookie;

        public event EventHandler BwDoneEvent;

        public MethodResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Batch form of BWMoveGroupElementToGroup, sending the whole list in one
        /// MoveGroupElementsToGroup call.
        /// </summary>
        public BWMoveGroupElementsToGroup(Address groupAddress, List<Address> elementAddresses, Cookie cookie)
        {
            this.groupAddress = groupAddress;
            this.elementAddresses = elementAddresses;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupAddress);
            if (groupNode != null)
            {
                INM_WCF_Client iwcf_nm = Statics.ItsIModel.GetNetworkMonitorWCF(groupNode.NetworkMonitorId);
                MethodResult pingResult;
                iwcf_nm.Ping(Statics.Guid, out pingResult);
                iwcf_nm.MoveGroupElementsToGroup(groupAddress, elementAddresses, cookie, out result);
            }
            else
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound, groupAddress));
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                result = new MethodResult();
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error.Message));
            }
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(result));
            }
        }
    }



    /// <summary>
    /// GetAllGroups for Network Configurator
    /// </summary>
    public class BWGetAllGroups : BackgroundWorker
    {
        /// <summary>
        /// Read only on the completion thread after OnDoWork assigned it; unlike the other workers,
        /// it is not exposed through a property.
        /// </summary>
        MethodResult result;
        private readonly Cookie cookie;
        /// <summary>
        /// Filled by GetAllGroups on the worker thread and used only in the success branch of the
        /// completion.
        /// </summary>
        private List<GroupData> groupDataList;

        /// <summary>
        /// Raised only after every group has been added and linked; failures and exceptions show a
        /// dialog instead and never raise it.
        /// </summary>
        public event EventHandler GetAllGroupsDone;

        public BWGetAllGroups(Cookie cookie)
        {
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Calls Statics.IWCF_NC directly and changes nothing in the model; all model updates
            // wait for OnRunWorkerCompleted.
            groupDataList = Statics.IWCF_NC.GetAllGroups(cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A fetch that threw is shown like a failed one, without a result to read. On failure,
            // only the first error code is shown, so a failed result needs at least one entry.
            if (e.Error != null)
            {
                // The dialog is owned by Application.Current.MainWindow, so the completion must
                // run on the WPF dispatcher thread, which holds when RunWorkerAsync was called
                // from it.
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, e.Error.Message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (!result.Success)
            {
                // The text is the first error's SimpleCode, a blank line, then the translated
                // ErrorText; any later error codes are not shown.
                string message = result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
                // do not exit because maybe subsystem is not running but at next startup it will
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug,
                    "Network Configurator reports {0} configured groups",
                    groupDataList.Count.ToString());
                // Create groups
                foreach (GroupData data in groupDataList)
                {
                    // The first pass registers every group before any linking, so a group can be
                    // found as a child even when it comes later in the list. For example, if A is
                    // listed before B and B is among A's ElementAddresses, linking A in the second
                    // pass finds B only because B was already added here.
                    Statics.ItsIModel.AddGroup(data);
                }
                // insert in parents
                foreach (GroupData data in groupDataList)
                {
                    // Looks each group up again by its own address; a null means AddGroup did not
                    // leave it findable, so a warning is logged and its children are skipped.
                    GroupNode parentGroup = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(data.GroupAddress);
                    if (parentGroup != null)
                    {
                        foreach (Address childAddress in data.ElementAddresses)
                        {
                            // Both lookups run before the checks; a child that resolves as a
                            // GroupNode is linked as a group even if the ConfiguredNode lookup
                            // also succeeds.
                            GroupNode childGroup = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(childAddress);
                            ConfiguredNode childNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(childAddress);
                            if (childGroup != null)
                            {
                                parentGroup.AddGroup(childGroup);
                            }
                            else if (childNode != null)
                            {
                                parentGroup.AddNode(childNode);
                            }
                            else
                            {
                                // A child missing from the model is logged and skipped, so the
                                // rest of the group is still built.
                                Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                                    "BWGetAllGroups, child {0} not found to add in group {1}",
                                    childAddress, data.GroupAddress);
                            }
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                            "BWGetAllGroups, parent group {0} not found",
                            data.GroupAddress);
                    }
                }
                // Reached only on success, after both passes, so handlers see the complete
                // hierarchy.
                OnGetAllGroupsDone();
            }
        }

        /// <summary>
        /// Public, so a caller can raise the event itself; it sends EventArgs.Empty, so handlers
        /// get no result and must read the model instead.
        /// </summary>
        public void OnGetAllGroupsDone()
        {
            EventHandler handler = GetAllGroupsDone;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
