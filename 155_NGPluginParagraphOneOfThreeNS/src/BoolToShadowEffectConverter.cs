/*
 * Maps a boolean to a soft, dark, centered shadow effect when true and to no effect when false, so
 * a drop-shadow flag can drive an element's Effect.
 */
using ZalvaRo;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace NGPluginParagraphOneOfThreeNS
{
    [ValueConversion(typeof(bool), typeof(Effect))]
    public class BoolToShadowEffectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value throws here, because this converter has no catch and no
            // fallback.
            if ((bool)value)
            {
                // ShadowDepth 0 puts the shadow directly under the element, so it spreads evenly
                // on all sides; alpha 200 of 255 keeps it slightly translucent.
                return new DropShadowEffect
                {
                    BlurRadius = 5,
                    Color = Color.FromArgb(200, 0, 0, 0),
                    ShadowDepth = 0,
                };
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
