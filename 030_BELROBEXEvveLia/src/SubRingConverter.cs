using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Converts a sub-ring id to the brush its links are drawn with: each id gets a colour of its
    /// own (the colours repeat after the last one); an unknown id (below 0) is grey.
    /// </summary>
    public class SubRingConverter : IValueConverter
    {
        private static readonly Brush[] SubRingBrushes =
        {
            Brushes.DodgerBlue, Brushes.DarkOrange, Brushes.MediumSeaGreen, Brushes.MediumOrchid,
            Brushes.Goldenrod, Brushes.Crimson, Brushes.Teal, Brushes.SaddleBrown
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int subRingId = (int)value;
            return subRingId < 0 ? Brushes.Gray : SubRingBrushes[subRingId % SubRingBrushes.Length];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException(ToString());
        }
    }
}
