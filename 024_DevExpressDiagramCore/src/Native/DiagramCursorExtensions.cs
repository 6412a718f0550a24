/*
 * Opens an embedded cursor resource by name from the assembly that holds IDiagramControl.
 */
using System.IO;
namespace DevExpress.Diagram.Core.Native {
    public static class DiagramCursorExtensions {
        public const string CursorsPath = "DevExpress.Diagram.Core.Images.Cursors.";
        public static Stream GetCursorStream(string name) {
            // GetManifestResourceStream returns null when no resource has the combined name.
            return typeof(IDiagramControl).Assembly.GetManifestResourceStream(CursorsPath + name);
        }
    }
}
