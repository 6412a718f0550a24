// Stand-in for DevExpress.Xpf.Utils.Themes.ThemeKeyExtensionGeneric: a theme resource key not tied to an
// enum of keys; subclasses say what makes two keys equal. The key is its own markup value.
using System;
using System.Windows;

namespace DevExpress.Xpf.Utils.Themes
{
    public abstract class ThemeKeyExtensionGeneric : ResourceKey
    {
        public override System.Reflection.Assembly Assembly
        {
            get { return GetType().Assembly; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
