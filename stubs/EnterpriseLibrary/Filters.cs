// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Filters: filters that decide, before any source
// is looked at, whether a LogEntry is written at all.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Filters
{
    public interface ILogFilter
    {
        string Name { get; }

        /// <summary>True lets the entry through.</summary>
        bool Filter(LogEntry log);
    }

    public enum CategoryFilterMode
    {
        /// <summary>An entry passes unless one of its categories is listed.</summary>
        AllowAllExceptDenied,

        /// <summary>An entry passes only when every one of its categories is listed.</summary>
        DenyAllExceptAllowed
    }

    public class CategoryFilter : ILogFilter
    {
        public CategoryFilter(string name, ICollection<string> categoryFilters, CategoryFilterMode categoryFilterMode)
        {
            Name = name;
            CategoryFilters = categoryFilters;
            CategoryFilterMode = categoryFilterMode;
        }

        public string Name { get; }

        public ICollection<string> CategoryFilters { get; }

        public CategoryFilterMode CategoryFilterMode { get; }

        public bool Filter(LogEntry log) => CategoryFilterMode == CategoryFilterMode.AllowAllExceptDenied
            ? !log.Categories.Any(CategoryFilters.Contains)
            : log.Categories.All(CategoryFilters.Contains);
    }
}
