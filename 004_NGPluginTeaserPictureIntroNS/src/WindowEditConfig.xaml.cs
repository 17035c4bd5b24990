/*
 * A modal dialog that edits a caller-supplied string dictionary of teaser settings. When the
 * window loads, its controls are filled from the dictionary, with a fallback value for each
 * missing key. OK validates, writes every setting back into the same dictionary and closes with a
 * true result, so the caller sees the changes in place. Defaults resets only the layout controls,
 * and the Help command opens the plugin's help file.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using NGPluginTeaserPictureIntroNS.Properties;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserPictureIntroNS
{
    public partial class WindowEditConfig
    {
        /// <summary>
        /// Registered as a dependency property so that XAML bindings against this window, which is
        /// its own DataContext, can reach the session.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        /// <summary>
        /// The caller's dictionary, held by reference and changed in place by ReadFromControls;
        /// nothing is copied, so Cancel leaves it exactly as passed in.
        /// </summary>
        private Dictionary<string, string> configuration;

        /// <summary>
        /// Dictionary keys; ReadFromControls writes and WriteToControls reads the same strings, so
        /// renaming one orphans values already stored under the old key.
        /// </summary>
        private const string IDColumns = "columns";
        private const string IDCrop = "crop";
        private const string IDShowCaptions = "showcaptions";
        private const string IDCaption = "caption";
        private const string IDSummary = "summary";
        private const string IDLink = "link";
        private const string IDLinkCaption = "linkcaption";
        private const string IDPictureMargin = "picturemargin";
        private const string IDRoundedCorners = "roundedcorners";
        private const string IDHover = "hover";
        private const string IDPosition = "position";
        private const string IDPanorama = "panorama";

        /// <summary>
        /// The controls are not filled here; WriteToControls runs from Window_Loaded, once the
        /// XAML-created controls exist.
        /// </summary>
        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            this.Session = session;
            this.DataContext = this;
            InitializeComponent();
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, and comparing it with true turns both false and
            // null into false.
            return window.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            // Finds the window that hosts the given control and centres the dialog on it through
            // the Window overload.
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// The dictionary is written only when Validate passes; on false nothing changes and the
        /// dialog stays open.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        #region Value read / write

        private void WriteToControls()
        {
            int columns = 4;
            if (configuration.ContainsKey(IDColumns))
            {
                // int.TryParse sets its output to 0 on failure, so a stored "abc" gives 0 columns
                // rather than the default 4; the same holds for margin and rounded corners below.
                int.TryParse(configuration[IDColumns], out columns);
            }
            comboboxColumnCount.SelectedValue = columns;

            int pictureMargin = 4;
            if (configuration.ContainsKey(IDPictureMargin))
            {
                int.TryParse(configuration[IDPictureMargin], out pictureMargin);
            }
            comboboxPictureMargin.SelectedValue = pictureMargin;

            int roundedCorner = 0;
            if (configuration.ContainsKey(IDRoundedCorners))
            {
                int.TryParse(configuration[IDRoundedCorners], out roundedCorner);
            }
            comboboxPictureRoundedCorners.SelectedValue = roundedCorner;

            if (configuration.ContainsKey(IDCrop))
            {
                // Ratio4by3 is passed as the second argument, and the same value is used below
                // when the key is absent.
                cropSelector.SelectedRatio = NG.StringToEnum<global::ZalvaRo.NGPicture.CropSetting.CropRatios>(configuration[IDCrop], global::ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3);
            }
            else
            {
                cropSelector.SelectedRatio = global::ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
            }

            if (configuration.ContainsKey(IDShowCaptions))
            {
                checkBoxShowCaptions.IsChecked = NG.StringToBool(configuration[IDShowCaptions]);
            }
            else
            {
                checkBoxShowCaptions.IsChecked = true;
            }

            if (configuration.ContainsKey(IDPanorama))
            {
                checkBoxPanorama.IsChecked = NG.StringToBool(configuration[IDPanorama]);
            }
            else
            {
                checkBoxPanorama.IsChecked = false;
            }

            if (configuration.ContainsKey(IDHover))
            {
                checkBoxShowHover.IsChecked = NG.StringToBool(configuration[IDHover]);
            }
            else
            {
                checkBoxShowHover.IsChecked = true;
            }

            if (configuration.ContainsKey(IDCaption))
            {
                textBoxIntroCaption.Text = configuration[IDCaption];
            }
            else
            {
                textBoxIntroCaption.Text = "";
            }

            if (configuration.ContainsKey(IDSummary))
            {
                htmlEditorIntroSummary.HTML = configuration[IDSummary];
            }
            else
            {
                htmlEditorIntroSummary.HTML = "";
            }

            if (configuration.ContainsKey(IDLink))
            {
                linkSelectorMore.SelectedLink = new NGLink(configuration[IDLink]);
            }
            else
            {
                linkSelectorMore.SelectedLink = new NGLink("");
            }

            if (configuration.ContainsKey(IDLinkCaption))
            {
                textBoxMore.Text = configuration[IDLinkCaption];
            }
            else
            {
                // A missing link caption falls back to the window's "more" resource string, while
                // an empty stored string stays empty.
                textBoxMore.Text = (string)Resources["more"];
            }

            if (configuration.ContainsKey(IDPosition))
            {
                // Only the exact string "left" selects the left button; any other stored value,
                // such as "Left" or "center", selects right.
                if (configuration[IDPosition] == "left")
                {
                    radioButtonLeft.IsChecked = true;
                }
                else
                {
                    radioButtonRight.IsChecked = true;
                }
            }
            else
            {
                radioButtonLeft.IsChecked = true;
            }
        }

        /// <summary>
        /// Restores the same fallbacks WriteToControls uses, but only for the layout options;
        /// caption, summary, link and link caption keep their current text.
        /// </summary>
        private void ResetToDefaults()
        {
            comboboxColumnCount.SelectedValue = 4;
            comboboxPictureMargin.SelectedValue = 4;
            cropSelector.SelectedRatio = global::ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
            checkBoxShowCaptions.IsChecked = true;
            checkBoxShowHover.IsChecked = true;
            checkBoxPanorama.IsChecked = false;
            comboboxPictureRoundedCorners.SelectedValue = 0;
            radioButtonLeft.IsChecked = true;
        }

        /// <summary>
        /// Writes all twelve keys every time, replacing whatever the dictionary held, including
        /// keys that were absent before.
        /// </summary>
        private void ReadFromControls()
        {
            configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);

            configuration[IDCrop] = NG.EnumToString(cropSelector.SelectedRatio);
            configuration[IDShowCaptions] = NG.BoolToString(checkBoxShowCaptions.IsChecked == true);
            configuration[IDPanorama] = NG.BoolToString(checkBoxPanorama.IsChecked == true);

            configuration[IDCaption] = textBoxIntroCaption.Text;
            configuration[IDSummary] = htmlEditorIntroSummary.HTML;
            configuration[IDLink] = linkSelectorMore.SelectedLink.ToString();
            configuration[IDLinkCaption] = textBoxMore.Text;

            configuration[IDPictureMargin] = NG.IntToString(comboboxPictureMargin.SelectedValue);
            configuration[IDRoundedCorners] = NG.IntToString(comboboxPictureRoundedCorners.SelectedValue);

            configuration[IDHover] = NG.BoolToString(checkBoxShowHover.IsChecked == true);

            // Stores "left" or "right", matching the exact string test in WriteToControls.
            configuration[IDPosition] = (radioButtonLeft.IsChecked == true) ? "left" : "right";
        }

        private bool Validate()
        {
            return true;
        }

        #endregion

        #region OK/Cancel

        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the dialog and makes ShowDialog return true; when
                // Accept fails, the window stays open.
                DialogResult = true;
            }
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the window has loaded, so every named control exists before its value is
            // set.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the .chm that sits beside the plugin assembly, with this window as the help
            // owner.
            NGUI.ShowHelpForWindow(NGPluginTeaserPictureIntro.HelpFileHelper, this);
        }
    }
}
