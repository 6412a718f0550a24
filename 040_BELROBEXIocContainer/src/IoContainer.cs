namespace BELROBEX.IocContainer
{
    public class IoContainer
    {
        private static IContainer container;
        public static IContainer Container
        {
            // Created lazily on first access. Passing null to SetContainer makes the next access
            // build a new ElmeNoContainer.
            get { return container ?? (container = new ElmeNoContainer()); }
        }

        public static void SetContainer(IContainer newContainer)
        {
            container = newContainer;
        }
    }
}
