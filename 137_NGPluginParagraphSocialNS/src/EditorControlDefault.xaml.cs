/*
 * Edits a social paragraph through checkboxes. Each of three networks has a "show" box and a
 * "perm" box, and two tri-state "all" boxes summarize them. WriteToControls loads the paragraph's
 * flags into the boxes and recomputes both summaries. ReadFromControls writes the box states back
 * and rebuilds the letter string that the Preview control reads. The click handlers keep the boxes
 * consistent: hiding a network disables and clears its perm box, and an "all" box pushes its value
 * down to the individual boxes.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSocialNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            
            InitializeComponent();
            Session = session;
        }

        #region Reimplementation of virtual methodes of NGEditorControl

        /// <summary>
        /// Calls the base first, then copies every box into the paragraph. A box counts as set only
        /// when IsChecked is exactly true, so an indeterminate (null) box is saved as false.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphSocial paragraphSocial = paragraph as NGPluginParagraphSocial;
            NGPluginParagraphSocial paragraphReference = paragraph as NGPluginParagraphSocial;

            paragraphReference.ShowFacebook = (checkBoxShowFacebook.IsChecked == true);
            paragraphSocial.ShowTwitter = (checkBoxShowTwitter.IsChecked == true);
            paragraphSocial.ShowGooglePlus = (checkBoxShowGooglePlus.IsChecked == true);

           
            paragraphSocial.PermFacebook = (checkBoxPermFacebook.IsChecked == true);
            paragraphSocial.PermTwitter = (checkBoxPermTwitter.IsChecked == true);
            paragraphSocial.PermGooglePlus = (checkBoxPermGooglePlus.IsChecked == true);

            // Builds one letter per shown network, in the fixed order f, t, g. For example,
            // Facebook and Google+ shown with Twitter hidden gives "fg". Preview.UpdatePreview
            // only tests whether each letter is present, so the order does not matter there.
            StringBuilder previewBuilder = new StringBuilder();

            if (paragraphSocial.ShowFacebook)
            {
                previewBuilder.Append("f");
            }
            if (paragraphSocial.ShowTwitter)
            {
                previewBuilder.Append("t");
            }
            if (paragraphSocial.ShowGooglePlus)
            {
                previewBuilder.Append("g");
            }

            paragraphSocial.PreviewData = previewBuilder.ToString();

        }

        /// <summary>
        /// Loads the six flags, then derives the two summary boxes, which have no stored value of
        /// their own.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphSocial paragraphSocial = paragraph as NGPluginParagraphSocial;
            checkBoxShowFacebook.IsChecked = paragraphSocial.ShowFacebook ;
            checkBoxShowTwitter.IsChecked = paragraphSocial.ShowTwitter;
            checkBoxShowGooglePlus.IsChecked = paragraphSocial.ShowGooglePlus;

            checkBoxPermFacebook.IsChecked = paragraphSocial.PermFacebook;
            checkBoxPermTwitter.IsChecked = paragraphSocial.PermTwitter;
            checkBoxPermGooglePlus.IsChecked = paragraphSocial.PermGooglePlus;
           
            // UpdatePermAll runs first, so it counts perm boxes as enabled or disabled as they are
            // before UpdateShowAll adjusts them.
            UpdatePermAll();
            UpdateShowAll();

        }



        #endregion

        /// <summary>
        /// Opens the language resource editor on the same XML path that the factory's
        /// LanguageResourceDictionaryURL returns.
        /// </summary>
        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            WindowEditLanguageResourceDictionaries.Show(Session,
                "classes/plugins/ngpluginparagraph/ngpluginparagraphsocial/language/langsocial.xml",
                this);


        }

        /// <summary>
        /// Compares the number of checked perm boxes with the number of enabled ones. No checked
        /// boxes gives false, all enabled boxes checked gives true, and anything else gives null.
        /// For example, with Twitter hidden (its perm box disabled), Facebook perm checked and
        /// Google+ perm unchecked, the count is 1 of 2 and the summary becomes indeterminate.
        /// </summary>
        private void UpdatePermAll()
        {
            int trueCountIndex = 0;
            int countIndex      = 0;


            if (checkBoxPermFacebook.IsChecked == true)
            {
                trueCountIndex++;
            }
            
            if (checkBoxPermTwitter.IsChecked == true)
            {
                trueCountIndex++;
            }

            if (checkBoxPermGooglePlus.IsChecked == true)
            {
                trueCountIndex++;
            }


            if (checkBoxPermFacebook.IsEnabled )
            {
                countIndex++;
            }

            if (checkBoxPermTwitter.IsEnabled)
            {
                countIndex++;
            }

            if (checkBoxPermGooglePlus.IsEnabled)
            {
                countIndex++;
            }


            if (trueCountIndex == 0)
            {
                checkBoxPermAll.IsChecked = false;
            }
            else if (trueCountIndex == countIndex)
            {
                checkBoxPermAll.IsChecked = true;
            }
            else
            {
                checkBoxPermAll.IsChecked = null;
            }
        }


        /// <summary>
        /// Unlike UpdatePermAll, this compares against a fixed total of three. It also enables or
        /// disables each perm box depending on whether its network is shown.
        /// </summary>
        private void UpdateShowAll()
        {
            int trueCountIndex = 0;

            if (checkBoxShowFacebook.IsChecked == true)
            {
                trueCountIndex++;
            }

            if (checkBoxShowTwitter.IsChecked == true)
            {
                trueCountIndex++;
            }

            if (checkBoxShowGooglePlus.IsChecked == true)
            {
                trueCountIndex++;
            }


            switch (trueCountIndex)
            {
                case 0:
                    checkBoxShowAll.IsChecked = false;
                    break;
                case 3:
                    checkBoxShowAll.IsChecked = true;
                    break;
                default:
                    checkBoxShowAll.IsChecked = null;
                    break;
            }



            //Facebook 
            if (checkBoxShowFacebook.IsChecked == false)
            {
                // Unchecking as well as disabling means ReadFromControls saves the perm flag as
                // false for a hidden network.
                checkBoxPermFacebook.IsEnabled = false;
                checkBoxPermFacebook.IsChecked = false;

            }
            else 
            {
                // Re-enabling does not restore the box's earlier checked state; it stays cleared
                // until the user checks it again.
                checkBoxPermFacebook.IsEnabled = true;
            }
            
            //Twitter
            if (checkBoxShowTwitter.IsChecked == false)
            {
                checkBoxPermTwitter.IsEnabled = false;
                checkBoxPermTwitter.IsChecked = false;
           }
            else 
            {
                checkBoxPermTwitter.IsEnabled = true;
            }

            //GooglePlus
            if (checkBoxShowGooglePlus.IsChecked == false)
            {
                checkBoxPermGooglePlus.IsEnabled = false;
                checkBoxPermGooglePlus.IsChecked = false;

            }
            else
            {
                checkBoxPermGooglePlus.IsEnabled = true;
            }

        }

        /// <summary>
        /// By the time this runs, WPF has already cycled the tri-state box. Only true checks all
        /// three networks; false or null clears them all. UpdateShowAll must run before
        /// UpdatePermAll so the perm summary counts the new enabled states.
        /// </summary>
        private void checkBoxShowAll_Click(object sender, RoutedEventArgs e)
        {
            checkBoxShowFacebook.IsChecked = (checkBoxShowAll.IsChecked == true);
            checkBoxShowTwitter.IsChecked = (checkBoxShowAll.IsChecked == true);
            checkBoxShowGooglePlus.IsChecked = (checkBoxShowAll.IsChecked == true);
            UpdateShowAll();
            UpdatePermAll();
        }

        /// <summary>
        /// UpdateShowAll can disable and clear perm boxes, and UpdatePermAll must then count that
        /// result, so this order is required.
        /// </summary>
        private void checkBoxShow_Click(object sender, RoutedEventArgs e)
        {
            UpdateShowAll();
            UpdatePermAll();
        }

        /// <summary>
        /// Only enabled perm boxes change, so the perm flag of a hidden network stays false. The
        /// summary is not recomputed here; it keeps the state the click gave it.
        /// </summary>
        private void checkBoxPermAll_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxPermFacebook.IsEnabled )
            {
            checkBoxPermFacebook.IsChecked = checkBoxPermAll.IsChecked == true;
            }

            if (checkBoxPermTwitter.IsEnabled)
            {
                checkBoxPermTwitter.IsChecked = checkBoxPermAll.IsChecked == true;
            }

            if (checkBoxPermGooglePlus.IsEnabled)
            {
                checkBoxPermGooglePlus.IsChecked = checkBoxPermAll.IsChecked == true;
            }

            
        }

        /// <summary>
        /// Only the perm summary can change here, since perm boxes do not affect the show boxes.
        /// </summary>
        private void checkBoxPerm_Click(object sender, RoutedEventArgs e)
        {
            UpdatePermAll();
        }
    }
}
