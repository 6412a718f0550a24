/*
 * Registers a single ScriptingContext instance as the container's IScriptingContext when bindings
 * load.
 */
using BELROBEX.IocContainer;

namespace TXCare_Script
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.RegisterInstance<IScriptingContext>(new ScriptingContext());
        }
    }
}
