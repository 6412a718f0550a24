namespace BELROBEX.EvveLia
{
    using Microsoft.Practices.Unity;

    using BELROBEX.Common;
    using BELROBEX.IocContainer;

    public class DefaultBindings : ContainerBindings
    {
        public override void LoadBindings()
        {
            // An empty InjectionConstructor makes Unity use the parameterless constructor, and a
            // single instance is shared by all resolves.
            IoContainer.Container.RegisterSingleton<IRouteTableHelper, RouteTableHelper>(new InjectionConstructor());
        }
    }
}
