using System;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPanoramaNS
{
	/// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Filled in WriteToControls; ReadFromControls and the settings button need it to run first
        /// or they meet null.
        /// </summary>
        WindowConfig.LayoutSettings layoutSettings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryPanorama factory)
        {
            InitializeComponent();

            Session = session;

			// Create Buttons

			var buttonSettings = new ImageButton()
			{
				Content = (string)Resources["advanced"],
				ButtonImage = new System.Windows.Media.ImageSourceConverter().ConvertFromString(@"pack://application:,,,/NGPluginParagraphPanorama;component/Images/16x16/Settings.png") as ImageSource
			};
			// The settings button is placed into the picture selector's own edit panel rather than
			// this control's layout.
			buttonSettings.Click += new RoutedEventHandler(buttonSettings_Click);
			pictureSelector.editPanel.Children.Add(buttonSettings);
		}
		
        private void buttonSettings_Click(object sender, RoutedEventArgs e)
        {
            // WindowConfig edits this same object, so changes show up in the next
            // ReadFromControls.
            WindowConfig.Show(Session, layoutSettings, this);
        }

		/// <summary>
		/// Write Form to Paragraph
		/// </summary>
		/// <param name="paragraph">Paragraph, which has to get written</param>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			// Assumes the paragraph is a panorama paragraph; any other type throws a
			// NullReferenceException below.
			var p = paragraph as NGPluginParagraphPanorama;

			// Picture
			p.PictureUID = pictureSelector.PictureUID;
			p.Crop = pictureSelector.CropRatio;

			// local captions 
			if (pictureSelector.UseLocalCaption)
			{
				// Turning local captions off also clears the stored texts, so stale local values
				// never persist.
				p.UseLocalCaption = true;
				p.LocalCaption = pictureSelector.LocalCaption;
				p.LocalSummary = pictureSelector.LocalSummary;
			}
			else
			{
				p.UseLocalCaption = false;
				p.LocalCaption = "";
				p.LocalSummary = "";
			}

			// Settings
			p.CaptionPosition = layoutSettings.CaptionPosition;
			p.FadeMode = layoutSettings.FadeMode;
			p.CaptionColor = layoutSettings.CaptionColor;
			p.FrameColor = layoutSettings.FrameColor;

            // Preview
			p.PreviewData = layoutSettings.CaptionPosition.ToString();

			// Link
			p.Link = linkSelector.SelectedLink.ToString();
			// Link target and title are stored separately and recombined in WriteToControls.
			p.LinkTitle = linkSelector.SelectedLink.Properties.Title;
        }

        /// <summary>
		/// This method is called from the TemplateEdit / ParagraphListPresenter, after the user has clicked on the SAVE button
		/// It can be used to save all RELATED changed istances e.g. In this case, if the caption or summary fields of the Picture object has been changed
		/// </summary>
		/// <param name="success">Action that should be invoked on success</param>
		/// <param name="error">Action that should be invoked on error</param>
		public override void QueueSaveRelated(Action success, NGQueuedTask.ErrorDelegate error)
		{
			// Global caption and summary are saved back only when local captions are off and one
			// of them actually changed; otherwise success runs at once.
			if ((pictureSelector.Picture != null) && (pictureSelector.UseLocalCaption == false && ((pictureSelector.Picture.Caption != pictureSelector.GlobalCaption) || pictureSelector.Picture.Summary != pictureSelector.GlobalSummary)))
			{
				pictureSelector.Picture.Caption = pictureSelector.GlobalCaption;
				pictureSelector.Picture.Summary = pictureSelector.GlobalSummary;
				// Success and error are each invoked only from the queued save's callbacks.
				Session.PictureController.QueueSave(pictureSelector.Picture, true, false, false, r => success?.Invoke(), x => error?.Invoke(x));
			}
			else
			{
				success?.Invoke();
			}
		}


		/// <summary>
		/// Write Paragraph to Form
		/// </summary>
		/// <param name="paragraph">Paragraph, which has to get read</param>
		public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            var p = paragraph as NGPluginParagraphPanorama;

            pictureSelector.PictureUID = p.PictureUID;
            pictureSelector.CropRatio = p.Crop;

            // Picture local properties 
            if (p.UseLocalCaption)
            {
                pictureSelector.UseLocalCaption = true;
                pictureSelector.LocalCaption = p.LocalCaption;
                pictureSelector.LocalSummary = p.LocalSummary;
            }
            else
            {
                pictureSelector.UseLocalCaption = false;
                pictureSelector.LocalCaption = "";
                pictureSelector.LocalSummary = "";
            }

            // A new settings object each time, so edits in the dialog never touch the paragraph
            // until ReadFromControls.
            layoutSettings = new WindowConfig.LayoutSettings()
            {
				CaptionPosition = p.CaptionPosition,
				CaptionColor = p.CaptionColor,
				FadeMode = p.FadeMode,
				FrameColor = p.FrameColor
            };

			// Link
			var link = new NGLink(p.Link);
			link.Properties.Title = p.LinkTitle;
			 // The title must be set before handing the link to the selector.
			 linkSelector.SelectedLink = link;
        }
    }
}
