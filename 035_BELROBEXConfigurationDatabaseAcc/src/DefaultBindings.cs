/*
 * On LoadBindings, maps IConfigDbAccess to ConfigDbAccess in the shared container, built through
 * its parameterless constructor because InjectionConstructor gets no arguments.
 */
using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
        }
    }
}
