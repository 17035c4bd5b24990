using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphHorizontalLineNS
{
	/// <summary>
	/// Interaktionslogik für EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Create a new instance of the editor control.
		/// </summary>
		/// <param name="session">The session.</param>
		public EditorControlDefault(NGSession session)
		{
			InitializeComponent();
			base.Session = session;
		}

		/// <summary>
		/// Write the settings from the user interface control elements into the plugin contained by the paragraph.
		/// </summary>
		/// <param name="paragraph">The paragraph.</param>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			(paragraph as NGPluginParagraphHorizontalLine).LineThickness = comboBoxThickness.SelectedWidth;
			(paragraph as NGPluginParagraphHorizontalLine).LineColor = colorSelector.SelectedColor;
			(paragraph as NGPluginParagraphHorizontalLine).LineWidth = (int)sliderWidth.Value;
			var nGPluginParagraphHorizontalLine = (paragraph as NGPluginParagraphHorizontalLine);
			(paragraph as NGPluginParagraphHorizontalLine).MaxLineWidth = sliderMaxWidth.Value > 300 ? -1 : (int)sliderMaxWidth.Value;
			// IsChecked.Value throws if the box is ever in the indeterminate state; the checkbox
			// is not set up as three-state here.
			nGPluginParagraphHorizontalLine.Panorama = checkBoxPanorama.IsChecked.Value;
		}

		/// <summary>
		/// Write the settings from the plugin into the user interface control elements.
		/// </summary>
		/// <param name="paragraph">The paragraph.</param>
		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			var nGPluginParagraphHorizontalLine = (paragraph as NGPluginParagraphHorizontalLine);
			comboBoxThickness.SelectedWidth = nGPluginParagraphHorizontalLine.LineThickness;
			colorSelector.SelectedColor = nGPluginParagraphHorizontalLine.LineColor;
			sliderWidth.Value = nGPluginParagraphHorizontalLine.LineWidth;
			// -1 (unlimited) is mapped to 310, the slider's top end, so saving again gives -1
			// back.
			sliderMaxWidth.Value = nGPluginParagraphHorizontalLine.MaxLineWidth == -1 ? 310 : nGPluginParagraphHorizontalLine.MaxLineWidth;
			checkBoxPanorama.IsChecked = nGPluginParagraphHorizontalLine.Panorama;
			// Setting the controls may already raise change events, but the preview is refreshed
			// once more after all values are in place.
			UpdatePreview();
		}

		/// <summary>
		/// Gets invoked when the thickness of the line is changed.
		/// </summary>
		/// <param name="width">The width.</param>
		private void ComboBoxThickness_StrokeWidthChanged(int width)
		{
			UpdatePreview();
		}

		/// <summary>
		/// Updates the preview.
		/// </summary>
		private void UpdatePreview()
		{
			// Slider ValueChanged can fire during InitializeComponent before named elements exist,
			// so the preview is skipped then.
			if (borderPreview != null)
			{
				borderPreview.Height = comboBoxThickness.SelectedWidth;
				borderPreview.Background = new SolidColorBrush(colorSelector.SelectedColor);
				// Matches the saving rule: anything above 300 leaves the preview line unlimited.
				borderPreview.MaxWidth = sliderMaxWidth.Value > 300 ? double.PositiveInfinity : sliderMaxWidth.Value;
				// Width is a percentage of the container less 32 pixels, e.g. a 432 px container
				// at 50 % gives 200 px; Math.Max keeps it from going negative while the container
				// is still narrower than 32 px.
				borderPreview.Width = Math.Max(0, (previewContainer.ActualWidth - 32) * sliderWidth.Value / 100);
			}
		}

		/// <summary>
		/// The color has been changed.
		/// </summary>
		/// <param name="color">The color.</param>
		private void ColorSelector_ColorChanged(Color color)
		{
			UpdatePreview();
		}

		private void SliderMaxWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			UpdatePreview();
		}

		private void SliderWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			UpdatePreview();
		}

		/// <summary>
		/// Runs when the preview container is resized, because the line width depends on its
		/// ActualWidth.
		/// </summary>
		private void BorderPreview_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdatePreview();
		}
	}
}
