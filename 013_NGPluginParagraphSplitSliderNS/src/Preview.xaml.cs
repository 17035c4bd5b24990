/*
 * Small layout preview of a split-slider paragraph, driven by one string, PreviewData, holding a
 * position and a width separated by a comma. Each change runs Update. Update places the picture
 * and bullets in one grid column and the four text borders in the other, then sets the column
 * widths to a 2:1, 1:2 or 1:1 star ratio. An empty value, or one without exactly two parts, leaves
 * the layout as it was.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphSplitSliderNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        
        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string, so the layout is not touched until a value arrives; the
        /// callback passes old and new values to Update.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty =
            DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", (s,e) => ((Preview)s).Update((string)e.OldValue, (string)e.NewValue)));

        private void Update(string oldValue, string newValue)
        {
            if (newValue != "")
            {
                string[] parts = newValue.Split(',');
                
                // A value with no comma or with several commas is ignored.
                if (parts.Length == 2)
                {
                    // Unparseable parts fall back to Right and Equal, the same defaults the
                    // paragraph uses.
                    NGPluginParagraphSplitSlider.PicturePositions position = NG.StringToEnum(parts[0], NGPluginParagraphSplitSlider.PicturePositions.Right);
                    NGPluginParagraphSplitSlider.PictureWidths width = NG.StringToEnum(parts[1], NGPluginParagraphSplitSlider.PictureWidths.Equal);

                    int picturePosition;
                    int textPosition;
                    // Column 0 is the left side; the picture and text always take opposite
                    // columns.
                    if (position == NGPluginParagraphSplitSlider.PicturePositions.Left)
                    {
                        picturePosition = 0;
                        textPosition = 1;
                    }
                    else
                    {
                        picturePosition = 1;
                        textPosition = 0;
                    }
                    
                    Grid.SetColumn(stackPanelBullets, picturePosition);
                    Grid.SetColumn(image, picturePosition);
                    Grid.SetColumn(border1, textPosition);
                    Grid.SetColumn(border2, textPosition);
                    Grid.SetColumn(border3, textPosition);
                    Grid.SetColumn(border4, textPosition);

                    switch (width)
                    {
                        case NGPluginParagraphSplitSlider.PictureWidths.Wider:
                            // Wider gives the picture two thirds of the width, for example 200 of
                            // 300 pixels, and the text the rest.
                            this.gridMain.ColumnDefinitions[picturePosition].Width = new GridLength(2, GridUnitType.Star);
                            this.gridMain.ColumnDefinitions[textPosition].Width = new GridLength(1, GridUnitType.Star);
                            break;

                        case NGPluginParagraphSplitSlider.PictureWidths.Smaller:
                            // Smaller reverses the ratio: the picture gets one third and the text
                            // two thirds.
                            this.gridMain.ColumnDefinitions[picturePosition].Width = new GridLength(1, GridUnitType.Star);
                            this.gridMain.ColumnDefinitions[textPosition].Width = new GridLength(2, GridUnitType.Star);
                            break;

                        default:
                            // Equal and any other width split the grid evenly.
                            this.gridMain.ColumnDefinitions[picturePosition].Width = new GridLength(1, GridUnitType.Star);
                            this.gridMain.ColumnDefinitions[textPosition].Width = new GridLength(1, GridUnitType.Star);
                            break;
                    }

                }
            }
            
        }

        public Preview()
        {
            InitializeComponent();
        }
    }
}
