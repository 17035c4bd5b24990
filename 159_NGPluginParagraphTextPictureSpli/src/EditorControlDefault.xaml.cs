/*
 * Edits a text-and-picture split paragraph: WriteToControls copies the paragraph's values into the
 * HTML editor, picture selector, color selectors and a private settings object, and
 * ReadFromControls copies them back. The PicturePosition property keeps the picture and the text
 * in opposite grid columns, and the two move buttons switch it. The advanced options are held in
 * the settings object, which is handed to WindowConfig.Show and later read by ReadFromControls.
 * Keywords are gathered from selected editor text and written back only when they differ from what
 * was loaded, so WriteToControls must run before ReadFromControls.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTextPictureSplitNS
{
	/// <summary>
	/// Interaction logic for EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Comma-separated keyword list that grows as the user extracts words from the editor; set
		/// from the paragraph in WriteToControls.
		/// </summary>
		private string editedKeywords;
		/// <summary>
		/// The keywords as loaded, kept so ReadFromControls can tell whether extraction changed
		/// anything.
		/// </summary>
		private string originalKeywords;
		/// <summary>
		/// Advanced options, created fresh in WriteToControls and read back field by field in
		/// ReadFromControls.
		/// </summary>
		private WindowConfig.Settings settings;

		public EditorControlDefault(NGSession session) : base()
		{
			InitializeComponent();
			this.Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			NGPluginParagraphTextPictureSplit concreteParagraph = paragraph as NGPluginParagraphTextPictureSplit;

			//Save the text
			concreteParagraph.Text = htmlEditor.HTML;

			//Save the picture
			concreteParagraph.PictureUID = pictureSelector.PictureUID;

			//The picture click behaviour
			concreteParagraph.ClickBehaviour = pictureSelector.ClickBehaviour;
			// A link is kept only for the Link behaviour; any other behaviour stores
			// an empty link. The link is cloned so the editor and the paragraph never share one
			// instance.
			if (pictureSelector.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
				concreteParagraph.SelectedLink = pictureSelector.SelectedLink.Clone();
			else
				concreteParagraph.SelectedLink = new NGLink();

			//Save the colors
			concreteParagraph.ColorBackground = colorSelectorBackground.SelectedColor;
			// Both colors are copied as picked, including any pair set by the eyedropper handler.
			concreteParagraph.ColorForeground = colorSelectorForeground.SelectedColor;

			//Save the picture position
			concreteParagraph.PicturePosition = PicturePosition;

			//Save the crop ratio
			concreteParagraph.Crop = pictureSelector.CropRatio;

			//Save advanced settings
			concreteParagraph.HeightMode = settings.HeightMode;
			// These values come from the settings object built in WriteToControls, so any change
			// made through the settings window reaches the paragraph here.
			concreteParagraph.Panorama = settings.Panorama;
			concreteParagraph.TextPadding = settings.TextPadding;
			concreteParagraph.Watermark = settings.Watermark;
			concreteParagraph.Parallax = settings.Parallax;
			concreteParagraph.FadeEffect = settings.FadeEffect;

			//Save the keywords
			if (originalKeywords != editedKeywords)
				concreteParagraph.Keywords = editedKeywords;

			// Keeps the paragraph's preview in step with the position: Preview reads "l" as
			// picture on the left and any other value as picture on the right.
			concreteParagraph.PreviewData = PicturePosition == NGPluginParagraphTextPictureSplit.PicturePositions.Right ? "r" : "l";
		}			

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			NGPluginParagraphTextPictureSplit concreteParagraph = paragraph as NGPluginParagraphTextPictureSplit;

			// Mirrors ReadFromControls in the other direction, so every value saved there is
			// loaded here.
			htmlEditor.HTML = concreteParagraph.Text;
			pictureSelector.PictureUID = concreteParagraph.PictureUID;
			pictureSelector.ClickBehaviour = concreteParagraph.ClickBehaviour;
			pictureSelector.CropRatio = concreteParagraph.Crop;
			// Like ReadFromControls, the link is cloned for the Link behaviour and reset
			// otherwise, so edits in the selector never touch the paragraph's own link before
			// saving.
			if (concreteParagraph.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
				pictureSelector.SelectedLink = concreteParagraph.SelectedLink.Clone();
			else
				pictureSelector.SelectedLink = new NGLink();

			colorSelectorBackground.SelectedColor = concreteParagraph.ColorBackground;
			colorSelectorForeground.SelectedColor = concreteParagraph.ColorForeground;

			// Goes through the property setter, which rearranges the grid only if the position
			// differs from the one shown now.
			this.PicturePosition = concreteParagraph.PicturePosition;

			// A new settings object is built on every load, so values changed in the settings
			// window but never saved are dropped when the paragraph is loaded again.
			settings = new WindowConfig.Settings()
			{
				HeightMode = concreteParagraph.HeightMode,
				Panorama = concreteParagraph.Panorama,
				TextPadding = concreteParagraph.TextPadding,
				Watermark = concreteParagraph.Watermark, 
				Parallax = concreteParagraph.Parallax,
				FadeEffect = concreteParagraph.FadeEffect,
			};

			// Both strings start equal, so an untouched keyword list is not written back.
			editedKeywords = concreteParagraph.Keywords;
			originalKeywords = concreteParagraph.Keywords;
		}

		/// <summary>
		/// Starts at Right, matching the paragraph's default position.
		/// </summary>
		NGPluginParagraphTextPictureSplit.PicturePositions picturePosition = NGPluginParagraphTextPictureSplit.PicturePositions.Right;
		private NGPluginParagraphTextPictureSplit.PicturePositions PicturePosition
		{
			get
			{
				return picturePosition;
			}
			set
			{
				// Setting the same value again does nothing, so the columns, margins and button
				// visibility change only on a real switch.
				if (picturePosition != value)
				{
					picturePosition = value;

					switch (picturePosition)
					{
						// move picture to the left
						case NGPluginParagraphTextPictureSplit.PicturePositions.Left:
							// Picture in column 0, editor and settings panel in column 1; only
							// buttonMoveLeft stays visible, and its handler switches back to
							// Right.
							Grid.SetColumn(pictureSelector, 0);
							Grid.SetColumn(wrapPanelSettings, 1);
							Grid.SetColumn(htmlEditor, 1);
							this.buttonMoveRight.Visibility = Visibility.Collapsed;
							this.buttonMoveLeft.Visibility = Visibility.Visible;

							pictureSelector.Margin = new Thickness(0, 0, 3, 0);
							htmlEditor.Margin = new Thickness(3, 0, 0, 0);
							wrapPanelSettings.Margin = new Thickness(3, 4, 0, 0);
							break;

						// move picture to the right
						case NGPluginParagraphTextPictureSplit.PicturePositions.Right:
							// The mirror case: picture in column 1, text side in column 0, and
							// only buttonMoveRight visible, whose handler switches to Left.
							Grid.SetColumn(pictureSelector, 1);
							Grid.SetColumn(wrapPanelSettings, 0);
							Grid.SetColumn(htmlEditor, 0);
							this.buttonMoveRight.Visibility = Visibility.Visible;
							this.buttonMoveLeft.Visibility = Visibility.Collapsed;

							pictureSelector.Margin = new Thickness(3, 0, 0, 0);
							htmlEditor.Margin = new Thickness(0, 0, 3, 0);
							wrapPanelSettings.Margin = new Thickness(0, 4, 3, 0);
							break;
					}
				}
			}
		}

		/// <summary>
		/// This button is visible only while the picture is on the left, so a click moves it to the
		/// right.
		/// </summary>
		private void buttonMoveLeft_Click(object sender, RoutedEventArgs e)
		{
			this.PicturePosition = NGPluginParagraphTextPictureSplit.PicturePositions.Right;
		}

		/// <summary>
		/// Visible only while the picture is on the right, so a click moves it to the left.
		/// </summary>
		private void buttonMoveRight_Click(object sender, RoutedEventArgs e)
		{
			this.PicturePosition = NGPluginParagraphTextPictureSplit.PicturePositions.Left;
		}

		private void buttonSettings_Click(object sender, RoutedEventArgs e)
		{
			// Passes the same settings object that ReadFromControls reads from.
			WindowConfig.Show(settings, this.Session, this);
		}

		/// <summary>
		/// Turns one picked color into a contrasting background and foreground pair by pushing its
		/// brightness to opposite ends.
		/// </summary>
		private void EyeDropper_ColorPicked(object sender, System.Windows.Media.Color color)
		{
			var origColor = NGColor.ConvertRgbToHsv(color);
			var lightColor = origColor;
			var darkColor = origColor;

			// Bright pick: the background becomes near white and the foreground dark; for V 0.8
			// and S 0.5, background gets V 0.95 and S 0.02, foreground V 0.4 and S 0.4.
			if (origColor.V > 0.5)
			{
				lightColor.V = Math.Max(0.95, origColor.V);
				lightColor.S = Math.Min(origColor.S, 0.02);
				darkColor.V = Math.Min(0.4, origColor.V);
				darkColor.S = Math.Min(origColor.S, 0.4);
			}
			else
			{
				// Dark pick: the roles flip; for V 0.3 and S 0.9, foreground becomes V 0.95 and S
				// 0.02, and background keeps V 0.3 with S capped at 0.8.
				darkColor.V = Math.Max(0.95, origColor.V);
				darkColor.S = Math.Min(origColor.S, 0.02);
				lightColor.V = Math.Min(0.4, origColor.V);
				lightColor.S = Math.Min(origColor.S, 0.8);
			}
				
			colorSelectorBackground.SelectedColor = NGColor.ConvertHsvToRgb(lightColor);
			colorSelectorForeground.SelectedColor = NGColor.ConvertHsvToRgb(darkColor);
		}

		private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e)
		{
			// A selection that is empty or only whitespace trims to an empty string and adds
			// nothing.
			var keyword = htmlEditor.richTextBoxHTML.Selection.Text.Trim();
			if (keyword != String.Empty)
			{ 
				string[] array = editedKeywords.Split(',');
				bool exists = false;

				// Matching ignores case and surrounding spaces, so with "sea, Boat" a selected
				// "boat" is treated as already present.
				foreach (string kw in array)
					if (kw.Trim().Equals(keyword, StringComparison.CurrentCultureIgnoreCase))
					{ 
						exists = true;
						break;
					}

				if (!exists)
				{
					// An empty or blank list is replaced by the keyword; otherwise it is appended,
					// so "sea" plus "sky" gives "sea, sky".
					if (editedKeywords.Trim() == String.Empty)
						editedKeywords = keyword;
					else
						editedKeywords += ", " + keyword;
				}
			}
		}
	}
}
