/*
 * Builds the set of external mini apps once. It goes through the types registered for
 * TypeDestination.GuiExternalMiniApp, creates each one that has a public parameterless constructor
 * and implements IExternalMiniApp, logs it and keeps it. LoadExternalMiniApps does this work under
 * a lock, and GetAllExternalMiniApps calls it lazily before returning a read-only view.
 */
namespace BELROBEX.GUIModel
{
    using BELROBEX.Common;
    using BELROBEX.GuiRD;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;

    public class GuiExternalMiniAppFactory : IGuiExternalMiniAppFactory
    {
        #region Private Fields

        private readonly object lockingObject = new object();

        #endregion Private Fields

        #region Private Properties

        private bool ExternalMiniAppsLoaded { get; set; }

        private IList<IExternalMiniApp> ExternalMiniApps { get; } = new List<IExternalMiniApp>();

        #endregion Private Properties

        #region Public Methods

        public void LoadExternalMiniApps()
        {
            lock (this.lockingObject)
            {
                // A thread that waited on the lock returns here once another thread has finished
                // loading, instead of rebuilding the list.
                if (this.ExternalMiniAppsLoaded)
                {
                    return;
                }

                var registeredTypeCollection = new RegisteredTypeCollection(TypeDestination.GuiExternalMiniApp);
                // Clearing first removes entries left by an earlier attempt that threw before the
                // flag was set.
                this.ExternalMiniApps.Clear();

                foreach (var type in registeredTypeCollection.GetAllKnownTypes())
                {
                    // An empty type array selects the public parameterless constructor; a type
                    // without one gets null here and is skipped.
                    var ctorInfo = type.GetConstructor(new System.Type[] { });
                    if (ctorInfo != null)
                    {
                        // The 'as' cast gives null for a type that does not implement
                        // IExternalMiniApp, and that type is then dropped.
                        var miniApp = ctorInfo.Invoke(new object[] { }) as IExternalMiniApp;
                        if (miniApp != null)
                        {
                            ExternalMiniApps.Add(miniApp);
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LoadExternalMiniApps: External Mini App type {0}, {1}", miniApp, miniApp.Name);
                        }
                    }
                }

                this.ExternalMiniAppsLoaded = true;
            }
        }

        public IReadOnlyCollection<IExternalMiniApp> GetAllExternalMiniApps()
        {
            if (!this.ExternalMiniAppsLoaded)
            {
                this.LoadExternalMiniApps();
            }

            // Callers cannot add or remove items through this view, but it reflects the factory's
            // internal list.
            return new ReadOnlyCollection<IExternalMiniApp>(this.ExternalMiniApps);
        }

        #endregion Public Methods
    }
}
