/*
 * Binds IConfigDbAccess to a single ConfigDbAccess, built with its parameterless constructor, for
 * the daemon's Init to resolve.
 */
using Microsoft.Practices.Unity;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.AppScheduler
{
	public class DefaultBindings : ContainerBindings
	{
		public override void LoadBindings()
		{
			IoContainer.Container.RegisterSingleton<IConfigDbAccess, ConfigDbAccess>(new InjectionConstructor());
		}

	}
}
