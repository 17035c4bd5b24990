/*
 * Edits a tile-picture paragraph by copying values in both directions. WriteToControls fills the
 * picture selector with the picture, click and caption values, and puts the tile styling into a
 * private settings object. ReadFromControls copies both sets back onto the paragraph. The
 * selector's edit-settings event opens the advanced settings window on that same object, and its
 * desktop crop ratio sets the selector's crop. QueueSaveRelated saves the picture itself when its
 * shared caption or summary was edited. WriteToControls must run before ReadFromControls or the
 * settings window, because only it creates the settings object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePictureNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
        /// <summary>
        /// Holds the tile styling between WriteToControls and ReadFromControls. It is null until
        /// WriteToControls runs, and each call to WriteToControls replaces it with a new object.
        /// </summary>
        WindowAdvancedSettings.Settings settings;

        /// <summary>
        /// The session is kept for the picture save in QueueSaveRelated and for opening the
        /// settings window.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
            
        }
        /// <summary>
        /// The base class copies its own values first. The as-cast gives null for any other
        /// paragraph type, and the first assignment would then throw, so only tile-picture
        /// paragraphs may be passed.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphTilePicture paragraphTilePicture = paragraph as NGPluginParagraphTilePicture;

            // our settings
            paragraphTilePicture.PictureUID = pictureSelector.PictureUID;
            paragraphTilePicture.ClickBehaviour = pictureSelector.ClickBehaviour;

            // A link is stored only when the click behaviour is Link. For any other behaviour the
            // paragraph gets an empty NGLink, so a link left in the selector after switching
            // behaviour is dropped.
            if (pictureSelector.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
            {
                paragraphTilePicture.SelectedLink = pictureSelector.SelectedLink.Clone();
            }
            else
            {
                paragraphTilePicture.SelectedLink = new NGLink();
            }

            // The local caption and summary are kept only while the local-caption option is on.
            // Turning it off clears both to empty strings, so switching back later starts from
            // blank text.
            if (pictureSelector.UseLocalCaption)
            {
                paragraphTilePicture.UseLocalCaption = true;
                paragraphTilePicture.LocalCaption = pictureSelector.LocalCaption;
                paragraphTilePicture.LocalSummary = pictureSelector.LocalSummary;
            }
            else
            {
                paragraphTilePicture.UseLocalCaption = false;
                paragraphTilePicture.LocalCaption = "";
                paragraphTilePicture.LocalSummary = "";
            }


            // The open state of the caption and click sections is stored in static fields of the
            // factory, so the next editor opened for any tile-picture paragraph shows the same
            // sections expanded.
            NGPluginParagraphFactoryTilePicture.CaptionIsOpen = pictureSelector.CaptionIsOpen;
            NGPluginParagraphFactoryTilePicture.ClickBehaviourIsOpen = pictureSelector.ClickBehaviourIsOpen;


            // Styling is read from the settings object, not from controls, so whatever the
            // advanced settings window changed on that object reaches the paragraph here.
            paragraphTilePicture.TileBackgroundColor = settings.TileBackgroundColor;
            paragraphTilePicture.TileBackgroundColorFade = settings.TileBackgroundColorFade;
            paragraphTilePicture.TileCaptionBold = settings.TileCaptionBold;
            paragraphTilePicture.TileCaptionColor = settings.TileCaptionColor;
            paragraphTilePicture.TileCaptionSize = settings.TileCaptionSize;
            paragraphTilePicture.TileCaptionUppercase = settings.TileCaptionUppercase;
            paragraphTilePicture.TileCaptionAlignment = settings.TileCaptionAlignment;
            paragraphTilePicture.TileRoundedCorners = settings.TileRoundedCorners;
            paragraphTilePicture.TilePadding = settings.TilePadding;
            paragraphTilePicture.TileShadow = settings.TileShadow;

            paragraphTilePicture.TileSummaryBold = settings.TileSummaryBold;
            paragraphTilePicture.TileSummaryColor = settings.TileSummaryColor;
            paragraphTilePicture.TileSummarySize = settings.TileSummarySize;
            paragraphTilePicture.TileSummaryUppercase = settings.TileSummaryUppercase;
            paragraphTilePicture.TileSummaryAlignment = settings.TileSummaryAlignment;

            paragraphTilePicture.TileRatioDesktop = settings.TileRatioDesktop;
            paragraphTilePicture.TileRatioMobile = settings.TileRatioMobile;
            paragraphTilePicture.TileLayout = settings.TileLayout;

            paragraphTilePicture.TilePictureWidth = settings.TilePictureWidth;
            paragraphTilePicture.TileTextWidth = settings.TileTextWidth;
            paragraphTilePicture.TileHover = settings.TileHover;

            // we need to update the preview data
            paragraphTilePicture.PreviewData = NG.EnumToString(settings.TileLayout);
        }

        /// <summary>
        /// Fills the editor from a paragraph, mirroring ReadFromControls. The same as-cast rule
        /// applies: any other paragraph type throws on the first read.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTilePicture paragraphTilePicture = paragraph as NGPluginParagraphTilePicture;

            pictureSelector.PictureUID = paragraphTilePicture.PictureUID;
            pictureSelector.ClickBehaviour = paragraphTilePicture.ClickBehaviour;

            // Only a Link behaviour brings the stored link into the selector, and it arrives as a
            // clone so that edits in the selector do not touch the paragraph until
            // ReadFromControls runs.
            if (paragraphTilePicture.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
            {
                pictureSelector.SelectedLink = paragraphTilePicture.SelectedLink.Clone();
            }
            else
            {
                pictureSelector.SelectedLink = new NGLink();
            }

            if (paragraphTilePicture.UseLocalCaption)
            {
                pictureSelector.UseLocalCaption = true;
                pictureSelector.LocalCaption = paragraphTilePicture.LocalCaption;
                pictureSelector.LocalSummary = paragraphTilePicture.LocalSummary;
            }
            else
            {
                pictureSelector.UseLocalCaption = false;
                pictureSelector.LocalCaption = "";
                pictureSelector.LocalSummary = "";
            }

            // Restores the section open states that the last ReadFromControls saved, from any
            // tile-picture editor.
            pictureSelector.CaptionIsOpen = NGPluginParagraphFactoryTilePicture.CaptionIsOpen;
            pictureSelector.ClickBehaviourIsOpen = NGPluginParagraphFactoryTilePicture.ClickBehaviourIsOpen;



            // A new settings object is built on every call, so changes made for one paragraph
            // never carry over to the next paragraph loaded into this editor.
            settings = new WindowAdvancedSettings.Settings()
            {
                TileBackgroundColor = paragraphTilePicture.TileBackgroundColor,
                TileBackgroundColorFade = paragraphTilePicture.TileBackgroundColorFade,
                TileCaptionBold = paragraphTilePicture.TileCaptionBold,
                TileCaptionColor = paragraphTilePicture.TileCaptionColor,
                TileCaptionSize = paragraphTilePicture.TileCaptionSize,
                TileCaptionUppercase = paragraphTilePicture.TileCaptionUppercase,
                TileCaptionAlignment = paragraphTilePicture.TileCaptionAlignment,

                TileRoundedCorners = paragraphTilePicture.TileRoundedCorners,
                TilePadding = paragraphTilePicture.TilePadding,

                TileSummaryBold = paragraphTilePicture.TileSummaryBold,
                TileSummaryColor = paragraphTilePicture.TileSummaryColor,
                TileSummarySize = paragraphTilePicture.TileSummarySize,
                TileSummaryUppercase = paragraphTilePicture.TileSummaryUppercase,
                TileSummaryAlignment = paragraphTilePicture.TileSummaryAlignment,

                TileShadow = paragraphTilePicture.TileShadow,

                TileRatioDesktop = paragraphTilePicture.TileRatioDesktop,
                TileRatioMobile = paragraphTilePicture.TileRatioMobile,
                TileLayout = paragraphTilePicture.TileLayout,

                TilePictureWidth = paragraphTilePicture.TilePictureWidth,
                TileTextWidth = paragraphTilePicture.TileTextWidth,
                TileHover = paragraphTilePicture.TileHover,

            };

            // Has to follow the settings assignment, because UpdateRatio reads from settings.
            UpdateRatio();
        }

        /// <summary>
        /// Calls success at once when there is nothing to save. Otherwise it copies the selector's
        /// global caption and summary onto the picture and queues a save of the picture, passing
        /// the outcome to success or error. Either callback may be null. Nothing is saved when no
        /// picture is selected or when the local caption is in use, even if the global text
        /// differs. Example: the picture's caption is "A", GlobalCaption is "B" and local caption
        /// is off, so the caption becomes "B" and is saved.
        /// </summary>
        public override void QueueSaveRelated(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // if the caption or summary have changed, save the picture
            if (pictureSelector.Picture != null &&
                !pictureSelector.UseLocalCaption &&
                (pictureSelector.Picture.Caption != pictureSelector.GlobalCaption ||
                pictureSelector.Picture.Summary != pictureSelector.GlobalSummary))
            {
                // we need to update the caption / summary ourselves because we dont touch the picture via the factory
                pictureSelector.Picture.Caption = pictureSelector.GlobalCaption;
                pictureSelector.Picture.Summary = pictureSelector.GlobalSummary;

                // The result r of the save is ignored. Only success, or the error value x, is
                // passed on.
                Session.PictureController.QueueSave(pictureSelector.Picture, true, false, false, (r) =>
                {
                    if (success != null)
                    {
                        success();
                    }
                }, (x) =>
                {
                    if (error != null)
                    {
                        error(x);
                    }
                });
            }
            else
            {
                if (success != null)
                {
                    success();
                }
            }
        }

        /// <summary>
        /// The window gets the same settings object and nothing is copied back here, so its changes
        /// reach the paragraph only through that object. UpdateRatio runs after Show returns to
        /// reapply the desktop ratio.
        /// </summary>
        private void PictureSelector_EditSettings(object sender, RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(Session, settings, this);
            UpdateRatio();
        }

        /// <summary>
        /// Only the desktop ratio sets the selector's crop. The mobile ratio is stored but not
        /// shown in the crop preview.
        /// </summary>
        private void UpdateRatio()
        {
            pictureSelector.CropRatio = settings.TileRatioDesktop;
        }
    }
}
