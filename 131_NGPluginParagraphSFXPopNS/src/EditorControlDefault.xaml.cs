/*
 * Copies a SFXPop paragraph's picture UID and border radius between the paragraph and this
 * editor's picture selector and slider, in both directions, after the base class handles the
 * shared paragraph fields. The paragraph passed in must be an NGPluginParagraphSFXPop.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXPopNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		public EditorControlDefault(NGSession session)
		{
			this.InitializeComponent();
			base.Session = session;
		}

		/// <summary>
		/// The slider value is truncated to an int when stored, so a value of 24.7 becomes a border
		/// radius of 24.
		/// </summary>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			(paragraph as NGPluginParagraphSFXPop).PictureUID = this.pictureSelector.PictureUID;
			(paragraph as NGPluginParagraphSFXPop).BorderRadius = (int)this.sliderBorderRadius.Value;
		}
		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphSFXPop nGPluginParagraphSFXPop = paragraph as NGPluginParagraphSFXPop;
			this.pictureSelector.PictureUID = nGPluginParagraphSFXPop.PictureUID;
			this.sliderBorderRadius.Value = (double)nGPluginParagraphSFXPop.BorderRadius;
		}
	}
}
