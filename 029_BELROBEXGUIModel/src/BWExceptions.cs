/*
 * Event-argument types that carry a MethodResult to BwDoneEvent handlers, some with extra context:
 * an action label, a flag for showing the outcome, an entry-point name, or a manager id with its
 * child node data. Each type only stores the constructor's values and exposes them read-only.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// This is the plain result wrapper, for handlers that need nothing beyond success and errors.
    /// </summary>
    public class BWResultEventArgs : EventArgs
    {
        private MethodResult methodResult;
        public MethodResult Result { get { return methodResult; } }

        public BWResultEventArgs(MethodResult result)
        {
            this.methodResult = result;
        }
    }

    /// <summary>
    /// Adds a label naming the operation, such as "Node Connect", so one handler can serve several
    /// workers.
    /// </summary>
    public class BWActionResultEventArgs : EventArgs
    {
        private MethodResult methodResult;
        public MethodResult Result { get { return methodResult; } }
        public string Action { get { return action; } }
        /// <summary>
        /// Starts empty, but the constructor always sets it, so Action holds whatever was passed,
        /// null included.
        /// </summary>
        private string action = string.Empty;

        public BWActionResultEventArgs(string action, MethodResult result)
        {
            this.methodResult = result;
            this.action = action;
        }
    }

    /// <summary>
    /// ShowOutcome is passed through unchanged; this type does not act on it.
    /// </summary>
    public class BWDeleteLinkArgs : EventArgs
    {
        private MethodResult methodResult;
        private bool showOutcome;
        public MethodResult Result { get { return methodResult; } }
        public bool ShowOutcome { get { return showOutcome; } }

        public BWDeleteLinkArgs(bool showOutcome, MethodResult result)
        {
            this.methodResult = result;
            this.showOutcome = showOutcome;
        }
    }

    /// <summary>
    /// Carries the entry point's name with the result so the handler knows which deletion is being
    /// reported.
    /// </summary>
    public class BWImDeleteEntryPointsArgs : EventArgs
    {
        private MethodResult methodResult;
        private string entryPointName;
        public MethodResult Result { get { return methodResult; } }
        public string EntryPointName { get { return entryPointName; } }

        public BWImDeleteEntryPointsArgs(string name, MethodResult result)
        {
            this.methodResult = result;
            entryPointName = name;
        }
    }

    /// <summary>
    /// The node list reference is stored as passed, not copied, and is null when the worker never
    /// received one.
    /// </summary>
    public class BWEmGetChildrenEventArgs : EventArgs
    {
        private MethodResult methodResult;
        private int emId;
        private List<Common.Model.NetworkElementData> nodeDataList;
        public MethodResult Result { get { return methodResult; } }
        public int EmId { get { return emId; } }
        public List<Common.Model.NetworkElementData> NodeDataList { get { return nodeDataList; } }

        public BWEmGetChildrenEventArgs(int emId, List<Common.Model.NetworkElementData> nodeDataList, MethodResult result)
        {
            this.methodResult = result;
            this.emId = emId;
            this.nodeDataList = nodeDataList;
        }
    }
}
