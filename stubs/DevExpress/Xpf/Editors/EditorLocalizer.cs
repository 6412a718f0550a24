// Stand-in for DevExpress.Xpf.Editors EditorLocalizer and EditorStringId: the captions the editors show
// (English defaults).
using System.Collections.Generic;

namespace DevExpress.Xpf.Editors
{
    public enum EditorStringId
    {
        PopupColorEditShapePalette
    }

    public static class EditorLocalizer
    {
        static readonly Dictionary<EditorStringId, string> strings = new Dictionary<EditorStringId, string>
        {
            { EditorStringId.PopupColorEditShapePalette, "Theme Colors" },
        };

        public static string GetString(EditorStringId id) => strings.TryGetValue(id, out string value) ? value : id.ToString();
    }
}
