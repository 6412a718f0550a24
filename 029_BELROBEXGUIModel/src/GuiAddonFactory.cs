/*
 * Finds GUI add-ons among the types registered for TypeDestination.GuiAddon. It creates one
 * instance of each through its parameterless constructor and keeps the instances for the factory's
 * lifetime. Loading happens once, under a lock, either when called directly or on the first
 * GetAllAddons call.
 */
namespace BELROBEX.GUIModel
{
    using BELROBEX.Common;
    using BELROBEX.GuiRD;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;

    public class GuiAddonFactory : IGuiAddonFactory
    {
        #region Private Fields

        private readonly object lockingObject = new object();

        #endregion Private Fields

        #region Private Properties

        private bool AddonsLoaded { get; set; }

        private IList<IAddon> Addons { get; } = new List<IAddon>();

        #endregion Private Properties

        #region Public Methods

        public void LoadAddons()
        {
            lock (this.lockingObject)
            {
                // Checked again inside the lock, so concurrent callers build the list only once.
                if (this.AddonsLoaded)
                {
                    return;
                }

                var registeredTypeCollection = new RegisteredTypeCollection(TypeDestination.GuiAddon);
                this.Addons.Clear();

                foreach (var type in registeredTypeCollection.GetAllKnownTypes())
                {
                    // Skips, without any message, types that lack a public parameterless
                    // constructor and instances that are not an IAddon.
                    var ctorInfo = type.GetConstructor(new System.Type[] { });
                    if (ctorInfo != null)
                    {
                        var addon = ctorInfo.Invoke(new object[] { }) as IAddon;
                        if (addon != null)
                        {
                            Addons.Add(addon);
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LoadAddons: addon type {0}, {1}", addon, addon.Name);
                        }
                    }
                }

                // Set only after the loop completes. If a constructor throws, the flag stays false
                // and a later call starts over after clearing the list.
                this.AddonsLoaded = true;
            }
        }

        public IReadOnlyCollection<IAddon> GetAllAddons()
        {
            // An unlocked pre-check; LoadAddons checks the flag again under the lock.
            if (!this.AddonsLoaded)
            {
                this.LoadAddons();
            }

            // The wrapper is a read-only view over the factory's own list, not a snapshot.
            return new ReadOnlyCollection<IAddon>(this.Addons);
        }

        #endregion Public Methods
    }
}
