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
            // Statics.GuiAddonFactory resolves the add-on factory here (the add-ons mini app lists what it loads).
            IoContainer.Container.RegisterSingleton<GUIModel.IGuiAddonFactory, GUIModel.GuiAddonFactory>();
            // Statics.GuiExternalMiniAppFactory resolves the mini app factory here (the inventory screen hosts the reports mini app).
            IoContainer.Container.RegisterSingleton<GUIModel.IGuiExternalMiniAppFactory, GUIModel.GuiExternalMiniAppFactory>();
        }
    }
}
