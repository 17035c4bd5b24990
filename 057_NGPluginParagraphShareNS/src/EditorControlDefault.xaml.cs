/*
 * Binds a share paragraph's settings to the editor's WPF controls. The host calls WriteToControls
 * to fill the form from a paragraph and ReadFromControls to copy the edits back, and each first
 * runs the base version for the shared fields. Both methods cast the paragraph to
 * NGPluginParagraphShare, so they expect that type. A button opens the language resource editor
 * for this plugin's text file.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NGPluginParagraphShareNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        #region Constructors

        /// <summary>
        /// Keeps the session so the button handler can pass it to the language resource editor.
        /// </summary>
        public EditorControlDefault(NGSession session)
            : base()
        {
            // Builds the XAML controls first, since every later method reads or writes them.
            InitializeComponent();
            Session = session; 
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphShare par = (paragraph as NGPluginParagraphShare);    
            
            // IsChecked is a nullable bool, so comparing with true turns an unset (null) box into
            // false.
            par.ShowFacebook = checkBoxShowFacebook.IsChecked == true;
            par.ShowTwitter = checkBoxShowTwitter.IsChecked == true;
            par.ShowGooglePlus = checkBoxShowGooglePlus.IsChecked == true;
            par.OgTitle = textBoxTitle.Text;
            par.OgDescription = textBoxDescription.Text;
            par.OgImageUid = pictureSelectorImage.PictureUID;
            par.TwitterLargeImage = checkBoxTwitterLargeImage.IsChecked == true;
            par.ShowLinkedIn = checkBoxShowLinkedIn.IsChecked == true;
            par.ShowXing = checkBoxShowXing.IsChecked == true;
            par.SmallIcons = checkBoxSmallIcons.IsChecked == true;
            par.ColorIcons = checkBoxColorIcons.IsChecked == true;
            // The alignment is written only when a radio button is checked; if none is, AlignIcons
            // keeps its previous value.
            if (radioButtonAlignLeft.IsChecked == true)
                par.AlignIcons = NGPluginParagraphShare.IconAlignments.AlignLeft;
            if (radioButtonAlignRight.IsChecked == true)
                par.AlignIcons = NGPluginParagraphShare.IconAlignments.AlignRight;
            if (radioButtonAlignCenter.IsChecked == true)
                par.AlignIcons = NGPluginParagraphShare.IconAlignments.AlignCenter;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphShare par = (paragraph as NGPluginParagraphShare);

            checkBoxShowFacebook.IsChecked = par.ShowFacebook;
            checkBoxShowTwitter.IsChecked = par.ShowTwitter;
            checkBoxShowGooglePlus.IsChecked = par.ShowGooglePlus;
            textBoxTitle.Text = par.OgTitle;
            textBoxDescription.Text = par.OgDescription;
            pictureSelectorImage.PictureUID = par.OgImageUid;
            checkBoxTwitterLargeImage.IsChecked = par.TwitterLargeImage;
            checkBoxShowLinkedIn.IsChecked = par.ShowLinkedIn;
            checkBoxShowXing.IsChecked = par.ShowXing;
            checkBoxSmallIcons.IsChecked = par.SmallIcons;
            checkBoxColorIcons.IsChecked = par.ColorIcons;
            // Only the radio button that matches the alignment is set here; the other two are not
            // cleared in this method.
            switch (par.AlignIcons)
            {
                case NGPluginParagraphShare.IconAlignments.AlignCenter:
                    radioButtonAlignCenter.IsChecked = true;
                    break;
                case NGPluginParagraphShare.IconAlignments.AlignLeft:
                    radioButtonAlignLeft.IsChecked = true;
                    break;
                case NGPluginParagraphShare.IconAlignments.AlignRight:
                    radioButtonAlignRight.IsChecked = true;
                    break;
            }
       }

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the editor for the same language file that the factory returns as
            // LanguageResourceDictionaryURL.
            ZalvaRo.UI.WindowEditLanguageResourceDictionaries.Show(Session, @"classes/plugins/ngpluginparagraph/ngpluginparagraphshare/language/langshare.xml", this);
        }

        #endregion    
    }
}
