/*
 * Moves a button paragraph's settings between the paragraph object and the editor's controls:
 * buttonEditor, linkSelector and the three alignment radio buttons. WriteToControls fills the
 * controls from the paragraph. ReadFromControls copies the values back, but first compares every
 * value that shapes the button picture against the paragraph. Only when one differs does it render
 * a new PNG into a temp folder and import it, together with its pixel size. The comparison has to
 * run before the copy-back, because after the copy the paragraph already holds the edited values.
 */
using System;
using System.Linq;
using ZalvaRo;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZalvaRo.UI;

namespace NGPluginParagraphButtonNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// The factory passes its own Session here when it creates the editor.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            Session = session;
        }

        /// <summary>
        /// Rebuilt on every access, and the folder is created under the system temp path if it is
        /// missing, so RenderToFile always has a directory to write into.
        /// </summary>
        private string TempFolder
        {
            get
            {
                string folder;

                folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NGPluginParagraphButtonTemp");

                if (!System.IO.Directory.Exists(folder))
                    System.IO.Directory.CreateDirectory(folder);

                return folder;
            }
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphButton ngparagraph = paragraph as NGPluginParagraphButton;
            bool changePicture;
            string file;
            Size size;

            // With no style selected, no rendering happens, so ButtonImage, ButtonWidth and
            // ButtonHeight keep their old values while the fields below are still copied.
            if (buttonEditor.SelectedStyle != null)
            {
                // Any one difference among the 19 compared values forces a re-render; for example,
                // changing only TextB from its stored value sets the flag. Alignment and the link
                // are not compared, so changing only those keeps the existing image.
                changePicture = false;

                if (buttonEditor.TextA != ngparagraph.TextA) changePicture = true;
                if (buttonEditor.BoldA != ngparagraph.BoldA) changePicture = true;
                if (buttonEditor.ItalicA != ngparagraph.ItalicA) changePicture = true;
                if (buttonEditor.ColorA != ngparagraph.ColorA) changePicture = true;
                if (buttonEditor.FontFamilyA != ngparagraph.FontFamilyA) changePicture = true;

                if (buttonEditor.TextB != ngparagraph.TextB) changePicture = true;
                if (buttonEditor.BoldB != ngparagraph.BoldB) changePicture = true;
                if (buttonEditor.ItalicB != ngparagraph.ItalicB) changePicture = true;
                if (buttonEditor.ColorB != ngparagraph.ColorB) changePicture = true;
                if (buttonEditor.FontFamilyB != ngparagraph.FontFamilyB) changePicture = true;

                if (buttonEditor.TextC != ngparagraph.TextC) changePicture = true;
                if (buttonEditor.BoldC != ngparagraph.BoldC) changePicture = true;
                if (buttonEditor.ItalicC != ngparagraph.ItalicC) changePicture = true;
                if (buttonEditor.ColorC != ngparagraph.ColorC) changePicture = true;
                if (buttonEditor.FontFamilyC != ngparagraph.FontFamilyC) changePicture = true;

                if (buttonEditor.SelectedStyleUID != ngparagraph.Style) changePicture = true;
                if (buttonEditor.Color1 != ngparagraph.Color1) changePicture = true;
                if (buttonEditor.Color2 != ngparagraph.Color2) changePicture = true;
                if (buttonEditor.Retina != ngparagraph.Retina) changePicture = true;

                if (changePicture == true)
                {
                    // The file name comes from NG.CreateLocalUIDShort() plus ".png" rather than a
                    // fixed name, so each render writes its own file in the temp folder.
                    file = System.IO.Path.Combine(TempFolder, NG.CreateLocalUIDShort() + ".png");

                    size = buttonEditor.RenderToFile(file);

                    ngparagraph.ButtonImage.ImportFile(file);
                    
                    // RenderToFile returns the rendered size, and the cast to int drops any
                    // fraction; for example, a width of 120.7 is stored as 120.
                    ngparagraph.ButtonWidth = (int)size.Width;
                    ngparagraph.ButtonHeight = (int)size.Height;
                }
            }

            // These assignments must stay after the comparison block; moved above it, every
            // comparison would see equal values and the picture would never be re-rendered.
            ngparagraph.TextA = buttonEditor.TextA;
            ngparagraph.TextB = buttonEditor.TextB;
            ngparagraph.TextC = buttonEditor.TextC;

            ngparagraph.Style = buttonEditor.SelectedStyleUID;
            ngparagraph.ColorA = buttonEditor.ColorA;
            ngparagraph.BoldA = buttonEditor.BoldA;
            ngparagraph.ItalicA = buttonEditor.ItalicA;
            ngparagraph.FontFamilyA = buttonEditor.FontFamilyA;

            ngparagraph.ColorB = buttonEditor.ColorB;
            ngparagraph.BoldB = buttonEditor.BoldB;
            ngparagraph.ItalicB = buttonEditor.ItalicB;
            ngparagraph.FontFamilyB = buttonEditor.FontFamilyB;

            ngparagraph.ColorC = buttonEditor.ColorC;
            ngparagraph.BoldC = buttonEditor.BoldC;
            ngparagraph.ItalicC = buttonEditor.ItalicC;
            ngparagraph.FontFamilyC = buttonEditor.FontFamilyC;

            ngparagraph.Color1 = buttonEditor.Color1;
            ngparagraph.Color2 = buttonEditor.Color2;

            ngparagraph.Retina = buttonEditor.Retina;

            // Stores the result of Clone() rather than the selector's own link instance.
            ngparagraph.SelectedLink = linkSelector.SelectedLink.Clone();

            // The preview text is at most the first 100 characters of TextA; for example, a
            // 250-character text yields its first 100, while a 40-character text is kept whole.
            ngparagraph.PreviewData = buttonEditor.TextA.Substring(0, Math.Min(buttonEditor.TextA.Length, 100));

            // Center is the fallback whenever neither Left nor Right is checked, including when no
            // radio button is checked at all.
            if (radioLeft.IsChecked == true)
                ngparagraph.Alignment = NGPluginParagraphButton.Alignments.Left;
            else if (radioRight.IsChecked == true)
                ngparagraph.Alignment = NGPluginParagraphButton.Alignments.Right;
            else
                ngparagraph.Alignment = NGPluginParagraphButton.Alignments.Center;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphButton ngparagraph = paragraph as NGPluginParagraphButton;

            buttonEditor.TextA = ngparagraph.TextA;
            buttonEditor.TextB = ngparagraph.TextB;
            buttonEditor.TextC = ngparagraph.TextC;

            buttonEditor.SelectedStyleUID = ngparagraph.Style;
            buttonEditor.ColorA = ngparagraph.ColorA;
            buttonEditor.BoldA = ngparagraph.BoldA;
            buttonEditor.ItalicA = ngparagraph.ItalicA;
            buttonEditor.FontFamilyA = ngparagraph.FontFamilyA;
     
            buttonEditor.ColorB = ngparagraph.ColorB;
            buttonEditor.BoldB = ngparagraph.BoldB;
            buttonEditor.ItalicB = ngparagraph.ItalicB;
            buttonEditor.FontFamilyB = ngparagraph.FontFamilyB;
    
            buttonEditor.ColorC = ngparagraph.ColorC;
            buttonEditor.BoldC = ngparagraph.BoldC;
            buttonEditor.ItalicC = ngparagraph.ItalicC;
            buttonEditor.FontFamilyC = ngparagraph.FontFamilyC;

            // Transparent is the paragraph's constructor default for Color1 and Color2, so in that
            // case the editor keeps whatever Color1 and Color2 it already shows.
            if (ngparagraph.Color1 != Colors.Transparent) buttonEditor.Color1 = ngparagraph.Color1;
            if (ngparagraph.Color2 != Colors.Transparent) buttonEditor.Color2 = ngparagraph.Color2;

            buttonEditor.Retina = ngparagraph.Retina;

            linkSelector.SelectedLink = ngparagraph.SelectedLink.Clone();

            // An Alignment value outside these three cases leaves every radio button unchanged.
            switch (ngparagraph.Alignment)
            {
                case NGPluginParagraphButton.Alignments.Left: radioLeft.IsChecked = true; break;
                case NGPluginParagraphButton.Alignments.Center: radioCenter.IsChecked = true; break;
                case NGPluginParagraphButton.Alignments.Right: radioRight.IsChecked = true; break;
            }
        }
    }
}
