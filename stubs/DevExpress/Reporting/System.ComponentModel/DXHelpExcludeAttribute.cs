// Stand-in for System.ComponentModel.DXHelpExcludeAttribute (DevExpress.Data): marks a member as left
// out of the generated help.
using System;

namespace System.ComponentModel
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DXHelpExcludeAttribute : Attribute
    {
        public DXHelpExcludeAttribute(bool exclude)
        {
            Exclude = exclude;
        }

        public bool Exclude { get; }
    }
}
