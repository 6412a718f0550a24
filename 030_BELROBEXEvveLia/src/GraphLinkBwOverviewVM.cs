/*
 * Graph view model for the eBandwidthOverview configuration. It sets EdgesInFront and installs
 * NoReshapeHandleProvider as the node reshape-handle implementation. Any exception from base
 * disposal is caught and logged at error level with the runtime type name instead of being
 * rethrown.
 */
using yWorks.Canvas;
using yWorks.yFiles.UI.Model;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using static BELROBEX.GUIModel.DllInfo;

namespace BELROBEX.EvveLia
{
    public class GraphLinkBwOverviewVM : MyGraphBaseVM
    {
        public GraphLinkBwOverviewVM()
            : base(EnumInfoFor.eBandwidthOverview, false, false)
        {
            this.EdgesInFront = true;

            ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());
        }

        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
            }
            catch (System.Exception e)
            {
                Common.Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }
    }
}
