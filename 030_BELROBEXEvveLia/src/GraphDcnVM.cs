/*
 * Graph view model for the eDcn configuration. After the base constructor has set up the graph, it
 * installs NoReshapeHandleProvider as the node reshape-handle implementation, and it logs any
 * exception raised while the base disposes instead of rethrowing it.
 */
using yWorks.Canvas;
using yWorks.yFiles.UI.Model;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using static BELROBEX.GUIModel.DllInfo;

namespace BELROBEX.EvveLia
{
    public class GraphDcnVM : MyGraphBaseVM
    {
        public GraphDcnVM()
            : base(EnumInfoFor.eDcn, false, false)
        {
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
