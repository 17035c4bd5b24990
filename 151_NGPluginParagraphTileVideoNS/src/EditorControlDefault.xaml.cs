/*
 * Provides the editing panel for a tile video paragraph. The constructor fills the
 * controls-position combo box with one caption per position. WriteToControls copies a paragraph's
 * stored settings into the panel's controls, and ReadFromControls copies the edited values back.
 * Each of these two methods calls the base class first, so the shared paragraph settings are
 * handled before the video-specific ones.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileVideoNS
{
    public partial class EditorControlDefault
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;

            // The combo box is bound to a dictionary with six entries, one for each
            // ControlsPositions value. Each caption is looked up by name in this control's
            // resources. The selected value is the enum member itself, which ReadFromControls
            // casts straight back.
            comboBoxControlsPosition.ItemsSource = new Dictionary<NGPluginParagraphTileVideo.ControlsPositions, string>()
            {
                    { NGPluginParagraphTileVideo.ControlsPositions.TopLeft, (string)Resources["TopLeft"] },
                    { NGPluginParagraphTileVideo.ControlsPositions.TopCenter, (string)Resources["TopCenter"] },
                    { NGPluginParagraphTileVideo.ControlsPositions.TopRight, (string)Resources["TopRight"] },
                    { NGPluginParagraphTileVideo.ControlsPositions.BottomLeft, (string)Resources["BottomLeft"] },
                    { NGPluginParagraphTileVideo.ControlsPositions.BottomCenter, (string)Resources["BottomCenter"] },
                    { NGPluginParagraphTileVideo.ControlsPositions.BottomRight, (string)Resources["BottomRight"] },
            };
        }

        /// <summary>
        /// The paragraph must be an NGPluginParagraphTileVideo, because each "as" cast would
        /// otherwise give null and the assignment would throw. A cleared numeric box falls back to
        /// a fixed number: 30 for rounded corners, 30 for gutter and 15 for padding. For example,
        /// an empty rounded-corners box stores 30, while a new paragraph starts at 15. The check
        /// boxes must hold true or false, and a position must be selected, or the Value reads and
        /// the enum cast throw.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTileVideo).MP4 = downloadSelectorMP4.ObjectUID;
            (paragraph as NGPluginParagraphTileVideo).Ogg = downloadSelectorOgg.ObjectUID;
            (paragraph as NGPluginParagraphTileVideo).WebM = downloadSelectorWebM.ObjectUID;
            (paragraph as NGPluginParagraphTileVideo).Poster = pictureSelectorPoster.PictureUID;
            (paragraph as NGPluginParagraphTileVideo).TileRoundedCorners = (textBoxRoundedCorners.Value != null) ? (int)textBoxRoundedCorners.Value : 30;
            (paragraph as NGPluginParagraphTileVideo).TileShadow = (int)sliderShadow.Value;
            (paragraph as NGPluginParagraphTileVideo).Panorama = checkBoxPanorama.IsChecked.Value;
            (paragraph as NGPluginParagraphTileVideo).AutoPlay = checkBoxAutoPlay.IsChecked.Value;
            (paragraph as NGPluginParagraphTileVideo).TileRatio = comboBoxRatio.SelectedRatio;
            (paragraph as NGPluginParagraphTileVideo).TileGutter = (textBoxGutter.Value != null) ? (int)textBoxGutter.Value : 30;
            (paragraph as NGPluginParagraphTileVideo).TilePadding = (textBoxPadding.Value != null) ? (int)textBoxPadding.Value : 15;
            (paragraph as NGPluginParagraphTileVideo).ControlsPosition = (NGPluginParagraphTileVideo.ControlsPositions)comboBoxControlsPosition.SelectedValue;
            (paragraph as NGPluginParagraphTileVideo).ShowMute = checkBoxShowMute.IsChecked.Value;
            (paragraph as NGPluginParagraphTileVideo).ShowPlay = checkBoxShowPlay.IsChecked.Value;
            (paragraph as NGPluginParagraphTileVideo).ShowRewind = checkBoxShowRewind.IsChecked.Value;
            (paragraph as NGPluginParagraphTileVideo).ShowFullscreen = checkBoxShowFullscreen.IsChecked.Value;
            (paragraph as NGPluginParagraphTileVideo).TileControlBackground = colorSelectorBackground.SelectedColor;
            (paragraph as NGPluginParagraphTileVideo).TileControlColor = colorSelectorColor.SelectedColor;
        }

        /// <summary>
        /// Mirrors ReadFromControls, setting the same controls in the reverse direction. A field
        /// added to one method needs a matching line in the other, or it will not round-trip
        /// through the editor.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // pp is null for any other paragraph type, and the first assignment below would then
            // throw.
            NGPluginParagraphTileVideo pp = (paragraph as NGPluginParagraphTileVideo);

            downloadSelectorMP4.ObjectUID = pp.MP4;
            downloadSelectorOgg.ObjectUID = pp.Ogg;
            downloadSelectorWebM.ObjectUID = pp.WebM;
            pictureSelectorPoster.PictureUID = pp.Poster;
            textBoxRoundedCorners.Value = pp.TileRoundedCorners;
            sliderShadow.Value = pp.TileShadow;
            checkBoxPanorama.IsChecked = pp.Panorama;
            checkBoxAutoPlay.IsChecked = pp.AutoPlay;
            comboBoxRatio.SelectedRatio = pp.TileRatio;
            textBoxGutter.Value = pp.TileGutter;
            textBoxPadding.Value = pp.TilePadding;
            // Selection works by matching the stored enum value against the keys of the dictionary
            // built in the constructor.
            comboBoxControlsPosition.SelectedValue = pp.ControlsPosition;
            checkBoxShowMute.IsChecked = pp.ShowMute;
            checkBoxShowPlay.IsChecked = pp.ShowPlay;
            checkBoxShowRewind.IsChecked = pp.ShowRewind;
            checkBoxShowFullscreen.IsChecked = pp.ShowFullscreen;
            colorSelectorBackground.SelectedColor = pp.TileControlBackground;
            colorSelectorColor.SelectedColor = pp.TileControlColor;

        }
    }
}
