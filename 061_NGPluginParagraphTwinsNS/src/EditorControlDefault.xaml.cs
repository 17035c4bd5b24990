/*
 * Connects a twins paragraph to the editor's controls. WriteToControls copies the paragraph's item
 * selection into a new bouquet for editorBouqet and copies its display options into a working
 * settings object. ReadFromControls copies both back into a paragraph. Because settings is only
 * created in WriteToControls, WriteToControls must run before ReadFromControls or the
 * advanced-settings button is used. The drag-source toggle is kept on the factory, so each editor
 * created by the same factory starts with the last value read back.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTwinsNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        private NGPluginParagraphFactoryTwins factory;

        // working settings for Advanced setings window
        private WindowSettings.Settings settings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryTwins factory) : base()
        {
            InitializeComponent();

            this.Session = session;
            this.factory = factory;
        }

        /// <summary>
        /// The paragraph must be an NGPluginParagraphTwins; each `as` cast would otherwise yield
        /// null and the first assignment would throw.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTwins).ItemsSource = editorBouqet.Bouquet.ItemSource;
            (paragraph as NGPluginParagraphTwins).SortMode = editorBouqet.Bouquet.SortMode;
            (paragraph as NGPluginParagraphTwins).ItemsParentUID = editorBouqet.Bouquet.ParentUID;
            (paragraph as NGPluginParagraphTwins).Items = editorBouqet.Bouquet.ItemsXML;

            (paragraph as NGPluginParagraphTwins).BackColorA = settings.BackColorA;
            (paragraph as NGPluginParagraphTwins).BackColorB = settings.BackColorB;
            (paragraph as NGPluginParagraphTwins).BackPicture = settings.BackPicture;
            (paragraph as NGPluginParagraphTwins).LinkWin = settings.LinkWin;
            (paragraph as NGPluginParagraphTwins).PictureWin = settings.PictureWin;
            (paragraph as NGPluginParagraphTwins).ShowMoves = settings.ShowMoves;
            (paragraph as NGPluginParagraphTwins).ShowTime = settings.ShowTime;
            (paragraph as NGPluginParagraphTwins).SoundFlip = settings.SoundFlip;
            (paragraph as NGPluginParagraphTwins).SoundMatch = settings.SoundMatch;
            (paragraph as NGPluginParagraphTwins).SoundWin = settings.SoundWin;
            (paragraph as NGPluginParagraphTwins).TilesBorderRadius = settings.TilesBorderRadius;
            (paragraph as NGPluginParagraphTwins).TilesGutter = settings.TilesGutter;
            (paragraph as NGPluginParagraphTwins).TileLayout = settings.TileLayout;
            // Written to the shared factory field rather than the paragraph, so the choice is not
            // saved with the paragraph but carries over to the next editor the factory creates.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTwins p = paragraph as NGPluginParagraphTwins;
            // A new bouquet is built on each call instead of reusing editorBouqet's current one,
            // so the control always reflects the paragraph being loaded.
            NGBouquet bouquet = new NGBouquet();

            bouquet.ItemSource = p.ItemsSource;
            bouquet.SortMode = p.SortMode;
            bouquet.ParentUID = p.ItemsParentUID;
            bouquet.ItemsXML = p.Items;

            settings = new WindowSettings.Settings()
            {
                BackColorA = p.BackColorA,
                BackColorB = p.BackColorB,
                BackPicture = p.BackPicture,
                LinkWin = p.LinkWin,
                PictureWin = p.PictureWin,
                ShowMoves = p.ShowMoves,
                ShowTime = p.ShowTime,
                SoundFlip = p.SoundFlip,
                SoundMatch = p.SoundMatch,
                SoundWin = p.SoundWin,
                TilesBorderRadius = p.TilesBorderRadius,
                TilesGutter = p.TilesGutter,
                TileLayout = p.TileLayout
            };

            editorBouqet.ShowDragSource = factory.ShowDragSource;
            editorBouqet.Bouquet = bouquet;

            // Must follow the assignment of settings, since the requirements text reads
            // settings.TileLayout.
            UpdateRequirements();
        }

        private void UpdateRequirements()
        {
            // The "requirements" resource is used as a format string that receives the picture
            // count for the current layout; for example, TileLayout4by4 supplies 8.
            textBlockRequirements.Text = string.Format((string)Resources["requirements"], NGPluginParagraphTwins.RequiredPicturesForLayout(settings.TileLayout));
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowSettings.Show(Session, settings, this);
            // Recomputed after the settings window returns, so the text matches whatever
            // TileLayout settings holds at that point.
            UpdateRequirements();
        }
    }
}
