/*
 * Adds a fluent metadata step that places a StoreAsCloneableAttribute on the described class,
 * replacing any existing one, and returns the same builder so calls can be chained.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace DevExpress.Xpf.Diagram.Native {
    internal static class StoreAsClonableAttributeFluentAPIExtension {
        public static ClassMetadataBuilder<T> StoreAsCloneable<T>(this ClassMetadataBuilder<T> builder) {
            IAttributeBuilderInternal<ClassMetadataBuilder<T>> builderInternal = builder;
            builderInternal.AddOrReplaceAttribute(new StoreAsCloneableAttribute());
            return builder;
        }
    }
}
