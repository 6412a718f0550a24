using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.Common.Property;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Finds the property classes marked [ExpertWriteProperty] in the loaded assemblies: the
    /// properties an expert may write by name.
    /// </summary>
    public class ExpertWritePropertyHelper
    {
        /// <summary>
        /// The properties of the category; AllExtendend gives those of every category.
        /// </summary>
        public List<ExpertPropertyDescription> GetPropertyTypesForCategory(Category category)
        {
            return GetExpertPropertyTypes()
                .Where(t => category == Category.AllExtendend || t.GetCustomAttribute<ExpertWritePropertyAttribute>().Category == category)
                .Select(t => new ExpertPropertyDescription(t, t.GetCustomAttribute<ExpertWritePropertyAttribute>()))
                .ToList();
        }

        /// <summary>
        /// Null when no expert property has that name.
        /// </summary>
        public ExpertPropertyDescription GetPropertyDescriptionForPropertyName(string propertyName)
        {
            var type = GetExpertPropertyTypes().FirstOrDefault(t => t.Name == propertyName);
            return type == null ? null : new ExpertPropertyDescription(type, type.GetCustomAttribute<ExpertWritePropertyAttribute>());
        }

        private static IEnumerable<Type> GetExpertPropertyTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(ExpertWritePropertyAttribute), false)))
                {
                    yield return type;
                }
            }
        }
    }
}
