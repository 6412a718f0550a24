/*
 * Resolves Path to a resource URI in the assembly that defines IDiagramControl, and sets Uri
 * before the base class opens the SVG stream.
 */
using System;
using System.IO;
using System.Reflection;
using DevExpress.Diagram.Core;
using DevExpress.Utils;

namespace DevExpress.Xpf.Diagram {
    public class DiagramSvgImageExtension : Core.SvgImageSourceExtension {
        public string Path { get; set; }
        protected override Stream CreateSvgStream(IServiceProvider serviceProvider) {
            Uri = AssemblyHelper.GetResourceUri(typeof(IDiagramControl).Assembly, Path);
            return base.CreateSvgStream(serviceProvider);
        }
    }
}
