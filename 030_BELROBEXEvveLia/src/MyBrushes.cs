/*
 * Supplies the brushes used for nodes, links, labels, layers and sub-rings. Most methods build a
 * new SolidColorBrush on each call, so callers get separate instances that can be changed without
 * touching others. FollowMeBrush and SubRingBrushes hand out predefined Brushes members, which WPF
 * shares and freezes; DisabledNodeBrush caches one instance; and the Otn40 and Otn80 blues come
 * from application resources, with white as the fallback.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// Brush Helper methods
  /// </summary>
  public static class MyBrushes {
    /// <summary>
    /// Filled on the first DisabledNodeBrush call and reused afterwards, so every caller shares
    /// that one brush.
    /// </summary>
    private static Brush disabledNodeBrush;

    /// <summary>
    /// Return Black in rgb for the Follow Me Ellipse
    /// </summary>
    public static Brush FollowMeBrush() {
      return Brushes.Black;
    }

    /// <summary>
    /// Return diferent color Brushes in a list, used as Subring Individual Colors
    /// </summary>
    public static List<Brush> SubRingBrushes() {
      // A new list of 12 entries is built on each call, so the valid indexes are 0 to 11.
      return new List<Brush>
      {
        Brushes.Purple,
        Brushes.SlateBlue,
        Brushes.GreenYellow,
        Brushes.Goldenrod,
        Brushes.LightBlue,
        Brushes.LightGreen,
        Brushes.Aqua,
        Brushes.CadetBlue,
        Brushes.Chocolate,
        Brushes.CornflowerBlue,
        Brushes.DarkCyan,
        Brushes.DarkSeaGreen
      };
    }

    /// <summary>
    /// index 4 rgb
    /// </summary>
    public static Brush Otn80Blue() {
      // A missing key gives null and falls through to white; a resource under this key that is not
      // a Brush makes the cast throw.
      Brush retVal = (Brush)Application.Current.TryFindResource("OTN80Blue");
      if(retVal != null) {
        return retVal;
      }
      return Brushes.White;
    }

    public static Brush Otn40Blue() {
      // Same lookup and white fallback as Otn80Blue, under the OTN40Blue key.
      Brush retVal = (Brush)Application.Current.TryFindResource("OTN40Blue");
      if(retVal != null) {
        return retVal;
      }
      return Brushes.White;
    }

    /// <summary>
    /// index 5 rgb
    /// </summary>
    public static Brush Otn100Yellow() {
      // Color.FromArgb takes alpha first, so 0xFF here means fully opaque; the later brushes with
      // a lower first byte are partly see-through.
      return new SolidColorBrush(Color.FromArgb(0xFF, 0xFC, 0xAF, 0x17));
    }
    /// <summary>
    /// rgb 193 205 35
    /// </summary>
    public static Brush Otn100Green() {
      // Same color as ServiceLayerBrush, but each call returns its own instance.
      return new SolidColorBrush(Color.FromArgb(0xFF, 0xC1, 0xCD, 0x23));
    }
    /// <summary>
    /// index 7 rgb
    /// </summary>
    public static Brush Otn60Blue2() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0x66, 0x98, 0xC6));
    }
    /// <summary>
    /// returns DisabledNodeBrush
    /// </summary>
    public static Brush DisabledNodeBrush() {
      return disabledNodeBrush ?? (disabledNodeBrush = new SolidColorBrush(Color.FromArgb(0x5A, 0x32, 0x32, 0x32)));
    }
    /// <summary>
    /// returns SelectedNodeBrush
    /// </summary>
    public static Brush SelectedNodeBrush() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0x40, 0xE0, 0xD0));
    }
    /// <summary>
    /// design light-geometric brush
    /// </summary>
    public static Brush NodeLayerBrush() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
    }

    public static Brush LabelConnectedLayerBrush() {
      return new SolidColorBrush(Color.FromArgb(0xB4, 0xFF, 0xFF, 0xFF));
    }
    /// <summary>
    /// SaddleBrown
    /// </summary>
    public static Brush LinkLayerBrush() {
      return new SolidColorBrush(System.Windows.Media.Colors.SaddleBrown);
    }
    /// <summary>
    /// 13, 124, 181
    /// </summary>
    public static Brush ConnectionLayerBrush() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0x0D, 0x7C, 0xB5));
    }
    /// <summary>
    /// 13, 124, 181 in transparency
    /// </summary>
    public static Brush ConnectionTransparentLayerBrush() {
      // Same RGB as ConnectionLayerBrush, with only the alpha lowered to 0x64.
      return new SolidColorBrush(Color.FromArgb(0x64, 0x0D, 0x7C, 0xB5));
    }

    public static Brush ConnectionMixedLayerBrush() {
      return new SolidColorBrush(Color.FromArgb(0x64, 0xFF, 0xFF, 0xFF));
    }
    /// <summary>
    /// 193 205 35, for new nodes
    /// </summary>
    public static Brush ServiceLayerBrush() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0xC1, 0xCD, 0x23));
    }

    public static Brush ProtocolLayerBrush() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x00, 0x9B));
    }
    /// <summary>
    /// 200, 200, 200
    /// </summary>
    public static Brush MySelectedBrush() {
      return new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0xC8, 0xC8));
    }
    /// <summary>
    /// 20, 20, 20
    /// </summary>
    public static Brush DisabledEdgeBrush() {
      return new SolidColorBrush(Color.FromArgb(0xC8, 0x14, 0x14, 0x14));
    }
    /// <summary>
    /// 0, 125, 255
    /// </summary>
    public static Brush FollowMeEdgeBrush() {
      // Shares its RGB with FollowMeLabelBrush; the two differ only in alpha, 0x80 here and 0xC8
      // there.
      return new SolidColorBrush(Color.FromArgb(0x80, 0x00, 0x7D, 0xFF));
    }
    /// <summary>
    /// 0, 125, 255
    /// </summary>
    public static Brush FollowMeLabelBrush() {
      return new SolidColorBrush(Color.FromArgb(0xC8, 0x00, 0x7D, 0xFF));
    }

    public static Brush TransparentLabelBrush() {
      // Alpha is 0x01, the lowest non-zero value, so the label is nearly but not fully
      // transparent.
      return new SolidColorBrush(Color.FromArgb(0x01, 0xC8, 0xC8, 0xC8));
    }

    public static Brush TransparentHooverLabelBrush() {
      return new SolidColorBrush(Color.FromArgb(0xC8, 0x64, 0x64, 0x64));
    }

    public static Brush SubRingBrush() {
      // The arguments are decimal: 100 is 0x64 and 255 is 0xFF, so this is the same ARGB value as
      // ConnectionMixedLayerBrush.
      return new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
    }
  }
}
