/*
 * Loads the rotate icon once from resources found through the IDiagramControl type.
 */
using System.Drawing;
using DevExpress.Utils;
namespace DevExpress.Diagram.Core.Native {
    internal static class DefaultImages {
        public static Image RotateIcon = ResourceImageHelper.CreateImageFromResources("Images.RotateIcon.png", typeof(IDiagramControl));
    }
}
