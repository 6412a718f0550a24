/*
 * Base class for binding modules that the container finds by scanning assemblies.
 */
namespace BELROBEX.IocContainer
{
    public abstract class ContainerBindings
    {
        public abstract void LoadBindings();
    }
}
