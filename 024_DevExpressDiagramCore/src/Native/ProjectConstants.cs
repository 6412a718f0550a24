/*
 * Holds a single constant path string for the project directory.
 */
namespace DevExpress.Diagram.Core.Native {
    class ProjectConstants {
        internal const string ProjectDirectory = "c:\\projects\\16.2\\BuildLabel\\Temp\\NetStudio.v16.2.2005\\Win\\DevExpress.XtraDiagram\\DevExpress.Diagram.Core";
    }
}
