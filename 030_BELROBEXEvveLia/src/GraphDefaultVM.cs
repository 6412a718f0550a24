/*
 * Graph view model for the eDefaultEnabled configuration, whose folding and undo flags come from
 * the caller. It installs NoReshapeHandleProvider for nodes and logs exceptions from base disposal
 * instead of rethrowing them. Whenever the graph model is removed, it registers an edge
 * intersection calculator again.
 */
using yWorks.Canvas;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using static BELROBEX.GUIModel.DllInfo;
using System;

namespace BELROBEX.EvveLia
{
    public class GraphDefaultVM : MyGraphBaseVM
    {
        public GraphDefaultVM(bool foldingEnabled = false, bool undoEnabled = false)
            : base(EnumInfoFor.eDefaultEnabled, foldingEnabled, undoEnabled)
        {
            ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());
        }

        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
            }
            catch (Exception e)
            {
                Common.Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        public override void RemoveGraphModel()
        {
            base.RemoveGraphModel();
            // This is registered after the base removal, so the decorator holds it afterwards; the
            // predicate accepts every port, so all ports use DefaultEdgeIntersectionCalculator.
            ItsGraphVM.GetDecorator().PortDecorator.EdgeIntersectionDecorator
                .SetImplementation(port => true, new DefaultEdgeIntersectionCalculator());
        }
    }
}
