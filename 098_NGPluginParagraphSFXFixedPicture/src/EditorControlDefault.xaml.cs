/*
 * Moves the settings of a fixed-picture paragraph between that paragraph and the editor's WPF
 * controls. WriteToControls loads the picture, link, height, shadow and fade flags, caption text,
 * colour and position into the controls, and ReadFromControls copies the edited values back. Each
 * method calls its base version first, then casts the paragraph to
 * NGPluginParagraphSFXFixedPicture before touching its specific fields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXFixedPictureNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		public EditorControlDefault(NGSession session)
		{
			// InitializeComponent creates the XAML-declared controls that both read and write
			// methods access, so it must run before either is called.
			this.InitializeComponent();
		    this.Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			NGPluginParagraphSFXFixedPicture paragraphSFXPicture=paragraph as NGPluginParagraphSFXFixedPicture;
			paragraphSFXPicture.PictureUID=pictureSelector.PictureUID;
			paragraphSFXPicture.Link=linkSelector.SelectedLink.ToString();
			// The slider value is a double and the cast truncates it, so 150.7 is stored as 150.
			paragraphSFXPicture.Height=(int)sliderHeight.Value;
            // Reading .Value on IsChecked assumes the check box is never in the null
            // (indeterminate) state.
            paragraphSFXPicture.DropShadow=checkBoxDropShadow.IsChecked.Value;
            paragraphSFXPicture.TextShadow=checkBoxTextShadow.IsChecked.Value;
            paragraphSFXPicture.FadeEffect=checkBoxFadeEffect.IsChecked.Value;
            paragraphSFXPicture.PictureCaption = textBoxCaption.HTML;
            paragraphSFXPicture.CaptionColor = colorSelectorCaption.SelectedColor;
            // The radios are tested in order and the last checked one wins; if none is checked,
            // CaptionPosition keeps its previous value.
            if ((bool)radioCaptionTopLeft.IsChecked) paragraphSFXPicture.CaptionPosition = NGPluginParagraphSFXFixedPicture.CaptionPositions.TopLeft;
            if ((bool)radioCaptionTopRight.IsChecked) paragraphSFXPicture.CaptionPosition = NGPluginParagraphSFXFixedPicture.CaptionPositions.TopRight;
            if ((bool)radioCaptionBottomLeft.IsChecked) paragraphSFXPicture.CaptionPosition = NGPluginParagraphSFXFixedPicture.CaptionPositions.BottomLeft;
            if ((bool)radioCaptionBottomRight.IsChecked) paragraphSFXPicture.CaptionPosition = NGPluginParagraphSFXFixedPicture.CaptionPositions.BottomRight;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphSFXFixedPicture paragraphSFXPicture=paragraph as NGPluginParagraphSFXFixedPicture;
			pictureSelector.PictureUID=paragraphSFXPicture.PictureUID;
			// The stored link string is wrapped in an NGLink here, and ReadFromControls turns it
			// back into a string with ToString.
			linkSelector.SelectedLink=new NGLink(paragraphSFXPicture.Link);
			sliderHeight.Value=paragraphSFXPicture.Height;
            checkBoxDropShadow.IsChecked=paragraphSFXPicture.DropShadow;
            checkBoxTextShadow.IsChecked=paragraphSFXPicture.TextShadow;
            checkBoxFadeEffect.IsChecked=paragraphSFXPicture.FadeEffect;
            
            textBoxCaption.HTML = paragraphSFXPicture.PictureCaption;
            colorSelectorCaption.SelectedColor = paragraphSFXPicture.CaptionColor;
            // Only the radio that matches is set to true; none is explicitly cleared here.
            if (paragraphSFXPicture.CaptionPosition == NGPluginParagraphSFXFixedPicture.CaptionPositions.TopLeft) radioCaptionTopLeft.IsChecked = true;
            if (paragraphSFXPicture.CaptionPosition == NGPluginParagraphSFXFixedPicture.CaptionPositions.TopRight) radioCaptionTopRight.IsChecked = true;
            if (paragraphSFXPicture.CaptionPosition == NGPluginParagraphSFXFixedPicture.CaptionPositions.BottomLeft) radioCaptionBottomLeft.IsChecked = true;
            if (paragraphSFXPicture.CaptionPosition == NGPluginParagraphSFXFixedPicture.CaptionPositions.BottomRight) radioCaptionBottomRight.IsChecked = true;
        }
	}
}
