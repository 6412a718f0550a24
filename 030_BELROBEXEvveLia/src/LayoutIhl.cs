/*
 * Configures an incremental hierarchic layout, top to bottom, wrapped in a RecursiveGroupLayouter
 * that becomes the base layouter, and pins nodes to layers from their ModelItemTag.IhlLayer. A
 * layer-constraint factory bound to the graph holds per-node constraints. Both ClearLayouters and
 * DoIhlConstraintLayout remove those constraints from every node first, so constraints from one
 * run never carry into the next. DoIhlConstraintLayout then adds top, bottom, same-layer and below
 * constraints and starts the layout.
 */
using yWorks.Support;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Hierarchic;
using yWorks.yFiles.Layout.Hierarchic.Incremental;
using yWorks.yFiles.Layout.Grouping;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class LayoutIhl: LayoutBase
    {
        #region Private Members

        /// <summary>
        /// Created once against the graph in the constructor; constraints added through it stay on
        /// the nodes until RemoveConstraints is called for each node.
        /// </summary>
        private readonly ILayerConstraintFactory layerConstraintFactory;

        #endregion

        #region Public Properties

        public IncrementalHierarchicLayouter IhlLayouter { get; private set; }

        #endregion

        #region C'Tor/D'Tor

        public LayoutIhl(IMyGraphBase graphBase):
            base(graphBase)
        {
            // First and last edge segments keep at least 80 units, layers are at least 120 high,
            // and nodes align at the middle of their layer (0.5).
            IhlLayouter = new IncrementalHierarchicLayouter
            {
                ComponentLayouterEnabled = false,
                LayoutOrientation = LayoutOrientation.TopToBottom,
                OrthogonalRouting = true,
                RecursiveGroupLayering = false,

                EdgeLayoutDescriptor =
                {
                    MinimumFirstSegmentLength = 80,
                    MinimumLastSegmentLength = 80,
                    OrthogonallyRouted = false,
                    MinimumDistance = 75
                },

                NodeLayoutDescriptor =
                {
                    LayerAlignment = 0.5,
                    MinimumLayerHeight = 120,
                    MinimumDistance = 20
                },

                ConsiderNodeLabels = false,
                IntegratedEdgeLabeling = false,
                ParallelEdgeLayouterEnabled = false,
                NodeToNodeDistance = 50,
                EdgeToEdgeDistance = 30,
            };

            // create the constraint factory
            layerConstraintFactory = IhlLayouter.CreateIncrementalLayerConstraintFactory(ItsGraphBase.ItsGraphVM);

            // Wraps the hierarchic layouter so group contents are laid out recursively, and is
            // stored in ItsLayouter.
            var rg = new RecursiveGroupLayouter(IhlLayouter)
            {
                AutoAssignPortCandidates = true,
                ConsiderSketch = false,
            };
            ItsLayouter = rg;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes every node's layer constraints before the base clear, so a later layout does not
        /// inherit them.
        /// </summary>
        public override void ClearLayouters()
        {
            foreach (var node in ItsGraphBase.ItsGraphVM.Nodes)
            {
                layerConstraintFactory.RemoveConstraints(node);
            }
            base.ClearLayouters();
        }

        #endregion

        #region Public Methods

        public void DoIhlConstraintLayout(int animationTime = 300)
        {
            foreach (var node in ItsGraphBase.ItsGraphVM.Nodes)
            {
                layerConstraintFactory.RemoveConstraints(node);
            }

            // Slots 0 to 7 stand for IhlLayer 1 to 8. Layers 0 and 8 continue before reaching the
            // array, so only slots 0 to 6 fill. An IhlLayer outside 0 to 8 raises an index
            // exception.
            var ihlNodes = new INode[8];
            foreach (var node in ItsGraphBase.ItsGraphVM.Nodes)
            {
                // Nodes without a ModelItemTag get no constraint.
                var mti = node.Tag as ModelItemTag;
                if (mti == null)
                    continue;

                var ihlLayer = mti.IhlLayer;
                switch (ihlLayer)
                {
                    case 0:
                        layerConstraintFactory.AddPlaceNodeAtBottomConstraint(node);
                        continue;
                    case 8:
                        layerConstraintFactory.AddPlaceNodeAtTopConstraint(node);
                        continue;
                }

                // The first node of each layer becomes its anchor, and later ones are tied to it.
                // Example: A and B with IhlLayer 3 and C with 2 give slot 2 = A, B in A's layer,
                // and slot 1 = C.
                var ihlLayerPrev = mti.IhlLayer - 1;
                var sameLayer = ihlNodes[ihlLayerPrev];
                if (sameLayer == null)
                {
                    ihlNodes[ihlLayerPrev] = node;
                }
                else
                {
                    layerConstraintFactory.AddPlaceNodeInSameLayerConstraint(sameLayer, node);
                }
            }

            // Slot 1 (layer 2) is placed below slot 0 (layer 1) with weight 200; the higher layers
            // use weight 1000. A call is skipped when either of its slots stayed empty.
            if (ihlNodes[1] != null && ihlNodes[0] != null)
                layerConstraintFactory.AddPlaceNodeBelowConstraint(ihlNodes[1], ihlNodes[0], 200);
            // Continuing the example, A (slot 2) is placed below C (slot 1) with weight 1000. Slot
            // 6 (layer 7) is never chained.
            if (ihlNodes[2] != null && ihlNodes[1] != null)
                layerConstraintFactory.AddPlaceNodeBelowConstraint(ihlNodes[2], ihlNodes[1], 1000);
            if (ihlNodes[3] != null && ihlNodes[2] != null)
                layerConstraintFactory.AddPlaceNodeBelowConstraint(ihlNodes[3], ihlNodes[2], 1000);
            if (ihlNodes[4] != null && ihlNodes[3] != null)
                layerConstraintFactory.AddPlaceNodeBelowConstraint(ihlNodes[4], ihlNodes[3], 1000);
            if (ihlNodes[5] != null && ihlNodes[4] != null)
                layerConstraintFactory.AddPlaceNodeBelowConstraint(ihlNodes[5], ihlNodes[4], 1000);

            // Starts the layout through the base with the constraints in place.
            DoItsLayoutNetwork(0, false);
        }

        #endregion
    }
}
