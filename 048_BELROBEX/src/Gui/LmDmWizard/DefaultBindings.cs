/*
 * Registers two interface-to-class mappings in the Unity container: the default graph layer, built
 * through its bool constructor, and ILmDmGraph, built through the LmDmGraph constructor taking a
 * graph base and measurement config data.
 */
using BELROBEX.Gui.LmDmAssurance;
using BELROBEX.EvveLia;
using BELROBEX.IocContainer;

using Microsoft.Practices.Unity;

namespace BELROBEX.Gui.LmDmWizard
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.Register<IGraphDefaultLayer, GraphDefaultLayerVM>(
                new InjectionConstructor(typeof(bool)));
            IoContainer.Container.Register<ILmDmGraph, LmDmGraph>(
                    new InjectionConstructor(typeof(IMyGraphBase), typeof(ILmDmMeasurementConfigData)));
        }
    }
}
