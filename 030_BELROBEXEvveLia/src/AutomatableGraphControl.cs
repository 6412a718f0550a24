/*
 * Subclasses the yFiles GraphControl so that WPF UI Automation receives a custom peer for it. When
 * WPF asks the control for a peer, it subscribes to its own UpdatedVisual event, sets a static
 * flag shared by all instances and keeps the new peer in a field. Each later visual update tells
 * that peer to reset its cached children. The nested peer reports a fixed name, the Custom control
 * type and itself as a control element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using yWorks.yFiles.UI;
using System.Windows.Automation.Provider;

namespace BELROBEX.EvveLia
{
    public class AutomatableGraphControl : GraphControl
    {
        public GraphControlAutomationPeer AutomationPeer
        {
            get { return peer; }
        }

        /// <summary>
        /// Shared by every instance and set only in OnCreateAutomationPeer, so it turns true once
        /// any instance has built a peer and nothing shown sets it back.
        /// </summary>
        private static bool automationTest = false;

        public static bool AutomationTest
        {
            get { return automationTest; }
        }

        private GraphControlAutomationPeer peer = null;

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            UpdatedVisual += AutomatableGraphControl_UpdatedVisual;
            automationTest = true;
            // Stores the peer before returning it, so UpdatedVisual has a peer whose children
            // cache it can reset.
            return peer = new GraphControlAutomationPeer(this);
        }

        void AutomatableGraphControl_UpdatedVisual(object sender, RoutedEventArgs e)
        {
            if (peer != null)
            {
                peer.ResetChildrenCache();
            }
        }

        public class GraphControlAutomationPeer : FrameworkElementAutomationPeer
        {
            public GraphControlAutomationPeer(System.Windows.FrameworkElement owner)
                : base(owner)
            {
                // Any FrameworkElement is accepted by the signature but only GraphControls pass,
                // which keeps the cast in MyOwner valid.
                if (!(owner is GraphControl))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }

            protected override string GetNameCore()
            {
                // Every instance reports this same name, whatever the owner's own name is.
                return "TheGraphControl";
            }

            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Custom;
            }

            protected override List<AutomationPeer> GetChildrenCore()
            {
                return base.GetChildrenCore();
            }

            protected override bool IsControlElementCore()
            {
                return true;
            }

            private GraphControl MyOwner
            {
                get { return (GraphControl)Owner; }
            }
        }
    }
}
