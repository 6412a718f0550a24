/*
 * Tree layout stage that splits each root's children into two sides. A GenericTreeLayouter is the
 * core, and the exposed placers lay out one side rotated by 270 degrees and the other by 90
 * degrees. A child's side is set by the node placer that the graph's NodePlacerDpKey provider
 * returns for it, compared by reference with the PlacerLeft and PlacerRight instances. DoLayout
 * logs any failure instead of throwing.
 */
using System;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Layout.Tree;
using BELROBEX.Common;
using yWorks.yFiles.Layout;
using tracer = BELROBEX.Common.KnownTracer;

namespace BELROBEX.EvveLia
{
    public class ServiceDetailLayouter : AbstractLayoutStage
    {
        public LayeredNodePlacer PlacerLeft { get; private set; }

        public LayeredNodePlacer PlacerRight { get; private set; }

        public DelegatingNodePlacer PlacerRoot { get; private set; }

        public ServiceDetailLayouter()
        {
            var genericTreeLayouter = new GenericTreeLayouter();

            // Left side: layers are 600 apart, siblings 100 apart, and each parent is centred on
            // its median child.
            PlacerLeft = new LayeredNodePlacer(AbstractRotatableNodePlacer.Matrix.Rot270, AbstractRotatableNodePlacer.Matrix.Rot270)
            {
                RootAlignment = AbstractRotatableNodePlacer.RootAlignment.Median,
                RoutingStyle = LayeredRoutingStyle.Plain,
                LayerSpacing = 600,
                Spacing = 100
            };

            // The right side uses the same layer distance but packs siblings closer, at 60.
            PlacerRight = new LayeredNodePlacer(AbstractRotatableNodePlacer.Matrix.Rot90, AbstractRotatableNodePlacer.Matrix.Rot90)
            {
                RootAlignment = AbstractRotatableNodePlacer.RootAlignment.Median,
                RoutingStyle = LayeredRoutingStyle.Plain,
                LayerSpacing = 600,
                Spacing = 60

            };
            // PlacerRoot hands upper-left children to PlacerLeft and lower-right children to
            // PlacerRight.
            PlacerRoot = new MyDelegatingNodePlacer(AbstractRotatableNodePlacer.Matrix.Default, PlacerLeft, PlacerRight);

            CoreLayouter = genericTreeLayouter;
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            try
            {
                DoLayoutCore(graph);
            }
            catch (Exception ex)
            {
                // The exception is only written to the GUI tracer at error level. The caller sees
                // a normal return, whatever state the layout had reached.
                Logging.Write(tracer.GUI, TracingLevel.Error, "LinkLayouter:  {0}", ex.Message);
            }
        }


        internal class MyDelegatingNodePlacer : DelegatingNodePlacer
        {
            public MyDelegatingNodePlacer(AbstractRotatableNodePlacer.Matrix modificationMatrix,
                INodePlacer placerUpperLeft,
                INodePlacer placerLowerRight) : base(modificationMatrix, placerUpperLeft, placerLowerRight)
            { }


            /// <summary>
            /// Collects the local root's direct successors whose assigned placer is
            /// PlacerLowerRight. A child with any other placer, or with none, is left out of this
            /// list.
            /// </summary>
            protected override NodeList GetLowerRightChildren(Node localRoot, LayoutGraph graph)
            {
                var children = new NodeList();
                var placers = localRoot.Graph.GetDataProvider(
                    GenericTreeLayouter.NodePlacerDpKey);
                foreach (Edge ie in localRoot.OutEdges)
                {
                    if (placers.Get(ie.Target) == PlacerLowerRight)
                    {
                        children.Add(ie.Target);
                    }
                }

                return children;
            }

            /// <summary>
            /// Mirror of GetLowerRightChildren, keeping the children assigned to PlacerUpperLeft.
            /// </summary>
            protected override NodeList GetUpperLeftChildren(Node localRoot, LayoutGraph graph)
            {
                var children = new NodeList();
                IDataProvider placers = localRoot.Graph.GetDataProvider(
                    GenericTreeLayouter.NodePlacerDpKey);
                foreach (Edge ie in localRoot.OutEdges)
                {
                    if (placers.Get(ie.Target) == PlacerUpperLeft)
                    {
                        children.Add(ie.Target);
                    }
                }
                return children;
            }
        }
    }
}
