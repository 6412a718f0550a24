/*
 * Builds display strings for paper kinds. A paper kind's name is looked up in a resource table
 * found through DevExpress.Data.ResFinder and falls back to the enum's own text.
 * CreateLocalizedString then appends a prefix and, when PaperSizeCalculator knows the kind, its
 * size string.
 */
namespace DevExpress.Diagram.Core.Native {
    using System;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Resources;
	
    public static class PaperKindHelper { 
        static ResourceManager defaultResourceManager;
        /// <summary>
        /// Created lazily on the first read and reused after that.
        /// </summary>
        internal static ResourceManager DefaultResourceManager { 
            get { 
                if (defaultResourceManager == null) { 
                    defaultResourceManager = CreateResourceManager(typeof(DevExpress.Data.ResFinder)); 
                } 
                return defaultResourceManager; 
            } 
        } 
        static ResourceManager CreateResourceManager(Type resourceFinder) { 
            string resName = "PropertyNamesRes"; 
            // The resource base name is the finder type's namespace plus ".PropertyNamesRes", read
            // from that type's assembly.
            return new ResourceManager(resourceFinder.Namespace + "." + resName, resourceFinder.Assembly); 
        }
        static string GetString(string fullName, object value) {
            string resourceName = fullName + "." + value;
            // A missing resource gives null, so the raw enum value text is used instead.
            return DefaultResourceManager.GetString(resourceName) ?? value.ToString();
        }
        static public string GetPaperKindString(PaperKind value) {
            // Keys take the form of the type name plus the member, for example
            // "System.Drawing.Printing.PaperKind.A4" for PaperKind.A4.
            string fullTypeName = "System.Drawing.Printing." + value.GetType().Name;
            return GetString(fullTypeName, value);
        }
        public static string CreateLocalizedString(PaperKind paperKind) {
            PaperSizeInfo value = null;
            PaperSizeCalculator.PaperSizeTable.TryGetValue(paperKind, out value);
            // For kinds missing from the size table, value stays null and the size part is an
            // empty string; otherwise the size is appended after ":  ".
            return string.Format("{0}{1}{2}", GetPaperKindString(paperKind), PaperSizeCalculator.GetForcedKindsPrefix(paperKind, " {0}"), value != null ? ":  " + value.SizeString : string.Empty);
        }

    }
}
