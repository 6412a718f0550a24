using System;

namespace BELROBEX.Common
{
    /// <summary>
    /// The level of the API at which a class is meant to be used; Test marks classes used by tests.
    /// </summary>
    public enum ApiLevel
    {
        Test
    }

    /// <summary>
    /// Marks the API level at which a class is meant to be used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ApiVisibilityAttribute : Attribute
    {
        public ApiVisibilityAttribute(ApiLevel level)
        {
            Level = level;
        }

        public ApiLevel Level { get; private set; }
    }
}
