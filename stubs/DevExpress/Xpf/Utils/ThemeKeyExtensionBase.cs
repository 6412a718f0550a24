// Stand-in for DevExpress.Xpf.Utils.Themes: the resource keys of a control's theme (an enum value and the
// key type that names it) and the lookup of a resource by such a key. Themes are not shipped, so a
// lookup finds only resources the application adds under these keys.
using System;
using System.Windows;

namespace DevExpress.Xpf.Utils.Themes
{
    public abstract class ThemeKeyExtensionBase<T> : ResourceKey where T : struct
    {
        public T ResourceKey { get; set; }

        public override System.Reflection.Assembly Assembly
        {
            get { return GetType().Assembly; }
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((ThemeKeyExtensionBase<T>)obj).ResourceKey.Equals(ResourceKey);
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode() ^ ResourceKey.GetHashCode();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public static class ThemeKeyExtensions
    {
        public static TResource FindResourceByThemeKey<TExtension, TKey, TResource>(this FrameworkElement element, TKey key)
            where TExtension : ThemeKeyExtensionBase<TKey>, new() where TKey : struct where TResource : class
        {
            return element.TryFindResource(new TExtension { ResourceKey = key }) as TResource;
        }
    }
}
