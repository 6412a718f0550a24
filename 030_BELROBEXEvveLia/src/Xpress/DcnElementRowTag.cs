/*
 * Row model for a network element in a tree of rows, where neighbour state flows upward and node
 * connection state flows downward. Each row reads both values from its element's properties and
 * refreshes them on PropertyChanged, first moving the handling onto the UI thread. A changed
 * NeighbourState makes the parent recompute its own from the most severe state among its children,
 * which can in turn change the grandparent; a changed NodeConnectionState is copied into every
 * child and so cascades down. ElementStatus maps the connection state onto LED statuses. Dispose
 * detaches the handlers and removes the row from its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;

namespace BELROBEX.EvveLia.Xpress
{
    /// <summary>
    /// Holds information on a network element as displayed in the Dcn Communication Tab of the Xpress views.
    /// </summary>
    public class DcnElementRowTag : ElementRowTag
    {
        private readonly IPropertyGui neighbourStateProperty;
        private readonly IPropertyGui nodeConnectionStateProperty;

        private readonly List<DcnElementRowTag> childrenRowTags = new List<DcnElementRowTag>();
        private readonly DcnElementRowTag parentRowTag;

        /// <summary>
        /// Scanned from the start, and the first entry held by any child becomes the parent's
        /// state; the last entry is the result when no child matches or there are no children.
        /// </summary>
        private readonly List<NeighbourState.Values> severityOrder = new List<NeighbourState.Values>
        {
            InventoryManager.NeighbourState.Values.ConfiguredUnknownPresent,
            InventoryManager.NeighbourState.Values.ConfiguredNotPresent,
            InventoryManager.NeighbourState.Values.ConfiguredUnknownPresent,
            InventoryManager.NeighbourState.Values.ConfiguredUnknownPresent,
            InventoryManager.NeighbourState.Values.Invalid,
            InventoryManager.NeighbourState.Values.ConfiguredPresentNoIp,
            InventoryManager.NeighbourState.Values.ConfiguredNotUsed,
            InventoryManager.NeighbourState.Values.UnconfiguredNotPresent,
            InventoryManager.NeighbourState.Values.ConfiguredPresent
        };

        private NeighbourState.Values neighbourState;
        private NodeConnectionState.Values nodeConnectionState;

        /// <summary>
        /// Registering with the parent first makes this row inherit the parent's connection state;
        /// reading its own property afterwards then overwrites that value.
        /// </summary>
        public DcnElementRowTag(IElement itsElement, IElement parent, DcnElementRowTag parentRowTag)
            : base(itsElement, parent, false, false)
        {
            this.parentRowTag = parentRowTag;
            parentRowTag?.AddChildElement(this);

            neighbourStateProperty = ItsElement.GetProperty(string.Empty, string.Empty, "NeighbourState");
            if(neighbourStateProperty != null)
            {
                // Reads the current value once before subscribing, so the row starts with the
                // element's state instead of the enum default.
                NeighbourStatePropertyChanged(null, null);
                neighbourStateProperty.GuiBaseContent.PropertyChanged += NeighbourStatePropertyChanged;
            }

            nodeConnectionStateProperty = ItsElement.GetProperty(string.Empty, string.Empty, "NodeConnectionState");
            if(nodeConnectionStateProperty != null)
            {
                NodeConnectionStatePropertyChanged(null, null);
                nodeConnectionStateProperty.GuiBaseContent.PropertyChanged += NodeConnectionStatePropertyChanged;
            }
        }

        /// <summary>
        /// Overriden Neigbourstatus that gets calculated from child states.
        /// </summary>
        public NeighbourState.Values NeighbourState
        {
            get => neighbourState;
            // Because the setter only acts on a real change, upward recalculation stops at the
            // first ancestor whose state stays the same.
            private set
            {
                if(neighbourState != value)
                {
                    neighbourState = value;
                    OnPropertyChanged("NeighbourState");

                    parentRowTag?.UpdateDcnStateFromChild(this);
                }
            }
        }

        /// <summary>
        /// The dcn state of the element that should be used by the parent to calculate its own state.
        /// This element element state might be overriden by its parent.
        /// </summary>
        private NodeConnectionState.Values NodeConnectionState
        {
            get => nodeConnectionState;
            // Pushes the new value into every child, which pushes it into theirs; the change check
            // ends the cascade where a child already holds the value.
            set
            {
                if(nodeConnectionState != value)
                {
                    nodeConnectionState = value;
                    OnPropertyChanged("ElementStatus");

                    foreach(DcnElementRowTag child in childrenRowTags)
                    {
                        child.UpdateElementStateFromParent(this);
                    }
                }
            }
        }

        /// <summary>
        /// Unreachable maps to a critical alarm LED and Disconnected to the unreachable LED; any
        /// other connection state defers to the base fault state.
        /// </summary>
        public override EnumLedStatus ElementStatus
        {
            get
            {
                //Override STATE of guilty ne's to gray/red
                if(NodeConnectionState == InventoryManager.NodeConnectionState.Values.Unreachable)
                {
                    return EnumLedStatus.CriticalAlarm;
                }

                if(NodeConnectionState == InventoryManager.NodeConnectionState.Values.Disconnected)
                {
                    return EnumLedStatus.Unreachable;
                }

                //Else return actual fault/MO state
                return base.ElementStatus;
            }
            set => base.ElementStatus = value;
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against running the cleanup twice.
            if(!IsDisposed)
            {
                if(disposing)
                {
                    if(neighbourStateProperty != null)
                    {
                        neighbourStateProperty.GuiBaseContent.PropertyChanged -= NeighbourStatePropertyChanged;
                    }

                    if(nodeConnectionStateProperty != null)
                    {
                        nodeConnectionStateProperty.GuiBaseContent.PropertyChanged -= NodeConnectionStatePropertyChanged;
                    }

                    // Removing the row makes the parent recompute its neighbour state from the
                    // remaining children.
                    parentRowTag?.RemoveChildElement(this);
                }
                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        private void NodeConnectionStatePropertyChanged(object sender, EventArgs e)
        {
            //Call dispatcher if event comes from the configuration server.
            if(Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // Re-posts the same handler with the same arguments so the property is read and
                // the setters run on the UI thread, where the cascade also raises
                // OnPropertyChanged on other rows.
                DispatcherPriority normal = DispatcherPriority.Normal;
                Application.Current.Dispatcher.BeginInvoke(normal, new ItsProperty_ChangedDelegate(NodeConnectionStatePropertyChanged), sender, e);
                return;
            }

            // The read status in result is not checked; whatever integer is returned is cast to
            // the enum.
            MethodResult result = MethodResult.OK;
            NodeConnectionState = (NodeConnectionState.Values) nodeConnectionStateProperty.GetPropertyValue<int>(Selection.Measured, ref result);
        }

        private void NeighbourStatePropertyChanged(object sender, EventArgs e)
        {
            //Call dispatcher if event comes from the configuration server.
            if(Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                DispatcherPriority normal = DispatcherPriority.Normal;
                Application.Current.Dispatcher.BeginInvoke(normal, new ItsProperty_ChangedDelegate(NeighbourStatePropertyChanged), sender, e);
                return;
            }

            MethodResult result = MethodResult.OK;
            NeighbourState = (NeighbourState.Values) neighbourStateProperty.GetPropertyValue<int>(Selection.Measured, ref result);
        }

        private void RemoveChildElement(DcnElementRowTag child)
        {
            // Recalculates only if the child was actually in the list.
            if(childrenRowTags.Remove(child))
            {
                UpdateDcnStateFromChild(child);
            }
        }

        private void AddChildElement(DcnElementRowTag child)
        {
            // A duplicate add does nothing; a new child immediately takes this row's connection
            // state.
            if(childrenRowTags.AddIfNotInList(child))
            {
                child.UpdateElementStateFromParent(this);
            }
        }

        private void UpdateElementStateFromParent(DcnElementRowTag parent)
        {
            // Going through the property setter lets the value continue down to this child's own
            // children.
            NodeConnectionState = parent.NodeConnectionState;
        }

        private void UpdateDcnStateFromChild(DcnElementRowTag child)
        {
            // The argument is unused; the state is always rebuilt from all current children, e.g.
            // children {ConfiguredPresent, ConfiguredNotPresent} give ConfiguredNotPresent because
            // it comes earlier in severityOrder.
            List<NeighbourState.Values> childrenState = childrenRowTags.Select(c => c.NeighbourState).ToList();
            foreach(NeighbourState.Values state in severityOrder)
            {
                if(childrenState.Any(s => state == s))
                {
                    NeighbourState = state;
                    return;
                }
            }
            // Reached only when no child state appears in severityOrder, including when the last
            // child has been removed.
            NeighbourState = severityOrder.Last();
        }
    }
}
