/*
 * Editor panel for the split paragraph. WriteToControls copies a paragraph's text, picture,
 * colors, link and picture side into the WPF controls, and ReadFromControls copies them back.
 * ReadFromControls also sets the "r"/"l" PreviewData that Preview reads. The picture side lives in
 * a private field whose setter moves the controls between the two grid columns. The two move
 * buttons change state only through that property, and the eye-dropper handler changes only the
 * two color selectors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXParaSplitNS
{
	/// <summary>
	/// Interaktionslogik für EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Session is stored after InitializeComponent; the factory passes its own session here.
		/// </summary>
		public EditorControlDefault(NGSession session)
		{
			InitializeComponent();
			Session = session;
		}

		/// <summary>
		/// Expects an NGPluginParagraphSFXParaSplit; for any other type each as-cast yields null
		/// and the first assignment throws. PreviewData is derived from the side: Right gives "r",
		/// Left gives "l".
		/// </summary>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			// alle WriteFromControls zu Fuß aufrufen
			(paragraph as NGPluginParagraphSFXParaSplit).Text = htmlEditor.HTML;
			(paragraph as NGPluginParagraphSFXParaSplit).PictureUID = pictureSelector.PictureUID; ;
			(paragraph as NGPluginParagraphSFXParaSplit).ColorBackground = colorSelectorBackground.SelectedColor;
			(paragraph as NGPluginParagraphSFXParaSplit).ColorForeground = colorSelectorForeground.SelectedColor;
			(paragraph as NGPluginParagraphSFXParaSplit).PicturePosition = PicturePosition;
			(paragraph as NGPluginParagraphSFXParaSplit).SelectedLink = linkSelector.SelectedLink;
			(paragraph as NGPluginParagraphSFXParaSplit).LinkText = textBoxLinkText.Text; ;
			(paragraph as NGPluginParagraphSFXParaSplit).PreviewData = PicturePosition == NGPluginParagraphSFXParaSplit.PicturePositions.Right ? "r" : "l";
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			// alle WriteToControls zu Fuß aufrufen
			NGPluginParagraphSFXParaSplit p = paragraph as NGPluginParagraphSFXParaSplit;
			htmlEditor.HTML = p.Text;
			pictureSelector.PictureUID = p.PictureUID;
			colorSelectorBackground.SelectedColor = p.ColorBackground;
			colorSelectorForeground.SelectedColor = p.ColorForeground;
			// Goes through the property setter, so the grid columns, margins and button visibility
			// follow the stored side.
			PicturePosition = p.PicturePosition;
			linkSelector.SelectedLink = p.SelectedLink;
			textBoxLinkText.Text = p.LinkText;
		}

		#region GUI Events
		/// <summary>
		/// Starts at Right, so a first assignment of Right changes no layout; only a change of
		/// value moves controls.
		/// </summary>
		NGPluginParagraphSFXParaSplit.PicturePositions picturePosition = NGPluginParagraphSFXParaSplit.PicturePositions.Right; 
		private NGPluginParagraphSFXParaSplit.PicturePositions PicturePosition
		{
			get
			{
				return picturePosition;
			}
			set
			{
				if (picturePosition != value)
				{
					picturePosition = value;
					// Left puts the picture in column 0 and text plus settings in column 1, Right
					// the reverse. The 3-unit margins always sit on the sides facing each other,
					// and only the button whose click puts the picture back on the other side is
					// shown.
					switch (picturePosition)
					{
						case NGPluginParagraphSFXParaSplit.PicturePositions.Left:
							Grid.SetColumn(pictureSelector, 0);
							Grid.SetColumn(wrapPanelSettings, 1);
							Grid.SetColumn(gridText, 1);

							buttonMoveRight.Visibility = Visibility.Collapsed;
							buttonMoveLeft.Visibility = Visibility.Visible;

							pictureSelector.Margin = new Thickness(0, 0, 3, 0);
							gridText.Margin = new Thickness(3, 0, 0, 0);
							wrapPanelSettings.Margin = new Thickness(3, 4, 0, 0);
							break;

						case NGPluginParagraphSFXParaSplit.PicturePositions.Right:
							Grid.SetColumn(pictureSelector, 1);
							Grid.SetColumn(wrapPanelSettings, 0);
							Grid.SetColumn(gridText, 0);

							buttonMoveRight.Visibility = Visibility.Visible;
							buttonMoveLeft.Visibility = Visibility.Collapsed;

							pictureSelector.Margin = new Thickness(3, 0, 0, 0);
							gridText.Margin = new Thickness(0, 0, 3, 0);
							wrapPanelSettings.Margin = new Thickness(0, 4, 3, 0);
							break;
					}
				}

				picturePosition = value;
			}
		}

		private void buttonMoveLeft_Click(object sender, RoutedEventArgs e)
		{
			// Puts the picture in the right column.
			PicturePosition = NGPluginParagraphSFXParaSplit.PicturePositions.Right;
		}

		private void buttonMoveRight_Click(object sender, RoutedEventArgs e)
		{
			// Puts the picture in the left column.
			PicturePosition = NGPluginParagraphSFXParaSplit.PicturePositions.Left;
		}
		#endregion

		/// <summary>
		/// Derives a readable pair from one picked color by keeping its hue. For a light pick (V
		/// 0.8, S 0.6) the background becomes V 0.95, S 0.02 and the text V 0.4, S 0.4. For a dark
		/// pick (V 0.3, S 0.6) the text becomes V 0.95, S 0.02 and the background keeps V 0.3, S
		/// 0.6.
		/// </summary>
		private void EyeDropper_ColorPicked(object sender, System.Windows.Media.Color color)
		{
			// create complementary color for text color
			var hsvcolor = NGColor.ConvertRgbToHsv(color);
			HsvColor hsvbackground = hsvcolor;
			HsvColor hsvforeground = hsvcolor;
			if (hsvcolor.V > 0.5)
			{
				hsvbackground.V = Math.Max(0.95, hsvcolor.V);
				hsvbackground.S = Math.Min(hsvcolor.S, 0.02);
				hsvforeground.V = Math.Min(0.4, hsvcolor.V);
				hsvforeground.S = Math.Min(hsvcolor.S, 0.4);
			}
			else
			{
				hsvforeground.V = Math.Max(0.95, hsvcolor.V);
				hsvforeground.S = Math.Min(hsvcolor.S, 0.02);
				hsvbackground.V = Math.Min(0.4, hsvcolor.V);
				hsvbackground.S = Math.Min(hsvcolor.S, 0.8);
			}

			colorSelectorBackground.SelectedColor = NGColor.ConvertHsvToRgb(hsvbackground);
			colorSelectorForeground.SelectedColor = NGColor.ConvertHsvToRgb(hsvforeground);
		}
	}
}
