/*
 * Small control that sketches the slider's layout for the paragraph preview. The PreviewData
 * string picks one of three arrangements of the navigation strip and the slider area in a two-row
 * grid. Each change of the dependency property calls Update through its callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalvaRo;

namespace NGPluginParagraphTileSliderXXLNS
{
    public partial class Preview : UserControl
    { 
        public Preview()
        {
            InitializeComponent();
        }

        public string PreviewData
        {
            get
            {
                return (string)GetValue(PreviewDataProperty);
            }
            set
            {
                SetValue(PreviewDataProperty, value);
            }
        }

        /// <summary>
        /// The default is "After". WPF does not invoke the change callback for a default value, so
        /// until another value is set, the arrangement comes from the XAML.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty =
            DependencyProperty.Register("PreviewData", typeof(string), 
            typeof(Preview), new PropertyMetadata("After",
                                    (s, e) => ((Preview)s).Update()));

        /// <summary>
        /// Any string other than "Before" or "Over", null included, gives the After layout. In
        /// every case the two rows add up to 116 pixels: 16+100, 94+22 or 100+16.
        /// </summary>
        private void Update()
        {
            if (PreviewData == "Before")
            {
                rowDefinitionOne.Height = new GridLength(16, GridUnitType.Pixel);
                rowDefinitionTwo.Height = new GridLength(100, GridUnitType.Pixel);
                Grid.SetRow(borderNav, 0);                
                Grid.SetRow(borderSlider, 1);
                Grid.SetRowSpan(borderSlider, 1);
                borderNav.Margin = new Thickness(3);
            }
            else if (PreviewData == "Over")
            {
                // For "Over" the slider spans both rows and the navigation sits in the 22-pixel
                // bottom row on top of it. The bottom margin of 9 lifts the strip off the slider's
                // lower edge.
                rowDefinitionOne.Height = new GridLength(94, GridUnitType.Pixel);
                rowDefinitionTwo.Height = new GridLength(22, GridUnitType.Pixel);
                Grid.SetRow(borderNav, 1);
                Grid.SetRow(borderSlider, 0);
                Grid.SetRowSpan(borderSlider, 2);
                borderNav.Margin = new Thickness(3, 3, 3, 9);
            }
            else
            {
                // Resetting the row, span and margin in each branch undoes whatever a previous
                // layout set, so switching between any two values gives the same result.
                rowDefinitionOne.Height = new GridLength(100, GridUnitType.Pixel);
                rowDefinitionTwo.Height = new GridLength(16, GridUnitType.Pixel);
                Grid.SetRow(borderNav, 1);                
                Grid.SetRow(borderSlider, 0);
                Grid.SetRowSpan(borderSlider, 1);                
                borderNav.Margin = new Thickness(3);
            }
        }
    }

}
