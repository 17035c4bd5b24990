/*
 * Connects the tile-beside-picture paragraph's editor UI to the paragraph object in both
 * directions. WriteToControls loads the picture selector from a paragraph and builds a private
 * settings object from its tile styling. ReadFromControls copies the selector state and that
 * settings object back. WriteToControls must therefore run before ReadFromControls or the settings
 * dialog, because both read the settings object it creates. QueueSaveRelated runs separately and
 * writes an edited global caption and summary back to the shared picture. It reports success only
 * after that save finishes.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphTilePictureAsideNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Holds the tile styling between loading and saving. It stays null until WriteToControls
        /// runs, and the advanced-settings dialog edits the same instance.
        /// </summary>
        private WindowAdvancedSettings.Settings settings;

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            Session = session;
        }

        /// <summary>
        /// The base call handles the shared paragraph fields first. The picture, click, caption and
        /// tile values are then copied onto the paragraph, which is cast to this plugin's own
        /// paragraph type.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphTilePictureAside p = paragraph as NGPluginParagraphTilePictureAside;

            p.PictureUID = pictureSelector.PictureUID;

            p.ClickBehaviour = pictureSelector.ClickBehaviour;

            // A link is kept only when the click behaviour is Link, and it is stored as a Clone()
            // of the selector's link. Any other behaviour resets it to an empty NGLink, so an
            // unused link from earlier editing is not persisted.
            if (pictureSelector.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
                p.SelectedLink = pictureSelector.SelectedLink.Clone();
            else
                p.SelectedLink = new NGLink();

            // When the local caption is switched off, both local texts are blanked. Stale
            // per-paragraph text is then not stored next to a global caption.
            if (pictureSelector.UseLocalCaption)
            {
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

            // These are static fields on the factory, so the expander state carries over to the
            // next editor opened for any paragraph of this type.
            NGPluginParagraphFactoryTilePictureAside.CaptionIsOpen = pictureSelector.CaptionIsOpen;
            NGPluginParagraphFactoryTilePictureAside.ClickBehaviourIsOpen = pictureSelector.ClickBehaviourIsOpen;

            // These values come from the settings object, not from controls. They reflect whatever
            // the advanced-settings dialog last left in it.
            p.TileBackgroundColor = settings.TileBackgroundColor;
            p.TileBackgroundColorFade = settings.TileBackgroundColorFade;
            p.TileCaptionBold = settings.TileCaptionBold;
            p.TileCaptionColor = settings.TileCaptionColor;
            p.TileCaptionSize = settings.TileCaptionSize;
            p.TileCaptionUppercase = settings.TileCaptionUppercase;
            p.TileCaptionAlignment = settings.TileCaptionAlignment;
            p.TileRoundedCorners = settings.TileRoundedCorners;
            p.TilePadding = settings.TilePadding;
            p.TileOverlap = settings.TileOverlap;
            p.TileAsideWidth = settings.TileAsideWidth;
            p.TileHover = settings.TileHover;
            p.TileShadow = settings.TileShadow;
            p.TileSummaryBold = settings.TileSummaryBold;
            p.TileSummaryColor = settings.TileSummaryColor;
            p.TileSummarySize = settings.TileSummarySize;
            p.TileSummaryUppercase = settings.TileSummaryUppercase;
            p.TileSummaryAlignment = settings.TileSummaryAlignment;

            p.TileRatioDesktop = settings.TileRatioDesktop;
            p.TileRatioMobile= settings.TileRatioMobile;
            p.TileLayout = settings.TileLayout;

            // The layout name becomes the preview data, so the bound preview can follow the chosen
            // layout.
            p.PreviewData = settings.TileLayout.EnumToString();
        }

        /// <summary>
        /// This is the mirror of ReadFromControls. It applies the same Link-only rule for the link
        /// and the same blanking of local texts when the local caption is off.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTilePictureAside p = paragraph as NGPluginParagraphTilePictureAside;

            pictureSelector.PictureUID = p.PictureUID;
            pictureSelector.ClickBehaviour = p.ClickBehaviour;

            if (p.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
                pictureSelector.SelectedLink = p.SelectedLink.Clone();
            else
                pictureSelector.SelectedLink = new NGLink();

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

            pictureSelector.CaptionIsOpen = NGPluginParagraphFactoryTilePictureAside.CaptionIsOpen;
            pictureSelector.ClickBehaviourIsOpen = NGPluginParagraphFactoryTilePictureAside.ClickBehaviourIsOpen;


            // A new settings object is made on each load, so dialog edits never touch the
            // paragraph until ReadFromControls copies them back.
            settings = new WindowAdvancedSettings.Settings
            {
                TileBackgroundColor = p.TileBackgroundColor,
                TileBackgroundColorFade = p.TileBackgroundColorFade,
                TileCaptionBold = p.TileCaptionBold,
                TileCaptionColor = p.TileCaptionColor,
                TileCaptionSize = p.TileCaptionSize,
                TileCaptionUppercase = p.TileCaptionUppercase,
                TileCaptionAlignment = p.TileCaptionAlignment,
                TileRoundedCorners = p.TileRoundedCorners,
                TilePadding = p.TilePadding,
                TileOverlap = p.TileOverlap,
                TileAsideWidth = p.TileAsideWidth,
                TileHover = p.TileHover,
                TileSummaryBold = p.TileSummaryBold,
                TileSummaryColor = p.TileSummaryColor,
                TileSummarySize = p.TileSummarySize,
                TileSummaryUppercase = p.TileSummaryUppercase,
                TileSummaryAlignment = p.TileSummaryAlignment,
                TileShadow = p.TileShadow,
                TileRatioDesktop = p.TileRatioDesktop,
                TileRatioMobile= p.TileRatioMobile,
                TileLayout = p.TileLayout
            };

            // The crop ratio must be set after the settings exist, because UpdateRatio reads them.
            UpdateRatio();
        }

        /// <summary>
        /// The global caption and summary belong to the picture, not the paragraph, so they need
        /// their own save. Nothing is saved when there is no picture or when local captions are in
        /// use.
        /// </summary>
        public override void QueueSaveRelated(System.Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (pictureSelector.Picture != null)
            {
                if (!pictureSelector.UseLocalCaption)
                    if (pictureSelector.Picture.Caption != pictureSelector.GlobalCaption | pictureSelector.Picture.Summary != pictureSelector.GlobalSummary)
                    {
                        pictureSelector.Picture.Caption = pictureSelector.GlobalCaption;
                        pictureSelector.Picture.Summary = pictureSelector.GlobalSummary;

                        Session.PictureController.QueueSave(pictureSelector.Picture, true, false, false,
                            response =>
                            {
                                success?.Invoke();
                            },
                            x =>
                            {
                                error?.Invoke(x);
                            });

                        // Returning here means success is invoked only once, from the save
                        // callback, and not again below.
                        return;
                    }
            }

            success?.Invoke();
        }

        private void PictureSelector_EditSettings(object sender, RoutedEventArgs e)
        {
            // The dialog receives the same settings instance that ReadFromControls later copies
            // from.
            WindowAdvancedSettings.Show(Session, settings, control);

            UpdateRatio();
        }

        private void UpdateRatio()
        {
            // The selector crops to the desktop ratio only. The mobile ratio does not affect it.
            pictureSelector.CropRatio = settings.TileRatioDesktop;
        }

    }
}
