/*
 * Graph view model for the eLayered configuration, with folding chosen by the caller. It sets
 * EdgesInFront and installs NoReshapeHandleProvider for node reshape handles. Any exception from
 * base disposal is caught and logged at error level with the runtime type name instead of being
 * rethrown.
 */
using yWorks.Canvas;
using yWorks.yFiles.UI.Model;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using static BELROBEX.GUIModel.DllInfo;
using System;

namespace BELROBEX.EvveLia
{
    public class GraphDefaultLayerVM : MyGraphBaseVM, IGraphDefaultLayer
    {
        public GraphDefaultLayerVM(bool foldingEnabled = false)
            : base(EnumInfoFor.eLayered
                  , foldingEnabled, false)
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
            catch (Exception e)
            {
                Common.Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }
    }
}
