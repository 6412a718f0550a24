/*
 * Discovers helper classes in a module directory and keeps one instance per helper type.
 * LoadDDMIBAssembliesFromDirectory asks AssemblyScanner for every type carrying the N50DDMIBHelper
 * attribute. It builds each one through a constructor that takes the NetworkConfigurator and
 * registers it with AddHelper, and RegisteredHelpers hands out the result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.DDMib
{
    public class DDMibFactory
    {
        private Dictionary<string, DDMibFactoryHelper> helpers;

        public DDMibFactory()
        {
            this.helpers = new Dictionary<string, DDMibFactoryHelper>();
        }
        internal void AddHelper(DDMibFactoryHelper helper)
        {
            // Helpers are keyed by HelperType, so the first helper registered under a name wins
            // and later ones with the same name are dropped without notice.
            if (!helpers.ContainsKey(helper.HelperType))
            {
                helpers.Add(helper.HelperType, helper);
            }
        }

        public IEnumerable<DDMibFactoryHelper> RegisteredHelpers
        {
            get
            {
                // Returns a copy, so callers cannot change the registry through it.
                return new List<DDMibFactoryHelper>(helpers.Values);
            }
        }

        public void LoadDDMIBAssembliesFromDirectory(string moduleDirectory, NetworkConfigurator nc)
        {
            foreach (Type t in AssemblyScanner.GetAllTypesWithAttribute(moduleDirectory, typeof(N50DDMIBHelper)))
            {
                // Types without a public constructor taking exactly a NetworkConfigurator are
                // skipped, as are constructed instances that are not a DDMibFactoryHelper.
                ConstructorInfo ctor = t.GetConstructor(new Type[] { typeof(NetworkConfigurator) });
                if (ctor != null)
                {
                    var ddMibHelper = ctor.Invoke(new object[] { nc }) as DDMibFactoryHelper;
                    if (ddMibHelper != null)
                    {
                        AddHelper(ddMibHelper);
                    }
                }
            }
        }
    }
}
