/*
 * Runs a modal dialog that edits one stage item's popup text, picture, sounds, link, popup look
 * and, for pins only, the pin style, visibility and color. On load, each Write method copies the
 * item's values into the tab controls. OK copies every tab back into that same item and then
 * validates its position. Apply instead copies only the visible tab's values to every selected
 * item on the parent stage. The pin tab is collapsed when the edited item is not a StageItemPin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
    /// <summary>
    /// Interaction logic for WindowEditStageItem.xaml
    /// </summary>
    public partial class WindowEditStageItem : Window
    {
        /// <summary>
        /// The NGSession Session property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditStageItem),
            new UIPropertyMetadata(null));

        /// <summary>
        /// The item under edit. In the code shown, the Read methods write into this live object
        /// only from OK and Apply.
        /// </summary>
        private StageItem StageItem;

        /// <summary>
        /// Constructor builds an Plugin Window.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="stageItem">the item to edit</param>
        public WindowEditStageItem(NGSession session, StageItem stageItem)
        {
            // Session is assigned before InitializeComponent, and DataContext is the window
            // itself, so XAML bindings can reach Session and the window's members.
            this.Session = session;
            this.StageItem = stageItem;
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Null when the edited item is not a pin. The pin read and write methods and the pin tab's
        /// visibility all depend on that null.
        /// </summary>
        private StageItemPin StageItemPin
        {
            get
            {
                return StageItem as StageItemPin;
            }
        }

        /// <summary>
        /// The NGSession Session property.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Shows a Window for editing an item.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="stageItem">the item to edit</param>
        /// <returns>true if the dialog was confirmed</returns>
        public static bool Show(NGSession session, StageItem stageItem)
        {
            // Returns true only when DialogResult was set to true. A closed or cancelled dialog
            // yields false or null, and both map to false.
            WindowEditStageItem dlg = new WindowEditStageItem(session, stageItem);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? result = dlg.ShowDialog();
            return (result == true);
        }

        /// <summary>
        /// Shows a Window for editing an item.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="stageItem">the item to edit</param>
        /// <param name="owner">Parent window for the dialog</param>
        /// <returns>true if the dialog was confirmed</returns>
        public static bool Show(NGSession session, StageItem stageItem, Window owner)
        {
            WindowEditStageItem dlg = new WindowEditStageItem(session, stageItem);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = dlg.ShowDialog();
            return (result == true);
        }

        /// <summary>
        /// Shows a Window for editing an item.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="stageItem">the item to edit</param>
        /// <param name="owner">Control whose parent window owns the dialog</param>
        /// <returns>true if the dialog was confirmed</returns>
        public static bool Show(NGSession session, StageItem stageItem, System.Windows.Controls.Control owner)
        {
            // Resolves the control's parent window and delegates to the overload that takes a
            // Window owner.
            return Show(session, stageItem, ZalvaRo.UI.NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Fills every tab from the item. Called once from Window_Loaded, so the controls exist by
        /// then.
        /// </summary>
        private void WriteToControls()
        {
            WriteTextToControls(StageItem);
            WritePictureToControls(StageItem);
            WriteSoundsToControls(StageItem);
            WriteLinkToControls(StageItem);
            WritePopupToControls(StageItem);
            WritePinToControls(StageItemPin);
        }

        private void WriteLinkToControls(StageItem stageItem)
        {
            // Rebuilds a link object from the stored UID and copies the stored title into it, so
            // the selector shows both.
            NGLink link = new NGLink(stageItem.LinkUID);
            link.Properties.Title = stageItem.LinkTitle;
            linkSelector.SelectedLink =link;
        }

        private void WritePopupToControls(StageItem stageItem)
        {
            colorSelectorBackground.SelectedColor = stageItem.PopupColor;
            colorSelectorText.SelectedColor = stageItem.TextColor;
            colorSelectorBorder.SelectedColor = stageItem.BorderColor;
            textBoxBorderRadius.Value = stageItem.PopupBorderRadius;
            // PopupWidth codes 0 to 3 select Small through ExtraLarge. Any other value checks no
            // button, and ReadPopupFromControls then keeps the item's old width.
            switch (stageItem.PopupWidth)
            {
                case 0:
                    radioButtonWidthSmall.IsChecked = true;
                    break;

                case 1:
                    radioButtonWidthMedium.IsChecked = true;
                    break;

                case 2:
                    radioButtonWidthLarge.IsChecked = true;
                    break;

                case 3:
                    radioButtonWidthExtraLarge.IsChecked = true;
                    break;
            }

            switch (stageItem.PopupPosition)
            {
                case StageItem.PopupPositions.Top:
                    radioButtonPositionTop.IsChecked = true;
                    break;

                case StageItem.PopupPositions.Right:
                    radioButtonPositionRight.IsChecked = true;
                    break;

                case StageItem.PopupPositions.Bottom:
                    radioButtonPositionBottom.IsChecked = true;
                    break;

                case StageItem.PopupPositions.Left:
                    radioButtonPositionLeft.IsChecked = true;
                    break;
            }

            // The list order must match ReadPopupFromControls: index 0 is MouseOver, 1 is Click
            // and 2 is None. Unknown modes show as MouseOver.
            switch (stageItem.PopupMode)
            {
                case StageItem.PopupModes.MouseOver:
                default:
                    listBoxPopupMode.SelectedIndex = 0;
                    break;

                case StageItem.PopupModes.Click:
                    listBoxPopupMode.SelectedIndex = 1;
                    break;

                case StageItem.PopupModes.None:
                    listBoxPopupMode.SelectedIndex = 2;
                    break;
            }

            checkBoxArrow.IsChecked = stageItem.PopupArrow;
            checkBoxAnimate.IsChecked = stageItem.PopupAnimate;
        }

        private void WriteSoundsToControls(StageItem stageItem)
        {
            downloadSelectorMP3.ObjectUID = stageItem.SoundUIDMP3;
            downloadSelectorOgg.ObjectUID = stageItem.SoundUIDOGG;
        }

        private void WritePictureToControls(StageItem stageItem)
        {
            pictureSelector.PictureUID = stageItem.PictureUID;
        }

        private void WritePinToControls(StageItemPin stageItemPin)
        {
            if (StageItemPin != null)
            {
                listBoxPinStyle.SelectedFilename = stageItemPin.Filename;
                checkBoxHidePin.IsChecked = stageItemPin.HidePin;
                colorSelectorPin.SelectedColor = stageItemPin.Color;
                tabItemPin.Visibility = Visibility.Visible;
            }
            else
            {
                // A non-pin item has no pin settings, so the tab is hidden instead of showing
                // empty controls.
                tabItemPin.Visibility = Visibility.Collapsed;
            }
        }
        
        private void WriteTextToControls(StageItem stageItem)
        {
            popupText.HTML = stageItem.PopupText;
        }

        private void ReadFromControls()
        {
            ReadTextFromControls(StageItem);
            ReadPictureFromControls(StageItem);
            ReadSoundsFromControls(StageItem);
            ReadLinkFromControls(StageItem);
            ReadPopupFromControls(StageItem);
            ReadPinFromControls(StageItemPin);
            // Runs last because a new pin style can change width, height and tip offsets. The item
            // is clamped back inside the stage only after all of these are set.
            StageItem.ValidatePosition();
        }

        private void ReadLinkFromControls(StageItem stageItem)
        {
            // The link is stored as its string form and its title separately, mirroring
            // WriteLinkToControls.
            stageItem.LinkUID = linkSelector.SelectedLink.ToString();
            stageItem.LinkTitle = linkSelector.SelectedLink.Properties.Title;
        }

        private void ReadPopupFromControls(StageItem stageItem)
        {
            stageItem.PopupColor = colorSelectorBackground.SelectedColor;
            stageItem.TextColor = colorSelectorText.SelectedColor;
            stageItem.BorderColor = colorSelectorBorder.SelectedColor;
            // An empty radius box yields null, which is stored as 0.
            stageItem.PopupBorderRadius = textBoxBorderRadius.Value ?? 0;
            // The checks run independently in order. If no button is checked, the previous width
            // stays; if several were checked, the last one wins. The position block below follows
            // the same rule.
            if (radioButtonWidthSmall.IsChecked == true)
            {
                stageItem.PopupWidth = 0;
            }
            if (radioButtonWidthMedium.IsChecked == true)
            {
                stageItem.PopupWidth = 1;
            }
            if (radioButtonWidthLarge.IsChecked == true)
            {
                stageItem.PopupWidth = 2;
            }
            if (radioButtonWidthExtraLarge.IsChecked == true)
            {
                stageItem.PopupWidth = 3;
            }

            if (radioButtonPositionTop.IsChecked == true)
            {
                stageItem.PopupPosition = StageItem.PopupPositions.Top;
            }
            if (radioButtonPositionRight.IsChecked == true)
            {
                stageItem.PopupPosition = StageItem.PopupPositions.Right;
            }
            if (radioButtonPositionBottom.IsChecked == true)
            {
                stageItem.PopupPosition = StageItem.PopupPositions.Bottom;
            }
            if (radioButtonPositionLeft.IsChecked == true)
            {
                stageItem.PopupPosition = StageItem.PopupPositions.Left;
            }

            // SelectedIndex is -1 when nothing is selected, which falls to default and stores
            // MouseOver.
            switch (listBoxPopupMode.SelectedIndex)
            {
                case 0:
                default:
                    stageItem.PopupMode = StageItem.PopupModes.MouseOver;
                    break;

                case 1:
                    stageItem.PopupMode = StageItem.PopupModes.Click;
                    break;

                case 2:
                    stageItem.PopupMode = StageItem.PopupModes.None;
                    break;
            }
            stageItem.PopupArrow = checkBoxArrow.IsChecked == true;
            stageItem.PopupAnimate = checkBoxAnimate.IsChecked == true;
        }

        private void ReadSoundsFromControls(StageItem stageItem)
        {
            stageItem.SoundUIDMP3 = downloadSelectorMP3.ObjectUID;
            stageItem.SoundUIDOGG = downloadSelectorOgg.ObjectUID;
        }

        private void ReadPictureFromControls(StageItem stageItem)
        {
            stageItem.PictureUID = pictureSelector.PictureUID;
        }

        private void ReadPinFromControls(StageItemPin stageItemPin)
        {
            if (stageItemPin != null)
            {
                PinStyle pinStyle = listBoxPinStyle.SelectedItem as PinStyle;
                // The style's size and hot spot are copied only when a different style is chosen.
                // Reselecting the current style therefore leaves the pin's geometry alone.
                if ((pinStyle != null) && (pinStyle.Filename != stageItemPin.Filename))
                {
                    stageItemPin.Filename = pinStyle.Filename;
                    stageItemPin.Width = pinStyle.Width;
                    stageItemPin.Height = pinStyle.Height;
                    stageItemPin.TipOffsetX = pinStyle.HotX;
                    stageItemPin.TipOffsetY = pinStyle.HotY;
                    // Called explicitly because the TipOffset setters skip InvalidateSize when the
                    // offset is unchanged. For example, switching between two styles that both
                    // have HotX 10 but different sizes still needs a refresh.
                    stageItemPin.InvalidateSize();
                }

                // Hide and color are applied on every call, whether or not the style changed.
                stageItemPin.HidePin = checkBoxHidePin.IsChecked == true;
                stageItemPin.Color = colorSelectorPin.SelectedColor;
            }
        }

        private void ReadTextFromControls(StageItem stageItem)
        {
            stageItem.PopupText = popupText.HTML;
        }

        private void Apply()
        {
            // Only the visible tab's values are spread to the selection. On the pin tab, each
            // selected pin gets the pin settings and is clamped, since its size may have changed.
            if (tabControlMain.SelectedItem == tabItemPin)
            {
                foreach (StageItem stageItem in StageItem.ParentStage.GetSelectedItems<StageItemPin>())
                {
                    StageItemPin stageItemPin = stageItem as StageItemPin;
                    if (stageItemPin != null)
                    {
                        ReadPinFromControls(stageItemPin);
                        stageItem.ValidatePosition();
                    }
                }
            }

            // At most one branch below matches per item, because only one tab is selected at a
            // time.
            foreach (StageItem stageItem in StageItem.ParentStage.SelectedItems)
            {
                if (tabControlMain.SelectedItem == tabItemText)
                {
                    ReadTextFromControls(stageItem);
                }

                if (tabControlMain.SelectedItem == tabItemPicture)
                {
                    ReadPictureFromControls(stageItem);
                }

                if (tabControlMain.SelectedItem == tabItemSounds)
                {
                    ReadSoundsFromControls(stageItem);
                }

                if (tabControlMain.SelectedItem == tabItemLink)
                {
                    ReadLinkFromControls(stageItem);
                }

                if (tabControlMain.SelectedItem == tabItemPopup)
                {
                    ReadPopupFromControls(stageItem);
                }
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // OK writes every tab, but only into the edited item, not into the rest of the
            // selection.
            ReadFromControls();
            this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
            // Focus is deferred to ContextIdle so it runs after loading and layout have finished
            // and the HTML editor can take keyboard focus.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                delegate()
                {
                    popupText.richTextBoxHTML.Focus();
                }));
        }

        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation text comes from the window's "apply" resource. Choosing Cancel
            // leaves the dialog open with nothing applied.
            if (MessageBox.Show((string)this.Resources["apply"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                Apply();
                this.DialogResult = true;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryImageMap.HelpFileHelper, this);
        }

        private void hyperLinkShowPopup_click(object sender, RoutedEventArgs e)
        {
            // Jumps straight to the popup settings tab.
            tabControlMain.SelectedItem = tabItemPopup;
        }
    }
}
