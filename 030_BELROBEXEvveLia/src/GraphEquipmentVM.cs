/*
 * Graph view model for the eEquipmentConfig configuration. It switches off group-bound adjustment
 * and base selection, installs NoReshapeHandleProvider for nodes, and logs exceptions from base
 * disposal instead of rethrowing them.
 */
using yWorks.Canvas;
using yWorks.yFiles.UI.Model;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using static BELROBEX.GUIModel.DllInfo;

namespace BELROBEX.EvveLia
{
    public class GraphEquipmentVM : MyGraphBaseVM
    {
        public GraphEquipmentVM()
            : base(EnumInfoFor.eEquipmentConfig, false, false)
        {
            // group nodes are not automatically resized
            this.AutoAdjustGroupNodeBounds = false;
            // The flag is also applied to ItsGroupedGraph explicitly, so the grouped graph uses
            // the same false value as the view model.
            this.ItsGroupedGraph.AutoAdjustGroupNodeBounds = this.AutoAdjustGroupNodeBounds;

            this.BaseSelectionEnabled = false;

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
