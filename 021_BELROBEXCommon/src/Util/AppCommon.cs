/*
 * Sets up process-wide start-up state. Initialize hooks an unhandled-exception logger and an
 * assembly-resolve handler into the current AppDomain. It then loads IoC bindings from the brand
 * assembly, and next from either every scanned assembly or only the already loaded ones that pass
 * the public-key filter. The resolve handler never supplies an assembly; it only logs each
 * unresolved simple name once, tracked in the shared ignored list that Initialize clears.
 */
using BELROBEX.IocContainer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BELROBEX.Common.Util
{
    public static class AppCommon
    {
        /// <summary>
        /// Simple names already reported as unresolvable, so each is logged at most once until
        /// Initialize clears the list.
        /// </summary>
        private static readonly List<string> ignored = new List<string>();

        /// <summary>
        /// Any exception from loading the assembly or enumerating its types is discarded, so
        /// callers never see a failure from this method.
        /// </summary>
        public static void DartLicenseHack()
        {
            try
            {
                // We cannot reference System.ServiceModel because this would pull System.ServiceModel as a dependency for other dlls. We load the Assembly Dynamically.

                var assembly = Assembly.Load("System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");

                if (assembly != null)
                {
                    // We will hang. In a normal application this will throw but not during dynamic binding.
                    assembly.GetTypes();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each call attaches both AppDomain handlers once more, so the handlers run once per
        /// Initialize call made.
        /// </summary>
        public static void Initialize(bool loadAllTxcareAssemblies)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            AppDomain.CurrentDomain.AssemblyResolve += MyAssemblyResolveEventHandler;
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());

            IEnumerable<Assembly> assemblies;
            if (loadAllTxcareAssemblies)
            {
                assemblies = AssemblyScanner.GetAllTxcareAssemblies();
            }
            else
            {
                assemblies = AssemblyScanner.FilterTxCareAssemblies(AppDomain.CurrentDomain.GetAssemblies());
            }

            WCFThreadPoolHelper.SetMinAndMaxThreadPoolWorkers();
            IoContainer.Container.LoadBindingFromAssemblies(assemblies);

#pragma warning disable 4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            ErrorCode.InitializeErrorTextsAsync();
#pragma warning restore 4014 // Because this call is not awaited, execution of the current method continues before the call is completed

            ignored.Clear();
            ForTestingOnly.Initialize();
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Logging.Write(KnownTracer.Common, TracingLevel.Error, args.ExceptionObject.ToString());
            Logging.Flush();
        }

        static Assembly MyAssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            // Example: a lookup for "Foo.resources, Culture=de" yields the simple name
            // "Foo.resources" and returns null at once, without logging or recording it.
            if (ignored.Contains(name) || name.EndsWith(".resources")) return null;

            ignored.Add(name);
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Tried to resolve non-existing assembly '{0}'", name);
            return null;
        }
    }
}
