/*
 * Draws a horizontal rule from an NGLine: when Value changes, the Border's height becomes the line
 * width and its fill the line color.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginLayoutFlexNS
{
    class HorizontalLine : Border
    {
        /// <summary>
        /// The callback never fires for the default value, so the Border keeps its own height and
        /// background until Value is first set.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(NGLine), typeof(HorizontalLine), new UIPropertyMetadata(new NGLine(0, Colors.Black), (s, e) => ((HorizontalLine)s).Update((NGLine)e.OldValue, (NGLine)e.NewValue)));

        public NGLine Value
        {
            get
            {
                return (NGLine)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        void Update(NGLine oldValue, NGLine newValue)
        {
            Height = newValue.Width;
            Background = new SolidColorBrush(newValue.Color);
        }
    }
}
