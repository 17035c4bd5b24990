/*
 * Edits a picture paragraph by moving its settings between the paragraph object and two editing
 * surfaces: the picture selector control and a separately held badge-button settings object.
 * WriteToControls fills both surfaces from the paragraph. The badge dialog then edits the settings
 * object in place, and ReadFromControls copies everything back. The badge image is re-imported
 * only when the badge text or style differs from what the paragraph already holds. The open or
 * closed state of the caption and click-behaviour panels lives on the factory, so it carries over
 * to the next editor that factory creates. QueueSaveRelated runs separately from ReadFromControls
 * and saves edits to the picture's global caption before reporting success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphPictureNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {


        /// <summary>
        /// Shared with every editor this factory creates; its two panel flags are read in
        /// WriteToControls and written in ReadFromControls.
        /// </summary>
        private NGPluginParagraphFactoryPicture factory;
        /// <summary>
        /// Working copy of the badge button settings: WriteToControls loads it, the badge dialog
        /// edits it, and ReadFromControls writes it back, so it must be loaded before the dialog is
        /// shown for the dialog to start from the paragraph's values.
        /// </summary>
        private WindowButton.ButtonSettings buttonSettings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryPicture factory)
        {
            InitializeComponent();

            this.Session = session;
            this.factory = factory;

            // Created empty here and reused afterwards; WriteToControls overwrites its fields but
            // never replaces the object, and never sets its Filename, Width or Height.
            buttonSettings = new WindowButton.ButtonSettings();
        }


        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // Direct cast, so passing any other paragraph type throws InvalidCastException.
            var paragraphPicture = (NGPluginParagraphPicture)paragraph;

            paragraphPicture.PictureUID = pictureSelector.PictureUID;
            paragraphPicture.ClickBehaviour = pictureSelector.ClickBehaviour;
            paragraphPicture.Crop = pictureSelector.CropRatio;
            // A link is stored only when clicking follows a link; for any other click behaviour
            // the paragraph gets a fresh empty NGLink, so a link left over in the selector is not
            // persisted.
            if (pictureSelector.ClickBehaviour == ZalvaRo.NGPicture.PictureClickBehaviours.Link)
            {
                // Stores the result of Clone() rather than the selector's own link object, keeping
                // the paragraph's link object distinct from the selector's.
                paragraphPicture.SelectedLink = pictureSelector.SelectedLink.Clone();
            }
            else
            {
                paragraphPicture.SelectedLink = new ZalvaRo.NGLink();
            }

            // When the global caption is used, the local caption and summary are cleared to empty
            // strings instead of keeping stale text.
            if (pictureSelector.UseLocalCaption)
            {
                paragraphPicture.UseLocalCaption = true;
                paragraphPicture.LocalCaption = pictureSelector.LocalCaption;
                paragraphPicture.LocalSummary = pictureSelector.LocalSummary;
            }
            else
            {
                paragraphPicture.UseLocalCaption = false;
                paragraphPicture.LocalCaption = "";
                paragraphPicture.LocalSummary = "";
            }
            // Written to the factory so that the next editor's WriteToControls reopens these
            // panels the same way.
            factory.CaptionIsOpen = pictureSelector.CaptionIsOpen;
            factory.ClickBehaviourIsOpen = pictureSelector.ClickBehaviourIsOpen;

            // The image check runs only when the badge has a position and the dialog has produced
            // an image file; otherwise ButtonImage and its size stay as they were.
            if (buttonSettings.Position != NGPluginParagraphPicture.Positions.None && buttonSettings.Filename != "")
            {
                // Becomes true if any of the 19 compared values differs. These are the text, bold,
                // italic, colour and font family of lines A, B and C, plus Style, Color1, Color2
                // and Retina; Position, Width and Height are not compared.
                bool textChanged = false;

                if (buttonSettings.TextA != paragraphPicture.TextA) textChanged = true;
                if (buttonSettings.BoldA != paragraphPicture.BoldA) textChanged = true;
                if (buttonSettings.ItalicA != paragraphPicture.ItalicA) textChanged = true;
                if (buttonSettings.ColorA != paragraphPicture.ColorA) textChanged = true;
                if (buttonSettings.FontFamilyA != paragraphPicture.FontFamilyA) textChanged = true;

                if (buttonSettings.TextB != paragraphPicture.TextB) textChanged = true;
                if (buttonSettings.BoldB != paragraphPicture.BoldB) textChanged = true;
                if (buttonSettings.ItalicB != paragraphPicture.ItalicB) textChanged = true;
                if (buttonSettings.ColorB != paragraphPicture.ColorB) textChanged = true;
                if (buttonSettings.FontFamilyB != paragraphPicture.FontFamilyB) textChanged = true;

                if (buttonSettings.TextC != paragraphPicture.TextC) textChanged = true;
                if (buttonSettings.BoldC != paragraphPicture.BoldC) textChanged = true;
                if (buttonSettings.ItalicC != paragraphPicture.ItalicC) textChanged = true;
                if (buttonSettings.ColorC != paragraphPicture.ColorC) textChanged = true;
                if (buttonSettings.FontFamilyC != paragraphPicture.FontFamilyC) textChanged = true;

                if (buttonSettings.Style != paragraphPicture.Style) textChanged = true;
                if (buttonSettings.Color1 != paragraphPicture.Color1) textChanged = true;
                if (buttonSettings.Color2 != paragraphPicture.Color2) textChanged = true;
                if (buttonSettings.Retina != paragraphPicture.Retina) textChanged = true;

                // For example, moving the badge from TopRightInner to BottomLeftInner changes only
                // Position, so the stored image is kept and no file is imported.
                if (textChanged)
                {
                    paragraphPicture.ButtonImage.ImportFile(buttonSettings.Filename);
                    paragraphPicture.ButtonWidth = buttonSettings.Width;
                    paragraphPicture.ButtonHeight = buttonSettings.Height;
                }
            }

            // These copies must stay after the comparison above: if they came first, every
            // comparison would see equal values and the image would never be re-imported.
            paragraphPicture.Style = buttonSettings.Style;
            paragraphPicture.Position = buttonSettings.Position;

            paragraphPicture.TextA = buttonSettings.TextA;
            paragraphPicture.ColorA = buttonSettings.ColorA;
            paragraphPicture.BoldA = buttonSettings.BoldA;
            paragraphPicture.ItalicA = buttonSettings.ItalicA;
            paragraphPicture.FontFamilyA = buttonSettings.FontFamilyA;

            paragraphPicture.TextB = buttonSettings.TextB;
            paragraphPicture.ColorB = buttonSettings.ColorB;
            paragraphPicture.BoldB = buttonSettings.BoldB;
            paragraphPicture.ItalicB = buttonSettings.ItalicB;
            paragraphPicture.FontFamilyB = buttonSettings.FontFamilyB;

            paragraphPicture.TextC = buttonSettings.TextC;
            paragraphPicture.ColorC = buttonSettings.ColorC;
            paragraphPicture.BoldC = buttonSettings.BoldC;
            paragraphPicture.ItalicC = buttonSettings.ItalicC;
            paragraphPicture.FontFamilyC = buttonSettings.FontFamilyC;

            paragraphPicture.Color1 = buttonSettings.Color1;
            paragraphPicture.Color2 = buttonSettings.Color2;
            paragraphPicture.Retina = buttonSettings.Retina;

            // The base class handles its share only after the plugin-specific fields are copied.
            base.ReadFromControls(paragraph);
        }

        /// <summary>
        /// Mirrors ReadFromControls in the other direction and also loads the badge settings object
        /// that the badge dialog edits.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            var paragraphPicture = (NGPluginParagraphPicture)paragraph;

            pictureSelector.PictureUID = paragraphPicture.PictureUID;
            pictureSelector.ClickBehaviour = paragraphPicture.ClickBehaviour;
            pictureSelector.CropRatio = paragraphPicture.Crop;
            // As in ReadFromControls, only a Link click behaviour carries a link into the
            // selector, as a clone; otherwise the selector gets an empty NGLink.
            if (paragraphPicture.ClickBehaviour == NGPicture.PictureClickBehaviours.Link)
            {
                pictureSelector.SelectedLink = paragraphPicture.SelectedLink.Clone();
            }
            else
            {
                pictureSelector.SelectedLink = new NGLink();
            }
            if (paragraphPicture.UseLocalCaption)
            {
                pictureSelector.UseLocalCaption = true;
                pictureSelector.LocalCaption = paragraphPicture.LocalCaption;
                pictureSelector.LocalSummary = paragraphPicture.LocalSummary;
            }
            else
            {
                pictureSelector.UseLocalCaption = false;
                pictureSelector.LocalCaption = "";
                pictureSelector.LocalSummary = "";
            }
            pictureSelector.CaptionIsOpen = factory.CaptionIsOpen;
            pictureSelector.ClickBehaviourIsOpen = factory.ClickBehaviourIsOpen;

            buttonSettings.Style = paragraphPicture.Style;
            buttonSettings.Position = paragraphPicture.Position;

            buttonSettings.TextA = paragraphPicture.TextA;
            buttonSettings.ColorA = paragraphPicture.ColorA;
            buttonSettings.BoldA = paragraphPicture.BoldA;
            buttonSettings.ItalicA = paragraphPicture.ItalicA;
            buttonSettings.FontFamilyA = paragraphPicture.FontFamilyA;

            buttonSettings.TextB = paragraphPicture.TextB;
            buttonSettings.ColorB = paragraphPicture.ColorB;
            buttonSettings.BoldB = paragraphPicture.BoldB;
            buttonSettings.ItalicB = paragraphPicture.ItalicB;
            buttonSettings.FontFamilyB = paragraphPicture.FontFamilyB;

            buttonSettings.TextC = paragraphPicture.TextC;
            buttonSettings.ColorC = paragraphPicture.ColorC;
            buttonSettings.BoldC = paragraphPicture.BoldC;
            buttonSettings.ItalicC = paragraphPicture.ItalicC;
            buttonSettings.FontFamilyC = paragraphPicture.FontFamilyC;

            buttonSettings.Color1 = paragraphPicture.Color1;
            buttonSettings.Color2 = paragraphPicture.Color2;
            buttonSettings.Retina = paragraphPicture.Retina;

            // The badge indicator is active whenever the badge has any position other than None.
            pictureSelector.BadgeActive = buttonSettings.Position != NGPluginParagraphPicture.Positions.None;

            base.WriteToControls(paragraph);
        }


        /// <summary>
        /// Writes the picture's global caption and summary back to the picture itself, but only
        /// when a picture is selected, the local caption is off and either text differs. In every
        /// other case success is invoked at once without any save.
        /// </summary>
        public override void QueueSaveRelated(Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (pictureSelector.Picture != null && !pictureSelector.UseLocalCaption && ((pictureSelector.Picture.Caption != pictureSelector.GlobalCaption)
                | (pictureSelector.Picture.Summary != pictureSelector.GlobalSummary)))
            {
                // Copies the edited global texts onto the picture object before queuing its save.
                pictureSelector.Picture.Caption = pictureSelector.GlobalCaption;
                pictureSelector.Picture.Summary = pictureSelector.GlobalSummary;

                // Both callbacks guard against null delegates; the save's result argument r is not
                // passed on to success.
                Session.PictureController.QueueSave(pictureSelector.Picture, true, false, false,
                    (r) =>
                    {
                        if (success != null) success();
                    },
                    (x) =>
                    {
                        if (error != null) error(x);
                    });
            }
            else
            {
                if (success != null) success();
            }
        }

        /// <summary>
        /// Opens the badge button dialog on the shared settings object; its changes reach the
        /// paragraph only at the next ReadFromControls.
        /// </summary>
        private void pictureSelector_EditBadge(object sender, RoutedEventArgs e)
        {
            WindowButton.Show(Session, buttonSettings, this);
            // Refreshes the badge indicator after Show returns, since the dialog may have set
            // Position to or from None.
            pictureSelector.BadgeActive = buttonSettings.Position != NGPluginParagraphPicture.Positions.None;
        }

    }

}
