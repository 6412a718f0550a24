/*
 * Describes each canvas size mode (None, AutoSize, Fill) with a localized name and description for
 * display, held in a static dictionary keyed by mode. The static constructor fills the dictionary
 * once. The AutoSize, Fill and None properties index into it, so they depend on the constructor
 * having created all three entries. Name and Description call their stored delegates on every
 * read, so they return the localizer's current strings rather than values captured at startup.
 */
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
namespace DevExpress.Xpf.Diagram.Native {
   public sealed class CanvasSizeModeInfo {
      static readonly Dictionary<CanvasSizeMode, CanvasSizeModeInfo> modes = new Dictionary<CanvasSizeMode, CanvasSizeModeInfo>();
      public static IEnumerable<CanvasSizeModeInfo> Modes { get { return modes.Values; } }
      public static CanvasSizeModeInfo AutoSize { get { return modes[CanvasSizeMode.AutoSize]; } }
      public static CanvasSizeModeInfo Fill { get { return modes[CanvasSizeMode.Fill]; } }
      public static CanvasSizeModeInfo None { get { return modes[CanvasSizeMode.None]; } }
      static CanvasSizeModeInfo() {
         Create(CanvasSizeMode.None,
            () => DiagramControlLocalizer.GetString(DiagramControlStringId.BarItem_CanvasSizeNone),
            () => DiagramControlLocalizer.GetString(DiagramControlStringId.BarItem_CanvasSizeNoneDescription));
         Create(CanvasSizeMode.AutoSize,
            () => DiagramControlLocalizer.GetString(DiagramControlStringId.BarItem_CanvasSizeAutosize),
            () => DiagramControlLocalizer.GetString(DiagramControlStringId.BarItem_CanvasSizeAutosizeDescription));
         Create(CanvasSizeMode.Fill,
            () => DiagramControlLocalizer.GetString(DiagramControlStringId.BarItem_CanvasSizeStretchToFit),
            () => DiagramControlLocalizer.GetString(DiagramControlStringId.BarItem_CanvasSizeStretchToFitDescription));
      }
      /// <summary>
      /// Adds the info for a mode through GetOrAdd on the dictionary, which is keyed by mode.
      /// </summary>
      static CanvasSizeModeInfo Create(CanvasSizeMode mode, Func<string> getName, Func<string> getDescription) {
         return modes.GetOrAdd(mode, () => new CanvasSizeModeInfo(mode, getName, getDescription));
      }
      readonly Func<string> getName;
      readonly Func<string> getDescription;
      public string Name { get { return getName(); } }
      public string Description { get { return getDescription(); } }
      public CanvasSizeMode Mode { get; private set; }
      CanvasSizeModeInfo(CanvasSizeMode mode, Func<string> getName, Func<string> getDescription) {
         Mode = mode;
         this.getName = getName;
         this.getDescription = getDescription;
      }
      /// <summary>
      /// Returning the localized name lets lists that display items through ToString show the
      /// mode's caption.
      /// </summary>
      public override string ToString() {
         return Name;
      }
   }
}
