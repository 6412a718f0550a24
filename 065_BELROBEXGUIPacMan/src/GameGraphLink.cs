using System.Collections.Generic;
using System.Windows;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// A schematic high-level link between two nodes, forming a path to follow by the player or enemies
    /// </summary>
    internal class GameGraphLink
    {
        private GameGraphNode sourceNode;
        private GameGraphNode targetNode;

        /// <summary>
        /// Source node in the link
        /// </summary>
        public GameGraphNode SourceNode
        {
            get { return sourceNode; }
            set
            {
                // Remove reference to old link from old source node
                SourceNode?.Links.Remove(this);

                // Update source node
                sourceNode = value;

                // Add reference to link from new source node
                SourceNode?.Links.Add(this);
            }
        }

        /// <summary>
        /// Target note in the link
        /// </summary>
        public GameGraphNode TargetNode
        {
            get { return targetNode; }
            set
            {
                // Remove reference to old link from old target node
                TargetNode?.Links.Remove(this);

                // Update target node
                targetNode = value;

                // Add reference to link from new target node
                TargetNode?.Links.Add(this);
            }
        }

        /// <summary>
        /// List of intermediate points on the path from source to target node
        /// </summary>
        public List<Point> IntermediatePoints { get; } = new List<Point>();

        /// <summary>
        /// Link segments owned by this link
        /// </summary>
        public List<GameGraphLinkSegment> LinkSegments { get; } = new List<GameGraphLinkSegment>();


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceNode">Source node of he link</param>
        /// <param name="targetNode">Target node of the link</param>
        public GameGraphLink(GameGraphNode sourceNode, GameGraphNode targetNode)
        {
            // The setters register this link in each node's Links. A link whose source and target
            // are the same node is added to that node twice.
            SourceNode = sourceNode;
            TargetNode = targetNode;
        }

        /// <summary>
        /// Constructor including a collection of intermediate points between the source and target node that the link segment should pass through
        /// </summary>
        public GameGraphLink(GameGraphNode sourceNode, GameGraphNode targetNode, List<Point> intermediatePoints)
        {
            SourceNode = sourceNode;
            TargetNode = targetNode;
            // The points are copied into this link's own list, so later changes to the caller's
            // list do not affect it.
            IntermediatePoints.AddRange(intermediatePoints);
        }


        #region IDisposable Support

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Clean up any references to this object
                    SourceNode = null;
                    TargetNode = null;
                    IntermediatePoints.Clear();
                    LinkSegments.Clear();
                }

                // disposed state is set to true.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // do not change the code in this method
            Dispose(true);
        }

        #endregion
    }
}
