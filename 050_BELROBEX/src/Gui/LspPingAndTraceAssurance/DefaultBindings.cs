/*
 * Registers two interface-to-implementation mappings in the shared container when bindings load.
 * Each mapping names a constructor by its parameter types, so the container builds that overload
 * and not another.
 */
using BELROBEX.IocContainer;
using BELROBEX.EvveLia;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.Register<IGraphDefaultLayer, GraphDefaultLayerVM>(new Microsoft.Practices.Unity.InjectionConstructor( typeof(bool) ));

            IoContainer.Container.Register<ILspPingAndTraceGraph, LspPingAndTraceGraph>(
                new Microsoft.Practices.Unity.InjectionConstructor(typeof(IMyGraphBase), typeof(ILspPingAndTraceMeasurementConfigData))
                );
        }
    }
}
