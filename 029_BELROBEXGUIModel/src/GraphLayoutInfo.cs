/*
 * Holds one graph's saved layout: the background image bytes, opacity and scale, each node's
 * position and size, each link's bend points and each group's position, size and opacity, all
 * keyed by integer or long ids. Serialize builds a GuiViewData with new dictionaries. Deserialize
 * adds entries into this instance's existing dictionaries, so it suits a fresh instance;
 * FromGuiViewData uses one, and a key that is already present makes Add throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core.Native;

namespace BELROBEX.GUIModel
{
    public sealed class GraphLayoutInfo
    {
        private double backgroundOpacity;

        public byte[] BackgroundBytes { get; set; }

        public double BackgroundOpacity
        {
            get { return backgroundOpacity; }
            // Clamps into [0, 1]: 1.5 is stored as 1 and -0.2 as 0.
            set { backgroundOpacity = Math.Min(Math.Max(value, 0), 1); }
        }
        public int BackgroundScale { get; set; }
        public DateTime TimeStamp { get; set; }

        public Dictionary<int, NodeLayoutData> NodeData { get; } = new Dictionary<int, NodeLayoutData>();
        public Dictionary<long, List<Point>> LinkBendPoints { get; } = new Dictionary<long, List<Point>>();
        public Dictionary<int, GroupLayoutData> GroupData { get; } = new Dictionary<int, GroupLayoutData>();

        public GraphLayoutInfo()
        {
            // A fresh layout is stamped with the local time; Deserialize overwrites the stamp with
            // the stored one.
            TimeStamp = DateTime.Now;
        }

        public GuiViewData Serialize()
        {
            // ToDictionary builds new dictionaries, but the bend-point lists are the same List
            // instances, so editing them after serializing also changes the GuiViewData.
            return new GuiViewData
            {
                BackgroundBytes = this.BackgroundBytes,
                BackgroundOpacity = this.BackgroundOpacity,
                BackgroundScale = this.BackgroundScale,
                NodeData = this.NodeData.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Serialize()),
                LinkBendPoints = this.LinkBendPoints.ToDictionary(kvp => kvp.Key, kvp => kvp.Value),
                GroupData = this.GroupData.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Serialize()),
                TimeStamp = this.TimeStamp
            };
        }

        public void Deserialize(GuiViewData viewData)
        {
            this.BackgroundBytes = viewData.BackgroundBytes;
            // Assigning through the property clamps a stored opacity that falls outside [0, 1].
            this.BackgroundOpacity = viewData.BackgroundOpacity;
            this.BackgroundScale = viewData.BackgroundScale;
            this.TimeStamp = viewData.TimeStamp;
            foreach (KeyValuePair<int, GuiViewData.GuiNodeData> keyData in viewData.NodeData)
            {
                NodeLayoutData nodeLayout = new NodeLayoutData();
                nodeLayout.Deserialize(keyData.Value);
                this.NodeData.Add(keyData.Key, nodeLayout);
            }

            foreach (KeyValuePair<int, GuiViewData.GuiGroupData> keyData in viewData.GroupData)
            {
                GroupLayoutData groupLayout = new GroupLayoutData();
                groupLayout.Deserialize(keyData.Value);
                GroupData.Add(keyData.Key, groupLayout);
            }

            // The bend-point lists are shared with viewData rather than copied.
            this.LinkBendPoints.AddRange(viewData.LinkBendPoints.ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
        }

        public static GraphLayoutInfo FromGuiViewData(GuiViewData viewData)
        {
            GraphLayoutInfo result = new GraphLayoutInfo();
            result.Deserialize(viewData);
            return result;
        }

        public class NodeLayoutData
        {
            public Point Position { get; set; }
            /// <summary>
            /// Node size is held as a Point, while group size uses Size.
            /// </summary>
            public Point Size { get; set; }
            public GuiViewData.GuiNodeData Serialize()
            {
                return new GuiViewData.GuiNodeData
                {
                    Position = this.Position,
                    Size = this.Size
                };
            }

            public void Deserialize(GuiViewData.GuiNodeData nodeData)
            {
                this.Position = nodeData.Position;
                this.Size = nodeData.Size;
            }
        }

        public class GroupLayoutData
        {
            public Point Position { get; set; }
            public Size Size { get; set; }
            /// <summary>
            /// Defaults to 1. Unlike the background opacity it is not clamped, so a stored value
            /// passes through unchanged.
            /// </summary>
            public double Opacity { get; set; } = 1;

            public GuiViewData.GuiGroupData Serialize()
            {
                return new GuiViewData.GuiGroupData
                {
                    Position = this.Position,
                    Size = this.Size,
                    Opacity = this.Opacity
                };
            }

            public void Deserialize(GuiViewData.GuiGroupData groupData)
            {
                this.Position = groupData.Position;
                this.Size = groupData.Size;
                this.Opacity = groupData.Opacity;
            }
        }
    }
}
