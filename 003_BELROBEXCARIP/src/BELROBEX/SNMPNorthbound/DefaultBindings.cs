/*
 * Sets up the container's default mappings: one config database accessor registered as a
 * singleton, and two named UDP client mappings, "rx" built through its int-parameter constructor
 * and "tx" through its parameterless one.
 */
namespace BELROBEX.CARIP
{
    using Microsoft.Practices.Unity;

    using BELROBEX.CARIP;
    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.IocContainer;

    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
            IoContainer.Container.RegisterWithName<IUdpClient, UdpClient>("rx", new InjectionConstructor(typeof(int)));
            IoContainer.Container.RegisterWithName<IUdpClient, UdpClient>("tx", new InjectionConstructor());
        }
    }
}
