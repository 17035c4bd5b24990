/*
 * A modal WPF dialog for editing a shop's mail settings and mail templates, with a live preview of
 * the mail layout. When the window loads, it asks the session's two controllers for the mail
 * settings and then the template settings, and pushes both into the controls and the property
 * grid. Each property grid change rebuilds the preview from every property item's current value.
 * On OK, the input is validated and copied into fresh clones of the loaded objects. Only the parts
 * that differ from the loaded objects are saved, mail settings first and templates second, and the
 * dialog closes with true once both steps finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public partial class WindowEditShopMail: Window
    {
        // SESSION
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditShopMail), new UIPropertyMetadata(null));
        /// <summary>
        /// Backed by a dependency property so that it can be set from code or XAML like any other
        /// property. The constructor assigns it before InitializeComponent, and every load and save
        /// in this window goes through its controllers.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        // LOAD STATE
        NGObject.LoadStates loadState;
        /// <summary>
        /// Write-only wrapper around loadState. Each assignment updates the overlay, the OK and
        /// Cancel buttons and the cursor in one place, while Window_Closing reads the raw field.
        /// Saving and Loading both produce the same locked UI and differ only in what the overlay
        /// shows.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            // Only Saving and Loading lock the window. Every other state, including Error,
            // shows the normal window with the buttons enabled.
            set
            {
                loadState = value;

                if (loadState == NGObject.LoadStates.Saving)
                {
                    loadStateChrome.LoadState = NGObject.LoadStates.Saving;
                    loadStateChrome.Visibility = Visibility.Visible;
                    buttonOK.IsEnabled = false;
                    buttonCancel.IsEnabled = false;
                    Cursor = Cursors.Wait;
                }
                else if (loadState == NGObject.LoadStates.Loading)
                {
                    loadStateChrome.LoadState = NGObject.LoadStates.Loading;
                    loadStateChrome.Visibility = Visibility.Visible;
                    buttonOK.IsEnabled = false;
                    buttonCancel.IsEnabled = false;
                    Cursor = Cursors.Wait;
                }
                else
                {
                    loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                    loadStateChrome.Visibility = Visibility.Collapsed;
                    buttonOK.IsEnabled = true;
                    buttonCancel.IsEnabled = true;
                    Cursor = null;
                }
            }
        }

        // ORIGINAL SETTINGS
        NGSettingsShopMail originalSettings;
        /// <summary>
        /// The original objects are the ones the controllers returned on load. The edited ones are
        /// clones rebuilt from the controls by ReadFromControls on each OK, and the IsDirty checks
        /// compare the two.
        /// </summary>
        NGSettingsShopMail editedSettings;
        NGSettingsShopMailTemplates originalMailTemplatesSettings;
        NGSettingsShopMailTemplates editedMailTemplatesSettings;

        // PROPERTY ITEMS
        PropertyItemColor propertyItemBackground;
        /// <summary>
        /// Each property item pairs a settings value with a row in propertyGrid. They are created
        /// once in the constructor, with their defaults and with OnValueChanged as the change
        /// callback, and are refilled from the loaded settings in WriteToControls.
        /// </summary>
        PropertyItemFontNoWebfonts propertyItemContentFont;
        PropertyItemFontStyle propertyItemContentLink;
        PropertyItemBoolean propertyItemContentLinkUnderline;
        PropertyItemFontStyle propertyItemContentHover;
        PropertyItemBoolean propertyItemContentHoverUnderline;
        PropertyItemLine propertyItemBorder;
        PropertyItemInt propertyItemWidth;
        PropertyItemInt propertyItemPadding;
        PropertyItemPicture propertyItemLogo;
        PropertyItemInt propertyItemLogoHeight;
        PropertyItemColor propertyItemLogoBackground;
        PropertyItemSelection propertyItemLogoAlignment;
        PropertyItemPicture propertyItemEyecatcher;
        PropertyItemColor propertyItemContentBackground;
        PropertyItemColor propertyItemFooterBackground;
        PropertyItemFontNoWebfonts propertyItemFooterFont;

        /// <summary>
        /// Every TextBlock and Run in the preview grid, collected once so that OnValueChanged can
        /// restyle them and toggle upper case without walking the tree on every change.
        /// </summary>
        List<TextBlock> allTextblocks;
        List<Run> allRuns;

        /// <summary>
        /// Builds the editor items and snapshots the preview texts. No settings are loaded here;
        /// that starts in Window_Loaded.
        /// </summary>
        public WindowEditShopMail(NGSession session)
        {
            Session = session;

            // Must run before anything below, because gridPreview and the resources used for
            // labels are only available once the XAML has been loaded.
            InitializeComponent();

            // Arguments are key, label, group and default value, then the change callback. The
            // groups (common, logo, content, footer) come from resources and decide which section
            // of the grid each item appears in.
            propertyItemBackground = new PropertyItemColor("background", (string)Resources["background"], (string)Resources["common"], Color.FromRgb(250, 248, 246), OnValueChanged, this);
            propertyItemBorder = new PropertyItemLine("border", (string)Resources["border"], (string)Resources["common"], new NGLine(1, Color.FromRgb(235, 235, 235)), OnValueChanged, this);
            // Width is limited to 400–1000 pixels and padding to 4–20, so the preview margins that
            // OnValueChanged derives from padding stay within 12–60 pixels.
            propertyItemWidth = new PropertyItemInt("width", (string)Resources["width"], (string)Resources["common"], 800, OnValueChanged) { MinValue = 400, MaxValue = 1000, Unit = (string)Resources["pixel"] };
            propertyItemPadding = new PropertyItemInt("padding", (string)Resources["padding"], (string)Resources["common"], 8, OnValueChanged) { MinValue = 4, MaxValue = 20, Unit = (string)Resources["pixel"] };
            propertyItemLogo = new PropertyItemPicture("logo", (string)Resources["logo"], (string)Resources["logo"], "", OnValueChanged, this);
            propertyItemLogoHeight = new PropertyItemInt("logoheight", (string)Resources["height"], (string)Resources["logo"], 60, OnValueChanged) { MinValue = 30, MaxValue = 200, Unit = (string)Resources["pixel"] };
            propertyItemLogoBackground = new PropertyItemColor("logobackground", (string)Resources["background"], (string)Resources["logo"], Color.FromRgb(255, 255, 255), OnValueChanged, this);
            propertyItemLogoAlignment = new PropertyItemSelection("logoalignment", (string)Resources["alignment"], (string)Resources["logo"], "left", new Dictionary<string, string>() { { "left", (string)Resources["left"] }, { "center", (string)Resources["center"] }, { "right", (string)Resources["right"] } }, OnValueChanged);
            propertyItemEyecatcher = new PropertyItemPicture("eyecatcher", (string)Resources["eyecatcher"], (string)Resources["eyecatcher"], "", OnValueChanged, this);
            propertyItemContentBackground = new PropertyItemColor("contentbackground", (string)Resources["background"], (string)Resources["content"], Color.FromRgb(255, 255, 255), OnValueChanged, this);
            propertyItemContentFont = new PropertyItemFontNoWebfonts("font", (string)Resources["font"], (string)Resources["content"], new NGFont("Verdana", 15, false, false, false, Color.FromRgb(70, 70, 70), 0), OnValueChanged, this);
            propertyItemContentLink = new PropertyItemFontStyle("link", (string)Resources["link"], (string)Resources["content"], new NGFontStyle(false, false, false, Color.FromRgb(79, 129, 189)), OnValueChanged, this);
            propertyItemContentLinkUnderline = new PropertyItemBoolean("linkunderline", (string)Resources["underline"], (string)Resources["content"], false, OnValueChanged);
            propertyItemContentHover = new PropertyItemFontStyle("hover", (string)Resources["hover"], (string)Resources["content"], new NGFontStyle(false, false, false, Color.FromRgb(79, 129, 189)), OnValueChanged, this);
            propertyItemContentHoverUnderline = new PropertyItemBoolean("hoverunderline", (string)Resources["underline"], (string)Resources["content"], true, OnValueChanged);
            propertyItemFooterBackground = new PropertyItemColor("footerbackground", (string)Resources["background"], (string)Resources["footer"], Color.FromRgb(110, 110, 110), OnValueChanged, this);
            propertyItemFooterFont = new PropertyItemFontNoWebfonts("footerfont", (string)Resources["font"], (string)Resources["footer"], new NGFont("Verdana", 13, false, false, false, Color.FromRgb(255, 255, 255), 0), OnValueChanged, this);

            // Both lists are taken once, so preview elements added to gridPreview later would not
            // be restyled.
            allTextblocks = NGUI.GetLogicalChildren<TextBlock>(gridPreview);
            allRuns = NGUI.GetLogicalChildren<Run>(gridPreview);

            foreach (TextBlock t in allTextblocks)
            {
                // Tag keeps the text exactly as written in XAML. OnValueChanged always rebuilds
                // the display text from this copy, so switching upper case off restores the
                // original casing instead of leaving the text in upper case.
                t.Tag = t.Text;
            }

            foreach (Run r in allRuns)
            {
                r.Tag = r.Text;
            }
        }

        /// <summary>
        /// ShowDialog returns a nullable bool. Only an explicit true, which OnSaveSuccess sets,
        /// yields true; closing the window any other way yields false.
        /// </summary>
        public static bool Show(NGSession session)
        {
            WindowEditShopMail w = new WindowEditShopMail(session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Same as the overload above, but centred on and owned by the given window.
        /// </summary>
        public static bool Show(NGSession session, Window owner)
        {
            WindowEditShopMail w = new WindowEditShopMail(session);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the window that hosts the given control and uses it as the owner.
        /// </summary>
        public static bool Show(NGSession session, Control owner)
        {
            return Show(session, NGUI.GetParentWindow(owner));
        }

        #region EVENT HANDLING
        /// <summary>
        /// Used as the error callback of both loads in Window_Loaded, so a failure in either
        /// request ends the dialog.
        /// </summary>
        private void HandleLoadError(Exception loadExpetion)
        {
            // Loading failed, so the dialog closes with false. Error is neither Saving nor
            // Loading, so Window_Closing does not block the close.
            LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(loadExpetion);
            DialogResult = false;
        }

        /// <summary>
        /// Runs the chain Validate → ReadFromControls → save mail settings → save templates →
        /// close. Saving the mail settings is skipped when nothing in them changed;
        /// OnSaveMailSuccess is then called directly with null, so the template step still runs.
        /// </summary>
        private void Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                if (IsDirtyMail())
                {
                    // The edited values are copied into the object the load returned before
                    // QueueSave is called, because QueueSave receives only callbacks and no
                    // settings argument.
                    editedSettings.CloneTo(originalSettings);
                    LoadState = NGObject.LoadStates.Saving;
                    Session.SettingsShopMailController.QueueSave(OnSaveMailSuccess, OnSaveError);
                }
                else
                {
                    OnSaveMailSuccess(null);
                }
            }
        }
        /// <summary>
        /// ComparePropertiesTo returns true when the objects are equal, so the result is negated to
        /// mean "changed".
        /// </summary>
        private bool IsDirtyMail()
        {
            return !originalSettings.ComparePropertiesTo(editedSettings);
        }

        private bool IsDirtyMailTemplates()
        {
            return !originalMailTemplatesSettings.ComparePropertiesTo(editedMailTemplatesSettings);
        }
        /// <summary>
        /// Error callback shared by both save steps. If the mail settings were saved and only the
        /// template save fails, a retry finds the mail settings no longer dirty and goes straight
        /// to the template step.
        /// </summary>
        private void OnSaveError(Exception ex)
        {
            // Error falls into the setter's else branch, so the buttons are enabled again and the
            // window stays open for a retry.
            LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
        }

        /// <summary>
        /// Second stage of the save chain, reached after the mail save succeeds or when it was
        /// skipped. Templates that have not changed are not sent.
        /// </summary>
        private void OnSaveMailSuccess(NGObjectChange s)
        {
            if (IsDirtyMailTemplates())
            {
                editedMailTemplatesSettings.CloneTo(originalMailTemplatesSettings);
                LoadState = NGObject.LoadStates.Saving;
                Session.SettingsShopMailTemplatesController.QueueSave(OnSaveSuccess, OnSaveError);
            }
            else
            {
                OnSaveSuccess(null);
            }
        }

        /// <summary>
        /// LoadState is set to Normal before DialogResult, because setting DialogResult closes the
        /// window, and Window_Closing would cancel that close while the state is still Saving.
        /// </summary>
        private void OnSaveSuccess(NGObjectChange s)
        {
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        /// <summary>
        /// Fills every control from the loaded objects and rebuilds the property grid. It is called
        /// only from the template load callback in Window_Loaded, after both originalSettings and
        /// originalMailTemplatesSettings are set.
        /// </summary>
        private void WriteToControls()
        {
            textBoxOrderSenderMail.Text = originalSettings.OrderSenderMail;
            textBoxOrderSenderName.Text = originalSettings.OrderSenderName;
            textBoxOrderCopy.Text = originalSettings.OrderCopy;
            textBoxOrderSubject.Text = originalSettings.OrderSubject;
            htmlEditorFooter.HTML = originalSettings.OrderFooter;
            listBoxAttachments.Items.Clear();
            foreach (NGAttachment a in originalSettings.OrderAttachments)
            {
                listBoxAttachments.Items.Add(a);
            }
            htmlEditorForgotPasswordStart.HTML = originalSettings.ForgotPasswordStart;
            htmlEditorForgotPasswordEnd.HTML = originalSettings.ForgotPasswordEnd;
            textBoxForgotPasswordSenderMail.Text = originalSettings.ForgotPasswordMail;
            textBoxForgotPasswordSenderName.Text = originalSettings.ForgotPasswordName;
            textBoxForgotPasswordSubject.Text = originalSettings.ForgotPasswordSubject;
            htmlEditorSignupStart.HTML = originalSettings.SignupStart;
            htmlEditorSignupEnd.HTML = originalSettings.SignupEnd;
            textBoxSignupSenderMail.Text = originalSettings.SignupMail;
            textBoxSignupSenderName.Text = originalSettings.SignupName;
            textBoxSignupSubject.Text = originalSettings.SignupSubject;
            checkBoxSignup.IsChecked = originalSettings.SignupConfirm;
            textBoxSignupNotificationSenderMail.Text = originalSettings.SignupNotificationMail;
            textBoxSignupNotificationSenderName.Text = originalSettings.SignupNotificationName;
            textBoxSignupNotificationSubject.Text = originalSettings.SignupNotificationSubject;
            checkBoxNotification.IsChecked = originalSettings.SignupNotification;
            textBoxCompleteSenderMail.Text = originalSettings.CompleteOrderMail;
            textBoxCompleteSenderName.Text = originalSettings.CompleteOrderName;
            textBoxCompleteSubject.Text = originalSettings.CompleteOrderSubject;
            textBoxCompleteCopy.Text = originalSettings.CompleteOrderCopy;
            htmlEditorCompleteStart.HTML = originalSettings.CompleteOrderStart;
            htmlEditorCompleteEnd.HTML = originalSettings.CompleteOrderEnd;
            checkBoxShowProductPictures.IsChecked = originalSettings.ShowProductPictures;
            // Colours are stored as web colour strings. The second argument is used when the
            // stored string cannot be converted, and it matches the constructor default of each
            // item.
            propertyItemBackground.Value = NGColor.ConvertWebColorToRGB(originalSettings.Background, Color.FromRgb(250, 248, 246));
            // Border and fonts are stored as strings and parsed through these constructors.
            // ReadFromControls turns them back into strings with ToString.
            propertyItemBorder.Value = new NGLine(originalSettings.Border);
            propertyItemWidth.Value = originalSettings.Width;
            propertyItemPadding.Value = originalSettings.Padding;
            propertyItemLogo.Value = originalSettings.Logo;
            propertyItemLogoHeight.Value = originalSettings.LogoHeight;
            propertyItemLogoAlignment.Value = originalSettings.LogoAlignment;
            propertyItemLogoBackground.Value = NGColor.ConvertWebColorToRGB(originalSettings.LogoBackground, Color.FromRgb(255, 255, 255));
            propertyItemEyecatcher.Value = originalSettings.Eyecatcher;
            propertyItemContentFont.Value = new NGFont(originalSettings.ContentFont);
            propertyItemContentLink.Value = new NGFontStyle(originalSettings.ContentLink);
            propertyItemContentLinkUnderline.Value = originalSettings.ContentLinkUnderline;
            propertyItemContentHover.Value = new NGFontStyle(originalSettings.ContentHover);
            propertyItemContentHoverUnderline.Value = originalSettings.ContentHoverUnderline;
            propertyItemContentBackground.Value = NGColor.ConvertWebColorToRGB(originalSettings.ContentBackground, Color.FromRgb(255, 255, 255));
            propertyItemFooterBackground.Value = NGColor.ConvertWebColorToRGB(originalSettings.FooterBackground, Color.FromRgb(110, 110, 110));
            propertyItemFooterFont.Value = new NGFont(originalSettings.FooterFont);

            // The grid is cleared and refilled in this order on each call, so the order of the
            // AddPropertyItem calls is the order in which rows appear within their groups.
            propertyGrid.Clear();
            propertyGrid.AddPropertyItem(propertyItemBackground);
            propertyGrid.AddPropertyItem(propertyItemBorder);
            propertyGrid.AddPropertyItem(propertyItemWidth);
            propertyGrid.AddPropertyItem(propertyItemPadding);
            propertyGrid.AddPropertyItem(propertyItemLogo);
            propertyGrid.AddPropertyItem(propertyItemLogoHeight);
            propertyGrid.AddPropertyItem(propertyItemLogoBackground);
            propertyGrid.AddPropertyItem(propertyItemLogoAlignment);
            propertyGrid.AddPropertyItem(propertyItemEyecatcher);
            propertyGrid.AddPropertyItem(propertyItemContentBackground);
            propertyGrid.AddPropertyItem(propertyItemContentFont);
            propertyGrid.AddPropertyItem(propertyItemContentLink);
            propertyGrid.AddPropertyItem(propertyItemContentLinkUnderline);
            propertyGrid.AddPropertyItem(propertyItemContentHover);
            propertyGrid.AddPropertyItem(propertyItemContentHoverUnderline);
            propertyGrid.AddPropertyItem(propertyItemFooterBackground);
            propertyGrid.AddPropertyItem(propertyItemFooterFont);

            htmlEditorCommonFooter.HTML = originalSettings.Footer;

            listBoxMailTemplates.Items.Clear();
            foreach (NGShopMailTemplate a in originalMailTemplatesSettings.MailTemplates)
            {
                // Clones go into the list box so that edits made there do not change
                // originalMailTemplatesSettings. Otherwise IsDirtyMailTemplates would compare an
                // object against its own changes and report no change.
                listBoxMailTemplates.Items.Add(a.Clone());
            }

            // The upload-copy option appears only when the session grants the productconfigurator
            // permission a value above 0. When it is hidden it is unchecked, so ReadFromControls
            // then writes false to OrderCopyUploads.
            if (Session.GetAppPermission("productconfigurator") > 0)
            {
                checkBoxOrderCopyUploads.Visibility = Visibility.Visible;
                checkBoxOrderCopyUploads.IsChecked = originalSettings.OrderCopyUploads;
            }
            else
            {
                checkBoxOrderCopyUploads.Visibility = Visibility.Collapsed;
                checkBoxOrderCopyUploads.IsChecked = false;
            }
        }

        /// <summary>
        /// Ignores which item changed and reapplies all preview styling from the current values, so
        /// the result is the same whatever the order of edits.
        /// </summary>
        private void OnValueChanged(PropertyItem changedItem)
        {
            borderMailPreview.Background = new SolidColorBrush(propertyItemBackground.Value);
            borderOuter.Width = propertyItemWidth.Value;
            borderOuter.BorderThickness = new Thickness(propertyItemBorder.Value.Width);
            borderOuter.BorderBrush = new SolidColorBrush(propertyItemBorder.Value.Color);
            borderOuter.Background = new SolidColorBrush(propertyItemContentBackground.Value);

            pictureLogo.PictureUID = propertyItemLogo.Value;
            pictureLogo.Height = propertyItemLogoHeight.Value;
            // An empty picture UID hides the logo band and, below, the eyecatcher, instead of
            // showing an empty frame.
            borderLogo.Visibility = (propertyItemLogo.Value == "") ? Visibility.Collapsed : Visibility.Visible;
            // Only the three keys offered by the alignment item are handled. Any other value
            // leaves the previous alignment in place.
            if (propertyItemLogoAlignment.Value == "left") pictureLogo.HorizontalAlignment = HorizontalAlignment.Left;
            if (propertyItemLogoAlignment.Value == "right") pictureLogo.HorizontalAlignment = HorizontalAlignment.Right;
            if (propertyItemLogoAlignment.Value == "center") pictureLogo.HorizontalAlignment = HorizontalAlignment.Center;
            borderLogo.Background = new SolidColorBrush(propertyItemLogoBackground.Value);
            pictureEyecatcher.PictureUID = propertyItemEyecatcher.Value;
            pictureEyecatcher.Visibility = (propertyItemEyecatcher.Value == "") ? Visibility.Collapsed : Visibility.Visible;

            // These are attached TextBlock properties set on the grid, so they are inherited by
            // every text element inside it unless an element sets its own value.
            gridPreview.SetValue(TextBlock.FontFamilyProperty, new FontFamily(propertyItemContentFont.Value.FontFamily));
            // The line height is 1.4 times the font size; with the default size of 15 that gives
            // 21.
            gridPreview.SetValue(TextBlock.LineHeightProperty, propertyItemContentFont.Value.FontSize * 1.4);
            gridPreview.SetValue(TextBlock.FontSizeProperty, (double)propertyItemContentFont.Value.FontSize);
            gridPreview.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(propertyItemContentFont.Value.Color));
            gridPreview.SetValue(TextBlock.FontWeightProperty, (propertyItemContentFont.Value.Bold) ? FontWeights.Bold : FontWeights.Normal);
            gridPreview.SetValue(TextBlock.FontStyleProperty, (propertyItemContentFont.Value.Italic) ? FontStyles.Italic : FontStyles.Normal);

            borderFooter.Background = new SolidColorBrush(propertyItemFooterBackground.Value);

            textBlockFooter.FontFamily = new FontFamily(propertyItemFooterFont.Value.FontFamily);
            textBlockFooter.FontSize = propertyItemFooterFont.Value.FontSize;
            textBlockFooter.Foreground = new SolidColorBrush(propertyItemFooterFont.Value.Color);
            textBlockFooter.FontWeight = (propertyItemFooterFont.Value.Bold) ? FontWeights.Bold : FontWeights.Normal;
            textBlockFooter.FontStyle = (propertyItemFooterFont.Value.Italic) ? FontStyles.Italic : FontStyles.Normal;
            // The footer text always comes fresh from resources, so switching upper case off
            // brings back the normal casing.
            textBlockFooter.Text = (propertyItemFooterFont.Value.UpperCase) ? ((string)Resources["footertext"]).ToUpper() : (string)Resources["footertext"];

            // Padding is scaled per area. With the default of 8, the logo gets a margin of 24 and
            // the preview grid a margin of 16.
            pictureLogo.Margin = new Thickness(propertyItemPadding.Value * 3);
            gridPreview.Margin = new Thickness(propertyItemPadding.Value * 2);

            foreach (TextBlock t in allTextblocks)
            {
                // Wrapping text blocks get no top margin, so consecutive paragraphs are spaced
                // only by the bottom padding. With padding 8, the margin is 8,0,8,8 instead of 8
                // on all sides.
                if (t.TextWrapping == TextWrapping.Wrap)
                {
                    t.Margin = new Thickness(propertyItemPadding.Value, 0, propertyItemPadding.Value, propertyItemPadding.Value);
                }
                else
                {
                    t.Margin = new Thickness(propertyItemPadding.Value);
                }
                // Named text blocks are skipped because their text is set elsewhere, for example
                // the links below. Blocks whose captured text was empty are left as they are.
                if (t.Name == "" && "" != (string)t.Tag)
                {
                    t.Text = (propertyItemContentFont.Value.UpperCase) ? ((string)t.Tag).ToUpper() : (string)t.Tag;
                }
            }
            foreach (Run r in allRuns)
            {
                // Runs have no names, so only the empty-text check applies before the casing is
                // rebuilt from Tag.
                if ("" != (string)r.Tag) r.Text = (propertyItemContentFont.Value.UpperCase) ? ((string)r.Tag).ToUpper() : (string)r.Tag;
            }

            // The three sample links follow the link style, not the content font. Their casing is
            // also driven by the link style's UpperCase, rebuilt from the text kept in Tag.
            foreach (TextBlock l in new[] { textBlockLinkA, textBlockLinkB, textBlockLinkC })
            {
                l.Foreground = new SolidColorBrush(propertyItemContentLink.Value.Color);
                l.FontWeight = (propertyItemContentLink.Value.Bold) ? FontWeights.Bold : FontWeights.Normal;
                l.FontStyle = (propertyItemContentLink.Value.Italic) ? FontStyles.Italic : FontStyles.Normal;
                l.TextDecorations = (propertyItemContentLinkUnderline.Value) ? TextDecorations.Underline : null;
                l.Text = (propertyItemContentLink.Value.UpperCase) ? ((string)l.Tag).ToUpper() : (string)l.Tag;
            }

            textBlockFooter.Margin = new Thickness(propertyItemPadding.Value * 3);
        }

        /// <summary>
        /// Starts from a clone of the loaded settings so that properties without a control here
        /// keep their loaded values. Every value the dialog edits is then overwritten from the
        /// controls.
        /// </summary>
        private void ReadFromControls()
        {
            editedSettings = (NGSettingsShopMail)this.originalSettings.Clone();
            editedSettings.OrderSenderMail = textBoxOrderSenderMail.Text;
            editedSettings.OrderSenderName = textBoxOrderSenderName.Text;
            editedSettings.OrderCopy = textBoxOrderCopy.Text;
            editedSettings.OrderCopyUploads = checkBoxOrderCopyUploads.IsChecked.Value;
            editedSettings.OrderSubject = textBoxOrderSubject.Text;
            editedSettings.OrderFooter = htmlEditorFooter.HTML;
            // The attachment list is emptied and refilled so that removals and reorderings in the
            // list box are carried over, not only additions.
            editedSettings.OrderAttachments.Clear();
            foreach (NGAttachment a in listBoxAttachments.Items)
            {
                editedSettings.OrderAttachments.Add(a);
            }
            editedSettings.ForgotPasswordStart = htmlEditorForgotPasswordStart.HTML;
            editedSettings.ForgotPasswordEnd = htmlEditorForgotPasswordEnd.HTML;
            editedSettings.ForgotPasswordMail = textBoxForgotPasswordSenderMail.Text;
            editedSettings.ForgotPasswordName = textBoxForgotPasswordSenderName.Text;
            editedSettings.ForgotPasswordSubject = textBoxForgotPasswordSubject.Text;
            editedSettings.SignupStart = htmlEditorSignupStart.HTML;
            editedSettings.SignupEnd = htmlEditorSignupEnd.HTML;
            editedSettings.SignupMail = textBoxSignupSenderMail.Text;
            editedSettings.SignupName = textBoxSignupSenderName.Text;
            editedSettings.SignupSubject = textBoxSignupSubject.Text;
            editedSettings.SignupConfirm = checkBoxSignup.IsChecked.Value;
            editedSettings.SignupNotificationMail = textBoxSignupNotificationSenderMail.Text;
            editedSettings.SignupNotificationName = textBoxSignupNotificationSenderName.Text;
            editedSettings.SignupNotificationSubject = textBoxSignupNotificationSubject.Text;
            editedSettings.SignupNotification = checkBoxNotification.IsChecked.Value;
            editedSettings.CompleteOrderMail = textBoxCompleteSenderMail.Text;
            editedSettings.CompleteOrderName = textBoxCompleteSenderName.Text;
            editedSettings.CompleteOrderSubject = textBoxCompleteSubject.Text;
            editedSettings.CompleteOrderCopy = textBoxCompleteCopy.Text;
            editedSettings.CompleteOrderStart = htmlEditorCompleteStart.HTML;
            editedSettings.CompleteOrderEnd = htmlEditorCompleteEnd.HTML;
            // Colours are converted back to web colour strings, and fonts, link styles and the
            // border are serialised with ToString. This is the reverse of the parsing in
            // WriteToControls.
            editedSettings.Background = NGColor.ConvertRGBToWebColor(propertyItemBackground.Value);
            editedSettings.ContentBackground = NGColor.ConvertRGBToWebColor(propertyItemContentBackground.Value);
            editedSettings.ContentFont = propertyItemContentFont.Value.ToString();
            editedSettings.ContentLink = propertyItemContentLink.Value.ToString();
            editedSettings.ContentLinkUnderline = propertyItemContentLinkUnderline.Value;
            editedSettings.ContentHover = propertyItemContentHover.Value.ToString();
            editedSettings.ContentHoverUnderline = propertyItemContentHoverUnderline.Value;
            editedSettings.Border = propertyItemBorder.Value.ToString();
            editedSettings.Width = propertyItemWidth.Value;
            editedSettings.Padding = propertyItemPadding.Value;
            editedSettings.Logo = propertyItemLogo.Value;
            editedSettings.LogoHeight = propertyItemLogoHeight.Value;
            editedSettings.LogoAlignment = propertyItemLogoAlignment.Value;
            editedSettings.LogoBackground = NGColor.ConvertRGBToWebColor(propertyItemLogoBackground.Value);
            editedSettings.Eyecatcher = propertyItemEyecatcher.Value;
            editedSettings.FooterBackground = NGColor.ConvertRGBToWebColor(propertyItemFooterBackground.Value);
            editedSettings.FooterFont = propertyItemFooterFont.Value.ToString();
            editedSettings.ShowProductPictures = checkBoxShowProductPictures.IsChecked.Value;
            editedSettings.Footer = htmlEditorCommonFooter.HTML;

            // The templates are rebuilt from the list box, which holds the clones made in
            // WriteToControls plus any edits, so its order becomes the saved order.
            editedMailTemplatesSettings = (NGSettingsShopMailTemplates)this.originalMailTemplatesSettings.Clone();
            editedMailTemplatesSettings.MailTemplates.Clear();
            foreach (NGShopMailTemplate a in listBoxMailTemplates.Items)
            {
                editedMailTemplatesSettings.MailTemplates.Add(a);
            }
        }

        /// <summary>
        /// Stops at the first failing check: it switches to the tab that holds the field, shows a
        /// warning and focuses the field. Sender and copy addresses may be left empty but must be
        /// valid if filled, while the order, forgot-password and complete-order subjects are always
        /// required.
        /// </summary>
        private bool Validate()
        {
            if (textBoxOrderSenderMail.Text != "" && !NGUI.CheckEmailAddress(textBoxOrderSenderMail.Text))
            {
                tabControl.SelectedItem = tabItemOrder;
                MessageBox.Show((string)Resources["illegalOrderSenderMail"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxOrderSenderMail.Focus();
                textBoxOrderSenderMail.SelectAll();
                return false;
            }
            if (textBoxOrderCopy.Text != "" && !NGUI.CheckEmailAddress(textBoxOrderCopy.Text))
            {
                tabControl.SelectedItem = tabItemOrder;
                MessageBox.Show((string)Resources["illegalCopy"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxOrderCopy.Focus();
                textBoxOrderCopy.SelectAll();
                return false;
            }
            if (textBoxOrderSubject.Text == "")
            {
                tabControl.SelectedItem = tabItemOrder;
                MessageBox.Show((string)Resources["missingSubject"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxOrderSubject.Focus();
                textBoxOrderSubject.SelectAll();
                return false;
            }
            if (textBoxForgotPasswordSenderMail.Text != "" && !NGUI.CheckEmailAddress(textBoxForgotPasswordSenderMail.Text))
            {
                tabControl.SelectedItem = tabItemForgotPassword;
                MessageBox.Show((string)Resources["illegalForgotPasswordMail"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxForgotPasswordSenderMail.Focus();
                textBoxForgotPasswordSenderMail.SelectAll();
                return false;
            }
            if (textBoxForgotPasswordSubject.Text == "")
            {
                tabControl.SelectedItem = tabItemForgotPassword;
                MessageBox.Show((string)Resources["missingForgotPasswordSubject"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxForgotPasswordSubject.Focus();
                textBoxForgotPasswordSubject.SelectAll();
                return false;
            }
            if (textBoxCompleteSenderMail.Text != "" && !NGUI.CheckEmailAddress(textBoxCompleteSenderMail.Text))
            {
                tabControl.SelectedItem = tabItemComplete;
                MessageBox.Show((string)Resources["illegalCompleteMail"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxCompleteSenderMail.Focus();
                textBoxCompleteSenderMail.SelectAll();
                return false;
            }
            if (textBoxCompleteCopy.Text != "" && !NGUI.CheckEmailAddress(textBoxCompleteCopy.Text))
            {
                tabControl.SelectedItem = tabItemComplete;
                MessageBox.Show((string)Resources["illegalCompleteCopy"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxCompleteCopy.Focus();
                textBoxCompleteCopy.SelectAll();
                return false;
            }
            if (textBoxCompleteSubject.Text == "")
            {
                tabControl.SelectedItem = tabItemComplete;
                MessageBox.Show((string)Resources["missingCompleteSubject"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxCompleteSubject.Focus();
                textBoxCompleteSubject.SelectAll();
                return false;
            }
            // The signup checks apply only when signup confirmation is on. They all show the same
            // message, and they only move the focus without selecting text, since the HTML editors
            // are focused through SetFocus.
            if (checkBoxSignup.IsChecked.Value && textBoxSignupSubject.Text == "")
            {
                tabControl.SelectedItem = tabItemSignup;
                MessageBox.Show((string)Resources["signupIncomplete"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxSignupSubject.Focus();
                return false;
            }
            if (checkBoxSignup.IsChecked.Value && htmlEditorSignupStart.HTML == "")
            {
                tabControl.SelectedItem = tabItemSignup;
                MessageBox.Show((string)Resources["signupIncomplete"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                htmlEditorSignupStart.SetFocus();
                return false;
            }
            if (checkBoxSignup.IsChecked.Value && htmlEditorSignupEnd.HTML == "")
            {
                tabControl.SelectedItem = tabItemSignup;
                MessageBox.Show((string)Resources["signupIncomplete"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                htmlEditorSignupEnd.SetFocus();
                return false;
            }
            // The notification subject is required only when notifications are enabled.
            if (checkBoxNotification.IsChecked.Value && textBoxSignupNotificationSubject.Text == "")
            {
                tabControl.SelectedItem = tabItemSignup;
                MessageBox.Show((string)Resources["notificationIncomplete"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxSignupNotificationSubject.Focus();
                return false;
            }
            return true;
        }
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Prevents closing by the title bar or by DialogResult while a request is running, because
        /// the request's callbacks still write to this window.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (loadState == NGObject.LoadStates.Saving || loadState == NGObject.LoadStates.Loading)
            {
                e.Cancel = true; // A load is in progress, do not close
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// The template settings are requested only inside the mail settings callback, so
        /// WriteToControls, which needs both objects, runs after both have arrived. A failure in
        /// either request goes to HandleLoadError.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadState = NGObject.LoadStates.Loading;
            Session.SettingsShopMailController.QueueLoad((NGSettingsShopMail s) =>
            {
                originalSettings = s;
                Session.SettingsShopMailTemplatesController.QueueLoad((NGSettingsShopMailTemplates ms) =>
                  {
                      originalMailTemplatesSettings = ms;
                      this.WriteToControls();
                  }, HandleLoadError);
                LoadState = NGObject.LoadStates.Normal;
            }, HandleLoadError);
        }

        /// <summary>
        /// Opens the help for this window when the help command is executed.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, true);
        }
        #endregion

        /// <summary>
        /// Replaces the forgot-password texts with the defaults from resources. XElement wraps each
        /// text in a single p element and escapes any markup characters in it.
        /// </summary>
        private void buttonResetForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            htmlEditorForgotPasswordStart.HTML = new System.Xml.Linq.XElement("p", (string)Resources["forgotPasswordStart"]).ToString();
            htmlEditorForgotPasswordEnd.HTML = new System.Xml.Linq.XElement("p", (string)Resources["forgotPasswordEnd"]).ToString();
            textBoxForgotPasswordSubject.Text = (string)Resources["forgotPassword"];
        }

        private void buttonResetComplete_Click(object sender, RoutedEventArgs e)
        {
            textBoxCompleteSubject.Text = (string)Resources["completeSubject"];
            // The two paragraphs are joined one after the other. DisableFormatting writes each
            // element without added indentation or line breaks.
            htmlEditorCompleteStart.HTML = new System.Xml.Linq.XElement("p", (string)Resources["completeStart1"]).ToString(System.Xml.Linq.SaveOptions.DisableFormatting)
                                         + new System.Xml.Linq.XElement("p", (string)Resources["completeStart2"]).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
            htmlEditorCompleteEnd.HTML = new System.Xml.Linq.XElement("p", (string)Resources["completeEnd"]).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Restores the signup texts and both signup subjects from resources. The checkboxes are
        /// left unchanged.
        /// </summary>
        private void buttonResetSignup_Click(object sender, RoutedEventArgs e)
        {
            htmlEditorSignupStart.HTML = new System.Xml.Linq.XElement("p", (string)Resources["signupStart"]).ToString();
            htmlEditorSignupEnd.HTML = new System.Xml.Linq.XElement("p", (string)Resources["signupEnd"]).ToString();
            textBoxSignupSubject.Text = (string)Resources["signup"];
            textBoxSignupNotificationSubject.Text = (string)Resources["signupnotification"];
        }
    }
}
