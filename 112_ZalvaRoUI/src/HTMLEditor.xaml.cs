/*
 * Wraps a WPF RichTextBox as a rich-text editor whose content goes in and out as HTML through an
 * HTMLSerializer, with a toolbar and a context menu that mirror and change the formatting of the
 * current selection. Selection, text and key events queue a single idle-time toolbar refresh, and
 * the refresh reads each property from richTextBoxHTML.Selection. When a Session is set, the
 * editor loads its default font from the session's typography settings and reloads it whenever
 * those settings are saved, picked by TypographyContext. Command handlers create, edit or remove
 * hyperlinks, strip direct formatting, change indents and insert special characters or plain text,
 * walking the block, list and inline trees with snapshot copies so that the trees can be changed
 * during the walk. Spell checking is one static flag shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for HTMLEditor.xaml
    /// </summary>
    public partial class HTMLEditor : UserControl, System.Windows.IWeakEventListener
    {
        /// <summary>
        /// Chooses which font string from the session's typography settings LoadTypographySettings
        /// applies to the editor; None makes that method return before any font, colour or
        /// background is changed.
        /// </summary>
        public enum TypographyContexts
        {
            None,
            Default,
            TableCell,
            TableHeader
        }

        // Global for all editors
        static private bool spellCheck = true;

        /// <summary>
        /// Bubbling routed event raised after each change reported by the RichTextBox and after a
        /// hyperlink is created or edited, so an ancestor element can react to edits.
        /// </summary>
        public event RoutedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }
        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HTMLEditor));

        /// <summary>
        /// Raised by CommandExtractKeywordExecuted after the word to extract is selected; the event
        /// args carry no text, so the word is only available as the editor's current selection.
        /// </summary>
        public event RoutedEventHandler ExtractKeyword
        {
            add { AddHandler(ExtractKeywordEvent, value); }
            remove { RemoveHandler(ExtractKeywordEvent, value); }
        }
        public static readonly RoutedEvent ExtractKeywordEvent = EventManager.RegisterRoutedEvent("ExtractKeyword", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HTMLEditor));

        /////////////////////////////////////////////////////////////////////
        // Public
        /////////////////////////////////////////////////////////////////////

        #region Public

        public static bool GlobalSpellCheck
        {
            // Reads and writes the shared flag directly and, unlike the SpellCheck instance
            // setter, does not push the value into any editor's RichTextBox; an editor applies it
            // on construction or on its next SpellCheck change.
            get { return HTMLEditor.spellCheck; }
            set { HTMLEditor.spellCheck = value; }
        }

        /// <summary>
        /// Whether or not to include the webfonts in HTML font selection
        /// </summary>
        public static readonly DependencyProperty ShowWebfontsProperty = DependencyProperty.Register("ShowWebfonts", typeof(bool), typeof(HTMLEditor), new UIPropertyMetadata(true));
        /// <summary>
        /// FontFamilies reads this flag, and CreateMenuItemsFontFamily uses FontFamilies only while
        /// the context submenu is still empty, so changing it after the first menu opening does not
        /// change that menu.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowWebfonts
        {
            get { return (bool)GetValue(ShowWebfontsProperty); }
            set { SetValue(ShowWebfontsProperty, value); }
        }

        /// <summary>
        /// The connected NGSession
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(HTMLEditor), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((HTMLEditor)s).SessionChanged((NGSession)e.NewValue, (NGSession)e.OldValue); }));
        /// <summary>
        /// Each change calls SessionChanged with the new and old values, which moves the weak
        /// settings listener from the old session's typography controller to the new one.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Whether or not to spell check.
        /// The setting is shared by all instances of the HTML editor.
        /// </summary>
        public bool SpellCheck
        {
            get { return HTMLEditor.spellCheck; }
            set
            {
                // Equal values skip the update; a new value changes the shared flag for every
                // instance but only this instance's RichTextBox is updated here.
                if (value != HTMLEditor.spellCheck)
                {
                    HTMLEditor.spellCheck = value;
                    UpdateSpellCheck();
                }
            }
        }
        /// <summary>
        /// Copies the shared static flag into this editor's RichTextBox; it runs from the
        /// constructor and from the SpellCheck setter only.
        /// </summary>
        private void UpdateSpellCheck()
        {
            this.richTextBoxHTML.SpellCheck.IsEnabled = this.SpellCheck;
        }

        /// <summary>
        /// Whether or not to show the alignment buttons
        /// </summary>
        public static readonly DependencyProperty ShowAlignmentProperty = DependencyProperty.Register("ShowAlignment", typeof(bool), typeof(HTMLEditor), new UIPropertyMetadata(true, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((HTMLEditor)s).ShowAlignmentChanged((bool)e.NewValue, (bool)e.OldValue); }));
        public bool ShowAlignment
        {
            get { return (bool)GetValue(ShowAlignmentProperty); }
            set { SetValue(ShowAlignmentProperty, value); }
        }
        /// <summary>
        /// Shows or collapses the four alignment toggle buttons and the alignment submenu together;
        /// oldValue is not used.
        /// </summary>
        private void ShowAlignmentChanged(bool newValue, bool oldValue)
        {
            this.radioButtonAlignCenter.Visibility = NGUI.BoolToVisibilty(newValue);
            this.radioButtonAlignLeft.Visibility = NGUI.BoolToVisibilty(newValue);
            this.radioButtonAlignRight.Visibility = NGUI.BoolToVisibilty(newValue);
            this.radioButtonAlignJustify.Visibility = NGUI.BoolToVisibilty(newValue);
            this.menuItemAlign.Visibility = NGUI.BoolToVisibilty(newValue);
        }

        /// <summary>
        /// Whether or not to use a black background
        /// </summary>
        public static readonly DependencyProperty WhiteOnBlackProperty = DependencyProperty.Register("WhiteOnBlack", typeof(bool), typeof(HTMLEditor), new UIPropertyMetadata(false, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((HTMLEditor)s).UpdateWhiteOnBlack(); }));
        /// <summary>
        /// Set by LoadTypographySettings from the font colour's brightness and toggled by
        /// menuWhiteOnBlack_Click; each change reaches UpdateWhiteOnBlack through the property
        /// callback.
        /// </summary>
        public bool WhiteOnBlack
        {
            get { return (bool)GetValue(WhiteOnBlackProperty); }
            set { SetValue(WhiteOnBlackProperty, value); }
        }

        /// <summary>
        /// The context of the current connector experience
        /// </summary>
        public static readonly DependencyProperty TypographyContextProperty = DependencyProperty.Register("TypographyContext", typeof(TypographyContexts), typeof(HTMLEditor), new UIPropertyMetadata(TypographyContexts.Default, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((HTMLEditor)s).LoadTypographySettings(); }));
        /// <summary>
        /// Each change reloads the typography settings, which does nothing while Session is null.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public TypographyContexts TypographyContext
        {
            get { return (TypographyContexts)GetValue(TypographyContextProperty); }
            set { SetValue(TypographyContextProperty, value); }
        }

        /// <summary>
        /// Whether or not pressing the enter key will produce a newline instead of a paragraph break
        /// </summary>
        public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn", typeof(bool), typeof(HTMLEditor), new UIPropertyMetadata(true, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((HTMLEditor)s).UpdateAcceptsReturn(); }));
        /// <summary>
        /// When false, richTextBoxHTML_PreviewKeyDown turns Ctrl+Return into a paragraph break and
        /// Shift+Return into a line break; each change also swaps the gesture text shown on the
        /// paragraph-break menu item.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool AcceptsReturn
        {
            get { return (bool)GetValue(AcceptsReturnProperty); }
            set { SetValue(AcceptsReturnProperty, value); }
        }

        /// <summary>
        /// Whether or not to show the extract keyword button
        /// </summary>
        public static readonly DependencyProperty ShowExtractKeywordProperty = DependencyProperty.Register("ShowExtractKeyword", typeof(bool), typeof(HTMLEditor), new UIPropertyMetadata(false));
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowExtractKeyword
        {
            get { return (bool)GetValue(ShowExtractKeywordProperty); }
            set { SetValue(ShowExtractKeywordProperty, value); }
        }

        /// <summary>
        /// Returns a double-collection containing all the available font sizes
        /// </summary>
        public double[] FontSizes
        {
            // Shared static array from HTMLSerializer; CreateMenuItemsFontSize turns each entry
            // into one context-menu item.
            get { return HTMLSerializer.FontSizes; }
        }

        /// <summary>
        /// Returns a FontFamily-collection containing all the available font families
        /// </summary>
        public FontFamily[] FontFamilies
        {
            get
            {
                // Both arrays are static members of HTMLSerializer; only the choice between them
                // depends on this instance.
                if (this.ShowWebfonts)
                    return HTMLSerializer.FontFamilies;
                else
                {
                    return HTMLSerializer.DesktopFontFamilies;
                }
                
            }
        }

        /// <summary>
        /// Returns or sets the editor's HTML content
        /// </summary>
        public string HTML
        {
            get
            {
                // Serializes the whole current FlowDocument on each read, so every access costs a
                // full conversion of the document.
                return htmlSerializer.XamlToHtml(this.richTextBoxHTML.Document);
            }
            set
            {
                // The parsed document replaces the old one as a whole, and the toolbar is
                // refreshed at once rather than queued, so its buttons match the new content right
                // after the assignment.
                this.richTextBoxHTML.Document = htmlSerializer.HtmlToXaml(value);
                UpdateToolbar();
            }
        }

        #endregion

        /////////////////////////////////////////////////////////////////////
        // Private members
        /////////////////////////////////////////////////////////////////////

        #region Private members

        // Converts between XAML and HTML
        private HTMLSerializer htmlSerializer = new HTMLSerializer();

        /// <summary>
        /// Whether or not a toolbar update is queued
        /// </summary>
        private bool toolbarUpdateQueued = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Spell check and the gesture text are set here because neither has run a callback yet:
        /// SpellCheck is a plain property and the AcceptsReturn callback only fires on a change
        /// from its default of true.
        /// </summary>
        public HTMLEditor()
        {
            InitializeComponent();
            this.UpdateSpellCheck();
            this.UpdateAcceptsReturn();
        }

        #endregion

        #region Session

        /// <summary>
        /// Listens to session changes
        /// </summary>
        private void SessionChanged(NGSession newSession, NGSession oldSession)
        {
            // Detaching from the old controller first stops saves of a replaced session's settings
            // from reloading this editor's fonts.
            if (oldSession != null)
                SettingsSavedEventManager<NGPluginTypographySettings>.RemoveListener(oldSession.SettingsTypographyController, this);

            if (newSession != null)
            {
                // The weak event manager lets the controller call ReceiveWeakEvent without holding
                // a strong reference to this editor; QueueLoad then applies the settings once
                // loaded, ignoring the callback argument.
                SettingsSavedEventManager<NGPluginTypographySettings>.AddListener(newSession.SettingsTypographyController, this);
                newSession.SettingsTypographyController.QueueLoad(r => LoadTypographySettings(), null);
            }
        }

        #endregion

        #region Typography

        // Load Typography Settings
        private void LoadTypographySettings()
        {
            // With no session there are no settings to read, so the editor keeps its current fonts
            // and background.
            if (this.Session != null)
            {
                string fontString = "";
                switch (TypographyContext)
                {
                    case TypographyContexts.Default:
                        fontString = this.Session.SettingsTypographyController.Settings.DefaultFont;
                        break;
                    case TypographyContexts.TableCell:
                        fontString = this.Session.SettingsTypographyController.Settings.CellFont;
                        break;
                    case TypographyContexts.TableHeader:
                        fontString = this.Session.SettingsTypographyController.Settings.CellHeaderFont;
                        break;
                    case TypographyContexts.None:
                        return;
                }
                
                // The font string chosen above is parsed by NGFont; its family, size, weight,
                // style and colour become the RichTextBox defaults that text without direct
                // formatting inherits.
                NGFont font = new NGFont(fontString);

                this.richTextBoxHTML.FontFamily = new System.Windows.Media.FontFamily(font.FontFamily);
                this.richTextBoxHTML.FontSize = font.FontSize;
                this.richTextBoxHTML.FontWeight = (font.Bold ? FontWeights.Bold : FontWeights.Normal);
                this.richTextBoxHTML.FontStyle = (font.Italic ? FontStyles.Italic : FontStyles.Normal);
                this.richTextBoxHTML.Foreground = new SolidColorBrush(font.Color);

                // A light font colour asks for a black background: the channel sum ranges from 0
                // to 765, white gives 255+255+255 = 765 > 530 and turns the background black,
                // while a grey of 170 per channel gives 510 and keeps it white.
                this.WhiteOnBlack = ((font.Color.R + font.Color.G + font.Color.B) > 530);

                // The defaults just changed, so the toolbar is refreshed at once to show the
                // family and size that unformatted text now inherits.
                UpdateToolbar();
            }
        }

        #endregion

        #region WhiteOnBlack

        /// <summary>
        /// Updates the background color
        /// </summary>
        private void UpdateWhiteOnBlack()
        {
            // Only the background is switched; the foreground stays as the typography settings or
            // the user's formatting set it.
            this.richTextBoxHTML.Background = (this.WhiteOnBlack ? System.Windows.Media.Brushes.Black : System.Windows.Media.Brushes.White);
        }

        #endregion

        #region Toolbar

        // Update the toolbar status.
        private void UpdateToolbar()
        {
            // Each helper reads one formatting property from richTextBoxHTML.Selection and sets
            // the matching control, so the order of the four calls carries no dependency.
            UpdateToggleButtonState();
            UpdateSelectedFontSize();
            UpdateSelectedFontFamily();
            UpdateSelectedColor();
        }

        /// <summary>
        /// Update the color swatch based on RichTextboxHTML's current selection
        /// </summary>
        private void UpdateSelectedColor()
        {
            // A selection with more than one colour yields DependencyProperty.UnsetValue rather
            // than a brush, so the swatch keeps its previous colour instead of being cleared.
            SolidColorBrush brush = richTextBoxHTML.Selection.GetPropertyValue(TextElement.ForegroundProperty) as SolidColorBrush;
            if (brush != null)
                fontColor.SelectedColor = brush.Color;
        }

        // Queues a toolbar update
        private void QueueUpdateToolbar()
        {
            // Coalesces bursts: selection, text and key events arriving before the dispatcher goes
            // idle produce one UpdateToolbar. The flag is cleared before the update runs, so
            // events raised during it can queue a fresh one, and ContextIdle priority runs it
            // after pending input and rendering.
            if (!toolbarUpdateQueued)
            {
                toolbarUpdateQueued = true;
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(
                    delegate
                    {
                        toolbarUpdateQueued = false;
                        UpdateToolbar();
                    }
                ));
            }
        }

        // Updates the currently selected font family in the combo box
        private void UpdateSelectedFontFamily()
        {
            object texteFontFamily = this.richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontFamilyProperty);
            // UnsetValue means the selection mixes families; mapping it to null clears the combo
            // box so no family appears selected.
            FontFamily ff = (FontFamily)(texteFontFamily == DependencyProperty.UnsetValue ? null : texteFontFamily);
            this.comboBoxFontFamily.SelectedItem = ff;
        }

        // Update the checked state on toggle buttons. 
        private void UpdateToggleButtonState()
        {
            // Bold, italic and underline, then the four alignment radio buttons; each is checked
            // only when the whole selection carries exactly the expected value.
            UpdateItemCheckedState(this.toggleButtonBold, TextElement.FontWeightProperty, FontWeights.Bold);
            UpdateItemCheckedState(this.toggleButtonItalic, TextElement.FontStyleProperty, FontStyles.Italic);
            UpdateItemCheckedState(this.toggleButtonUnderline, Inline.TextDecorationsProperty, TextDecorations.Underline);
            UpdateItemCheckedState(this.radioButtonAlignLeft, Block.TextAlignmentProperty, TextAlignment.Left);
            UpdateItemCheckedState(this.radioButtonAlignCenter, Block.TextAlignmentProperty, TextAlignment.Center);
            UpdateItemCheckedState(this.radioButtonAlignRight, Block.TextAlignmentProperty, TextAlignment.Right);
            UpdateItemCheckedState(this.radioButtonAlignJustify, Block.TextAlignmentProperty, TextAlignment.Justify);
        }

        // Update a toggle button's checked state.
        private void UpdateItemCheckedState(System.Windows.Controls.Primitives.ToggleButton button, DependencyProperty formattingProperty, object expectedValue)
        {
            Object currentValue = richTextBoxHTML.Selection.GetPropertyValue(formattingProperty);
            // A mixed selection returns UnsetValue and leaves the button unchecked; for example, a
            // selection that is half bold shows Bold unchecked.
            button.IsChecked = (currentValue != DependencyProperty.UnsetValue) && (currentValue != null) && currentValue.Equals(expectedValue);
        }

        // Update a menu item's checked state.
        private void UpdateItemCheckedState(MenuItem menuItem, DependencyProperty formattingProperty, object expectedValue)
        {
            // Same rule as the ToggleButton overload, applied to context-menu items by
            // UpdateMenuItemsTextFormat and UpdateMenuItemsTextAlignment.
            Object currentValue = richTextBoxHTML.Selection.GetPropertyValue(formattingProperty);
            menuItem.IsChecked = (currentValue != DependencyProperty.UnsetValue) && (currentValue != null) && currentValue.Equals(expectedValue);
        }

        // Apply a property value to the current selected text. 
        private void ApplyPropertyValueToSelectedText(DependencyProperty formattingProperty, object value)
        {
            // A null value, such as one coming from an emptied combo box or a menu item without a
            // tag, is dropped without touching the selection.
            if (value == null)
                return;
            richTextBoxHTML.Selection.ApplyPropertyValue(formattingProperty, value);
        }

        // Updates the combo box with the currently selected font size. 
        private void UpdateSelectedFontSize()
        {
            object value = richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontSizeProperty);
            // UnsetValue for a mixed-size selection is mapped to null so the combo box shows no
            // size.
            comboBoxFontSize.SelectedItem = value == DependencyProperty.UnsetValue ? null : value;
        }

        #endregion

        #region Hyperlink

        // Display the hyperlink dialog and toggle the hyperlink on this selection. 
        private void EditHyperlink()
        {
            // Check for existing Hyperlink in selection.

            var existingHyperlinks = FindHyperlinksInSelection();
            // The number of hyperlinks touching the selection picks the case: none creates a new
            // link, one edits that link, more than one only shows a message.
            if (existingHyperlinks.Count == 0)
            {
                // Handle case where there is no hyperlink in the selection. 

                // Check for empty selection.
                if (richTextBoxHTML.Selection.IsEmpty)
                {
                    // An empty selection has no text to wrap in a link, so the user gets a message
                    // built from resource strings and nothing changes.
                    MessageBox.Show((string)FindResource("hyperlinkEmptySelection"), (string)FindResource("hyperlinkCreate"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                try
                {
                    // A null result means the dialog ended without a link; then nothing changes
                    // and no TextChanged event is raised.
                    NGLink link = SelectHyperlink(null);

                    if (link != null)
                    {
                        // Create and assign Hyperlink. 
                        Hyperlink hyperlinkToAdd = new Hyperlink(richTextBoxHTML.Selection.Start, richTextBoxHTML.Selection.End);
                        // The Hyperlink constructor has already wrapped the selected range in the
                        // document; the URL and the properties object are stored in NavigateUri
                        // and Tag, where the edit branch below reads them back.
                        hyperlinkToAdd.NavigateUri = link.Url;
                        hyperlinkToAdd.Tag = link.Properties;

                        // Notify text changed
                        this.RaiseEvent(new RoutedEventArgs(TextChangedEvent, this));
                    }
                }
                catch
                {
                    // Any exception from the dialog or from wrapping the selection, such as a
                    // range the Hyperlink constructor cannot wrap, ends here with the
                    // cannot-create message and no event.
                    MessageBox.Show((string)FindResource("hyperlinkCannotCreate"), (string)FindResource("hyperlinkCreate"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else if (existingHyperlinks.Count == 1)
            {
                // Handle case where there is a hyperlink in the selection. 
                // Edit properties.
                NGLink existingLink = new NGLink(existingHyperlinks[0].NavigateUri);
                // A Tag that is null or of another type leaves existingLink with whatever
                // properties the NGLink constructor gave it.
                NGLink.LinkProperties props = existingHyperlinks[0].Tag as NGLink.LinkProperties;
                if (props != null)
                    existingLink.Properties = props;
                var link = SelectHyperlink(existingLink);
                if (link != null)
                {
                    // Transfer the link to the existing Hyperlink object. 
                    existingHyperlinks[0].NavigateUri = link.Url;
                    // The existing Hyperlink element is changed in place, so its text and inner
                    // formatting stay as they are.
                    existingHyperlinks[0].Tag = link.Properties;

                    // Notify text changed
                    this.RaiseEvent(new RoutedEventArgs(TextChangedEvent, this));

                    return;
                }
            }
            else
            {
                // Found 2 or more
                MessageBox.Show((string)FindResource("hyperlinkBadSelection"), (string)FindResource("hyperlinkCreate"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        // Lets the user select a link in the link dialog
        private NGLink SelectHyperlink(NGLink existingLink)
        {
            // A null existingLink opens the dialog for a new link; the session and this editor are
            // passed through to WindowSelectLink.
            return WindowSelectLink.SelectLink(this.Session, existingLink, this);
        }

        // Finds all of the hyperlinks in the current selection
        private List<Hyperlink> FindHyperlinksInSelection()
        {
            // Create a list for found hyperlinks. 
            List<Hyperlink> foundHyperlinks = new List<Hyperlink>();

            // Only Paragraph and List blocks are searched; links inside blocks of other types,
            // such as tables or sections, are not found.
            foreach (Block block in richTextBoxHTML.Document.Blocks)
            {
                // Top-level paragraphs are searched here, and lists through FindHyperlinksInList.
                if (block as Paragraph != null)
                {
                    FindHyperlinksInInlines(foundHyperlinks, (block as Paragraph).Inlines);
                }
                if (block as List != null)
                {
                    FindHyperlinksInList(foundHyperlinks, (block as List));
                }
            }
            return foundHyperlinks;
        }

        // Finds all the hyperlinks in a list, including nested lists
        private void FindHyperlinksInList(List<Hyperlink> foundHyperlinks, List list)
        {
            // Recursion into nested lists has no depth limit, so links at any nesting level of a
            // list are found.
            foreach (ListItem item in list.ListItems)
            {
                foreach (Block block in item.Blocks)
                {
                    if (block as Paragraph != null)
                        FindHyperlinksInInlines(foundHyperlinks, (block as Paragraph).Inlines);
                    if (block as List != null)
                        FindHyperlinksInList(foundHyperlinks, (block as List));
                }
            }
        }

        // Finds all the hyperlinks in an inline collection
        private void FindHyperlinksInInlines(List<Hyperlink> foundHyperlinks, InlineCollection inlines)
        {
            foreach (Inline inline in inlines)
            {
                // A Hyperlink is itself a Span, so after this test the Span branch below also
                // walks its inlines.
                if (inline as Hyperlink != null)
                {
                    // Contains the selection, starts in or ends in
                    if ((((Hyperlink)inline).ContentStart.CompareTo(richTextBoxHTML.Selection.Start) <= 0 && ((Hyperlink)inline).ContentEnd.CompareTo(richTextBoxHTML.Selection.End) >= 0)
                        || richTextBoxHTML.Selection.Contains(((Hyperlink)inline).ContentStart)
                        || richTextBoxHTML.Selection.Contains(((Hyperlink)inline).ContentEnd))
                    {
                        // For example, with a link on "click here" and a selection starting at
                        // "ere" and running past the link, the link is added because the selection
                        // contains the link's ContentEnd.
                        foundHyperlinks.Add((Hyperlink)inline);
                    }
                }
                if (inline as Span != null)
                {
                    FindHyperlinksInInlines(foundHyperlinks, ((Span)inline).Inlines);
                }
            }
        }

        // Finds and removes hyperlinks from the current selection. 
        private int RemoveHyperlinksInSelection()
        {
            // One counter is passed by reference through the block, list and inline recursion;
            // zero tells RemoveHyperlink that no link touched the selection.
            int removed = 0;

            RemoveHyperlinksInBlocks(ref removed, richTextBoxHTML.Document.Blocks);

            return removed;
        }

        // Finds and removes all hyperlinks in a list
        private void RemoveHyperlinksInList(ref int removed, List list)
        {
            // ToArray takes a snapshot, so changes made to the tree while removing links do not
            // break the enumeration.
            foreach (ListItem item in list.ListItems.ToArray())
            {
                // Recursion
                RemoveHyperlinksInBlocks(ref removed, item.Blocks);
            }
        }

        // Finds and removes all hyperlinks in a block collection
        private void RemoveHyperlinksInBlocks(ref int found, BlockCollection blocks)
        {
            // Snapshot for the same reason as in RemoveHyperlinksInList; as in
            // FindHyperlinksInSelection, only paragraphs and lists are searched.
            foreach (Block block in blocks.ToArray())
            {
                if (block as Paragraph != null)
                {
                    RemoveHyperlinksInInlines(ref found, (block as Paragraph).Inlines);
                }
                if (block as List != null)
                {
                    RemoveHyperlinksInList(ref found, (block as List));
                }
            }
        }

        // Finds and removes all hyperlinks in an inline collection
        private void RemoveHyperlinksInInlines(ref int removed, InlineCollection inlines)
        {
            // The snapshot is required because inserting the replacement span and removing the
            // hyperlink change this collection while the loop runs.
            foreach (Inline inline in inlines.ToArray())
            {
                var hyperlink = inline as Hyperlink;
                if (hyperlink != null)
                {
                    // Same overlap test as FindHyperlinksInInlines, so exactly the links that
                    // EditHyperlink would count are removed.
                    if ((hyperlink.ContentStart.CompareTo(richTextBoxHTML.Selection.Start) <= 0 && hyperlink.ContentEnd.CompareTo(richTextBoxHTML.Selection.End) >= 0)
                        || richTextBoxHTML.Selection.Contains(hyperlink.ContentStart)
                        || richTextBoxHTML.Selection.Contains(hyperlink.ContentEnd))
                    {
                        // Replace the hyperlink by a span holding its inlines.

                        inlines.InsertAfter(hyperlink, ConvertHyperlinkToSpan(hyperlink));
                        // The span was inserted right after the hyperlink, so removing the
                        // hyperlink leaves the text at its old place.
                        inlines.Remove(hyperlink);

                        removed++;
                    }
                }
                // Spans of any kind, including Bold and Italic, are searched too, so links nested
                // inside formatting are removed as well.
                var span = inline as Span;
                if (span != null)
                {
                    // Recursion
                    RemoveHyperlinksInInlines(ref removed, span.Inlines);
                }
            }
        }

        /// <summary>
        /// Builds a plain Span from a snapshot of the link's inlines; NavigateUri and Tag are not
        /// carried over, which is what turns the text back into ordinary text.
        /// </summary>
        private Inline ConvertHyperlinkToSpan(Hyperlink link)
        {
            Span newSpan = new Span();
            newSpan.Inlines.AddRange(link.Inlines.ToArray());
            return newSpan;
        }

        // Remove the hyperlink (if any) on the selected text
        private void RemoveHyperlink()
        {
            // A message appears only when the count stays zero, meaning no link touched the
            // selection.
            if (RemoveHyperlinksInSelection() == 0)
                MessageBox.Show((string)FindResource("hyperlinkNoLinksSelected"), (string)FindResource("hyperlinkRemove"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        #endregion

        #region Spell Checker

        // Remove previous suggested spelling fixes on the context menu
        private void RemoveOldSpellingSuggestionsMenuItems()
        {
            // Spelling suggestions are always appended at the end of the menu by
            // AppendSpellingSuggestions, so removing trailing items back to
            // separatorSpellingSuggestions removes exactly the previous suggestions; the loop
            // depends on that separator staying in the menu.
            var items = richTextBoxHTML.ContextMenu.Items;

            while (((Control)items[items.Count - 1]).Name != separatorSpellingSuggestions.Name)
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        // Add in suggested spelling fixes on the context menu
        private void AppendSpellingSuggestions()
        {
            Visibility vis = Visibility.Collapsed;

            // Looks up the spelling error at the caret, not over the selection; null means the
            // caret is not on a misspelled word.
            SpellingError error = richTextBoxHTML.GetSpellingError(richTextBoxHTML.CaretPosition);
            if (error != null)
            {
                foreach (string suggestion in error.Suggestions)
                {
                    MenuItem item = new MenuItem();
                    item.Header = suggestion;
                    // The built-in CorrectSpellingError command, with the suggestion as its
                    // parameter and the RichTextBox as its target, replaces the misspelled word
                    // when the item is clicked.
                    item.Command = EditingCommands.CorrectSpellingError;
                    item.CommandParameter = suggestion;
                    item.CommandTarget = richTextBoxHTML;
                    item.FontWeight = FontWeights.Bold;

                    richTextBoxHTML.ContextMenu.Items.Add(item);

                    // The separator and the Ignore All item become visible only when at least one
                    // suggestion was added; an error with no suggestions leaves both collapsed.
                    vis = Visibility.Visible;
                }
            }

            separatorSpellingSuggestions.Visibility = vis;
            menuItemSpellingIgnoreAll.Visibility = vis;
        }

        #endregion

        #region Remove Direct Formats

        // Ask for confirmation and remove direct formatting on this selection. 
        private void RemoveDirectFormatsInSelection()
        {
            // Cancel or closing the box leaves the document unchanged.
            if (MessageBox.Show((string)FindResource("removeDirectFormats"), (string)FindResource("removeDirectFormatsTitle"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                RemoveDirectFormatsInBlocks(richTextBoxHTML.Document.Blocks);
            }
        }

        // Finds and removes direct formats in a list. 
        private void RemoveDirectFormatsInList(List list)
        {
            foreach (ListItem item in list.ListItems.ToArray())
            {
                RemoveDirectFormatsInBlocks(item.Blocks);
            }
        }

        // Finds and removes direct formats from a block collection. 
        private void RemoveDirectFormatsInBlocks(BlockCollection blocks)
        {
            // A snapshot again, and the same overlap test as for hyperlinks, so only blocks
            // touching the selection are cleared.
            foreach (Block block in blocks.ToArray())
            {
                if ((block.ContentStart.CompareTo(richTextBoxHTML.Selection.Start) <= 0 && block.ContentEnd.CompareTo(richTextBoxHTML.Selection.End) >= 0)
                    || richTextBoxHTML.Selection.Contains(block.ContentStart)
                    || richTextBoxHTML.Selection.Contains(block.ContentEnd))
                {
                    // Clear paragraph styles
                    block.SetValue(Block.TextAlignmentProperty, DependencyProperty.UnsetValue);
                    block.SetValue(Block.MarginProperty, DependencyProperty.UnsetValue);

                    // Clear fonts
                    block.SetValue(TextElement.ForegroundProperty, DependencyProperty.UnsetValue);
                    // Setting UnsetValue clears the local value, so the block falls back to what
                    // it inherits from its parent or from the RichTextBox defaults set by
                    // LoadTypographySettings.
                    block.SetValue(TextElement.FontFamilyProperty, DependencyProperty.UnsetValue);
                    block.SetValue(TextElement.FontSizeProperty, DependencyProperty.UnsetValue);
                    block.SetValue(TextElement.FontWeightProperty, DependencyProperty.UnsetValue);
                    block.SetValue(TextElement.FontStyleProperty, DependencyProperty.UnsetValue);
                    block.SetValue(Inline.TextDecorationsProperty, DependencyProperty.UnsetValue);

                    // The descent into inlines is not filtered by the selection, so every inline
                    // of a matched paragraph is cleared.
                    if (block as Paragraph != null)
                    {
                        RemoveDirectFormatsInInlines((block as Paragraph).Inlines);
                    }
                    if (block as List != null)
                    {
                        RemoveDirectFormatsInList((block as List));
                    }
                }
            }
        }

        // Finds and removes all direct formats in an inline collection
        private void RemoveDirectFormatsInInlines(InlineCollection inlines)
        {
            // Snapshot because replacing Bold or Italic elements changes this collection during
            // the loop.
            foreach (Inline inline in inlines.ToArray())
            {
                // Bold and Italic are replaced by plain spans, and the formats on the old element
                // are still cleared after it leaves the tree. The children moved into the new
                // span are then cleaned as well.
                if (inline is Bold)
                {
                    Span boldSpan = (Span)ConvertBoldToSpan((Bold)inline);
                    inlines.InsertAfter(inline, boldSpan);
                    inlines.Remove(inline);
                    RemoveDirectFormatsInInlines(boldSpan.Inlines);
                }

                if (inline is Italic)
                {
                    Span italicSpan = (Span)ConvertItalicToSpan((Italic)inline);
                    inlines.InsertAfter(inline, italicSpan);
                    inlines.Remove(inline);
                    RemoveDirectFormatsInInlines(italicSpan.Inlines);
                }

                // A hyperlink keeps its link; only the formatting of its inner inlines and its own
                // font properties are cleared.
                if (inline is Hyperlink)
                {
                    RemoveDirectFormatsInInlines(((Hyperlink)inline).Inlines);
                }

                // Clear fonts
                inline.SetValue(TextElement.ForegroundProperty, DependencyProperty.UnsetValue);
                inline.SetValue(TextElement.FontFamilyProperty, DependencyProperty.UnsetValue);
                inline.SetValue(TextElement.FontSizeProperty, DependencyProperty.UnsetValue);
                inline.SetValue(TextElement.FontWeightProperty, DependencyProperty.UnsetValue);
                inline.SetValue(TextElement.FontStyleProperty, DependencyProperty.UnsetValue);
                inline.SetValue(Inline.TextDecorationsProperty, DependencyProperty.UnsetValue);
            }
        }

        /// <summary>
        /// A plain Span carries no implicit bold weight, so putting it in place of the Bold element
        /// removes the weight while keeping the text.
        /// </summary>
        private Inline ConvertBoldToSpan(Bold bold)
        {
            Span newSpan = new Span();
            newSpan.Inlines.AddRange(bold.Inlines.ToArray());
            return newSpan;
        }

        /// <summary>
        /// Same as ConvertBoldToSpan, for the italic style.
        /// </summary>
        private Inline ConvertItalicToSpan(Italic italic)
        {
            Span newSpan = new Span();
            newSpan.Inlines.AddRange(italic.Inlines.ToArray());
            return newSpan;
        }

        #endregion

        #region Indent & Decrease

        /// <summary>
        /// Changes the indentation
        /// </summary>
        /// <param name="change">Number of pixels to change by</param>
        private void ChangeIndent(int change)
        {
            // If the selection has no single margin (GetPropertyValue returns UnsetValue when
            // blocks differ), left starts at 0 and the other sides stay NaN.
            double left = 0;
            double top = double.NaN;
            double right = double.NaN;
            double bottom = double.NaN;

            var margin = richTextBoxHTML.Selection.GetPropertyValue(Block.MarginProperty);

            // The top, right and bottom values are copied unchanged; only a NaN left value is
            // replaced by 0 before the step is added.
            if (margin is Thickness)
            {
                Thickness thickness = (Thickness)margin;
                if (!double.IsNaN(thickness.Left))
                    left = thickness.Left;
                top = thickness.Top;
                bottom = thickness.Bottom;
                right = thickness.Right;
            }

            // Clamped to 0 to 400: a left margin of 30 plus 20 gives 50, 390 plus 20 gives 400,
            // and 10 minus 20 gives 0.
            left += change;
            if (left < 0) left = 0;
            if (left > 400) left = 400;

            ApplyPropertyValueToSelectedText(Block.MarginProperty, new Thickness(left, top, right, bottom));
        }

        #endregion

        #region Event Handlers

        #region Commands

        // Handles the indent command
        private void CommandIncreaseIndentExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Each step is 20 pixels; the decrease handler below uses -20.
            ChangeIndent(20);
        }

        // Handles the decrease indent command
        private void CommandIncreaseDecreaseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ChangeIndent(-20);
        }

        #endregion

        // Handles selection changed on editor
        private void richTextBoxHTML_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Deferred through QueueUpdateToolbar, so a burst of selection changes, such as while
            // dragging, leads to one toolbar refresh.
            QueueUpdateToolbar();
        }

        // Handles a font family combobox change
        private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change with no added item, such as the combo box being cleared by
            // UpdateSelectedFontFamily, applies nothing.
            if (e.AddedItems.Count == 1)
            {
                // When UpdateSelectedFontFamily sets SelectedItem to the selection's current
                // family, this handler fires too; the comparison below then finds equal values and
                // does not reapply the family.
                object value = richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontFamilyProperty);
                if (value == DependencyProperty.UnsetValue)
                    value = null;
                var newValue = e.AddedItems[0];
                // Value comparison: the value is applied only when it differs from the current
                // selection value.
                if (!object.Equals(newValue, value))
                {
                    ApplyPropertyValueToSelectedText(TextElement.FontFamilyProperty, newValue);
                }
            }
        }

        // Handles a font size combobox change
        private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 1)
            {
                // The comparison below keeps the toolbar refresh from UpdateSelectedFontSize from
                // reapplying the size it has just shown.
                object value = richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontSizeProperty);
                if (value == DependencyProperty.UnsetValue)
                    value = null;
                var newValue = e.AddedItems[0];
                // Same value comparison as for the font family, so a size equal to the current
                // size is not applied again.
                if (!object.Equals(newValue, value))
                {
                    ApplyPropertyValueToSelectedText(TextElement.FontSizeProperty, newValue);
                }
            }
        }

        // Handles the Loaded event of the UserControl
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The toolbar update is queued before the combo box handlers are attached, so it runs,
            // and sets the combo boxes, only after these handlers exist.
            QueueUpdateToolbar();

            comboBoxFontSize.SelectionChanged += new SelectionChangedEventHandler(comboBoxFontSize_SelectionChanged);
            comboBoxFontFamily.SelectionChanged += new SelectionChangedEventHandler(comboBoxFontFamily_SelectionChanged);
        }

        // Handles the opening of the context menu
        private void richTextBoxHTML_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The size and family submenus are built once and then only get their check marks
            // refreshed; the old spelling items must be removed before the new ones are appended.
            CreateMenuItemsFontSize();
            UpdateMenuItemsFontSize();
            CreateMenuItemsFontFamily();
            UpdateMenuItemsFontFamily();
            UpdateMenuItemsTextFormat();
            UpdateMenuItemsTextAlignment();
            RemoveOldSpellingSuggestionsMenuItems();
            AppendSpellingSuggestions();

            // Extract keyword button
            this.menuItemExtractKeyword.Visibility = NGUI.BoolToVisibilty(this.ShowExtractKeyword);

            // Checked items
            this.menuWhiteOnBlack.IsChecked = this.WhiteOnBlack;
            this.menuSpellCheck.IsChecked = this.SpellCheck;
        }

        // Handles the Alignment in the context menu
        private void menuItemAlign_Click(object sender, RoutedEventArgs e)
        {
            // The alignment value is carried in each submenu item's Tag; a click whose source is
            // not a MenuItem with a TextAlignment tag does nothing.
            MenuItem item = e.OriginalSource as MenuItem;

            if (item != null && item.Tag is TextAlignment)
            {
                ApplyPropertyValueToSelectedText(Block.TextAlignmentProperty, (TextAlignment)item.Tag);
            }
        }

        // Handles the font family changes in the context menu
        private void menuItemFontFamilies_Click(object sender, RoutedEventArgs e)
        {
            object value = richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontFamilyProperty);
            if (value == DependencyProperty.UnsetValue)
                value = null;
            // The header holds the FontFamily object put there by CreateMenuItemsFontFamily.
            var newValue = ((System.Windows.Controls.MenuItem)e.OriginalSource).Header;
            if (newValue != value)
            {
                ApplyPropertyValueToSelectedText(TextElement.FontFamilyProperty, newValue);
            }
        }

        // Handles the font size changes in the context menu
        private void menuItemFontSizes_Click(object sender, RoutedEventArgs e)
        {
            object value = richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontSizeProperty);
            if (value == DependencyProperty.UnsetValue)
                value = null;
            // The header holds the double put there by CreateMenuItemsFontSize.
            var newValue = ((System.Windows.Controls.MenuItem)e.OriginalSource).Header;
            if (newValue != value)
            {
                ApplyPropertyValueToSelectedText(TextElement.FontSizeProperty, newValue);
            }
        }

        #region Fonts & Indent

        // Updates the menu items with the current font size
        private void UpdateMenuItemsFontSize()
        {
            object value = richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontSizeProperty);

            foreach (System.Windows.Controls.MenuItem i in menuItemFontSizes.Items)
            {
                // Header is a boxed double and Equals compares values, so 12.0 matches 12.0;
                // UnsetValue from a mixed selection matches no item and leaves all of them
                // unchecked.
                i.IsChecked = i.Header.Equals(value);
            }
        }

        // Updates the menu items with the current font family
        private void UpdateMenuItemsFontFamily()
        {
            object texteFontFamily = this.richTextBoxHTML.Selection.GetPropertyValue(TextElement.FontFamilyProperty);

            foreach (System.Windows.Controls.MenuItem i in menuItemFontFamilies.Items)
            {
                // A FontFamily header is compared with Equals to the selection's family; a mixed
                // selection returns UnsetValue and checks nothing.
                i.IsChecked = i.Header.Equals(texteFontFamily); ;
            }
        }

        // Creates the menu (only once)
        private void CreateMenuItemsFontSize()
        {
            // Filled only while the submenu is empty, so the items are created on the first
            // context-menu opening and reused afterwards.
            if (menuItemFontSizes.Items.Count == 0)
            {
                foreach (var item in FontSizes)
                {
                    var newItem = new System.Windows.Controls.MenuItem();
                    newItem.Header = item;
                    menuItemFontSizes.Items.Add(newItem);
                }
            }
        }

        // Creates the menu (only once)
        private void CreateMenuItemsFontFamily()
        {
            // Same one-time fill as for sizes, using FontFamilies as it stands at the first
            // opening.
            if (menuItemFontFamilies.Items.Count == 0)
            {
                foreach (var item in FontFamilies)
                {
                    var newItem = new System.Windows.Controls.MenuItem();
                    newItem.Header = item;
                    menuItemFontFamilies.Items.Add(newItem);
                }
            }
        }

        // Updates the menu item based on the value of the editor
        private void UpdateMenuItemsTextFormat()
        {
            // Same rules as the toolbar's toggle buttons, applied to the context-menu items.
            UpdateItemCheckedState(menuItemBold, TextElement.FontWeightProperty, FontWeights.Bold);
            UpdateItemCheckedState(menuItemItalic, TextElement.FontStyleProperty, FontStyles.Italic);
            UpdateItemCheckedState(menuItemUnderline, Inline.TextDecorationsProperty, TextDecorations.Underline);
        }

        // Updates the menu item based on the value of the editor
        private void UpdateMenuItemsTextAlignment()
        {
            // Each alignment item's Tag is its expected TextAlignment, so one loop checks the item
            // matching the selection's alignment.
            foreach (System.Windows.Controls.MenuItem i in menuItemAlign.Items)
            {
                UpdateItemCheckedState(i, Block.TextAlignmentProperty, i.Tag);
            }
        }

        #endregion

        // Queues an update of the toolbar to take place when the UI thread is idle
        private void richTextBoxHTML_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The toolbar refresh is queued while the notification is raised at once, so listeners
            // see every change without waiting for idle time.
            QueueUpdateToolbar();

            // Notify text changed
            this.RaiseEvent(new RoutedEventArgs(TextChangedEvent, this));
        }

        // Handles the edit hyperlink command
        private void CommandEditHyperlinkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            EditHyperlink();
        }

        // Handles the command for removing a hyperlink
        private void CommandRemoveHyperlinkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveHyperlink();
        }

        // Handles shortcuts
        private void richTextBoxHTML_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // To refresh toolbar content on some keyboard shortcuts
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
            {
                QueueUpdateToolbar();
            }

            // Only the exact modifier combinations are handled: Ctrl+Shift+Return matches neither
            // branch.
            if (!AcceptsReturn)
            {
                if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // ctrl+return = paragraph break
                    this.InsertParagraphBreak();
                }
                else if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // shift+return = inserts a line break
                    this.InsertLineBreak();
                }
            }
        }

        #endregion

        #region Various commands

        /// <summary>
        /// Inserts a LF line break
        /// </summary>
        private void InsertLineBreak()
        {
            try
            {
                // After the break is inserted, the caret is moved forward to the next insertion
                // position; any exception is swallowed, leaving the document as the failing call
                // left it.
                this.richTextBoxHTML.CaretPosition.InsertLineBreak();
                this.richTextBoxHTML.CaretPosition = this.richTextBoxHTML.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Inserts a CRLF paragraph break
        /// </summary>
        private void InsertParagraphBreak()
        {
            try
            {
                // Same pattern as InsertLineBreak, splitting the paragraph instead of adding a
                // line break inside it.
                this.richTextBoxHTML.CaretPosition.InsertParagraphBreak();
                this.richTextBoxHTML.CaretPosition = this.richTextBoxHTML.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Inserts a special character
        /// </summary>
        private void InsertSpecialChar(string specialchar)
        {
            try
            {
                // We need to do this, otherwise we're appending our char after the insertion position and not
                // at the end of it
                this.richTextBoxHTML.CaretPosition = this.richTextBoxHTML.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
                // The text goes into the run at the caret, taking on that run's formatting;
                // exceptions are swallowed and nothing is inserted.
                this.richTextBoxHTML.CaretPosition.InsertTextInRun(specialchar);
            }
            catch (Exception)
            {
            }
        }

        private void UpdateAcceptsReturn()
        {
            // The resource key depends on AcceptsReturn, so the menu shows whichever key
            // combination currently produces a paragraph break.
            this.menuInsertParagraphBreak.InputGestureText = (string)(Resources[(AcceptsReturn == true ? "gestureInsertParagraphBreakDefault" : "gestureInsertParagraphBreakAlt")]);
        }

        private void fontColor_SelectedColorChanged(Color obj)
        {
            // The selected colour is wrapped in a new brush and applied to the current selection.
            ApplyPropertyValueToSelectedText(TextElement.ForegroundProperty, new SolidColorBrush(obj));
        }

        /// <summary>
        /// Executed by the EditColor button
        /// </summary>
        private void CommandEditColorExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            System.Windows.Media.Color color = WindowEditColor.Show(Session, fontColor.SelectedColor);
            // Transparent is taken as no colour chosen, so the selection keeps its foreground.
            if (color!=System.Windows.Media.Colors.Transparent)
                ApplyPropertyValueToSelectedText(TextElement.ForegroundProperty, new SolidColorBrush(color));
        }

        /// <summary>
        /// Executed by the RemoveDirectFormats button
        /// </summary>
        private void CommandRemoveDirectFormatsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveDirectFormatsInSelection();
        }

        /// <summary>
        /// Executed by the ExtractKeyword button
        /// </summary>
        private void CommandExtractKeywordExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // If nothing is selected, we select the word at the caret
            if (this.richTextBoxHTML.Selection.IsEmpty)
            {
                // Both ends start at the caret and are pushed outwards until a space, comma,
                // period, CR or LF is reached, so only a caret without a selection is widened to a
                // word.
                TextPointer from = this.richTextBoxHTML.CaretPosition;
                TextPointer to = this.richTextBoxHTML.CaretPosition;

                // GetPositionAtOffset moves one symbol and returns null at the start of the
                // content, which skips the backward scan.
                var previous = from.GetPositionAtOffset(-1, LogicalDirection.Forward);
                if (previous != null)
                {
                    TextRange previousRange = new TextRange(previous, to);

                    // For example, with text "red apple," and the caret after "ap", the range
                    // grows "p", "ap", " ap" and stops, leaving from just before "a".
                    while (!(previousRange.Text.StartsWith(" ") || 
                            previousRange.Text.StartsWith(",") || 
                            previousRange.Text.StartsWith(".") || 
                            previousRange.Text.StartsWith("\r") ||
                            previousRange.Text.StartsWith("\n")) )
                    {
                        from = previous;
                        previous = from.GetPositionAtOffset(-1, LogicalDirection.Forward);

                        if (previous == null)
                            break;

                        previousRange = new TextRange(previous, to);
                    }
                }

                // The forward scan works the same way: in the same example the range grows until
                // it ends with ",", leaving to just before the comma, so "apple" is selected.
                var next = to.GetPositionAtOffset(1, LogicalDirection.Forward);
                if (next != null)
                {
                    TextRange nextRange = new TextRange(from, next);
                    while (!(nextRange.Text.EndsWith(" ") ||
                            nextRange.Text.EndsWith(",") ||
                            nextRange.Text.EndsWith(".") ||
                            nextRange.Text.EndsWith("\r") ||
                            nextRange.Text.EndsWith("\n")) )
                    {
                        to = next;
                        next = to.GetPositionAtOffset(1, LogicalDirection.Forward);

                        if (next == null)
                            break;

                        nextRange = new TextRange(from, next);
                    }
                }

                // Select the current word
                this.richTextBoxHTML.Selection.Select(from, to);
            }

            // Raised whether the selection was given by the user or widened above.
            this.RaiseEvent(new RoutedEventArgs(ExtractKeywordEvent));
        }

        /// <summary>
        /// Executed when menuWhiteOnBlack is clicked
        /// </summary>
        private void menuWhiteOnBlack_Click(object sender, RoutedEventArgs e)
        {
            // The property callback runs UpdateWhiteOnBlack, so the background switches at once.
            this.WhiteOnBlack = !this.WhiteOnBlack;
        }

        /// <summary>
        /// Executed when menuSpellCheck is clicked
        /// </summary>
        private void menuSpellCheck_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the SpellCheck setter, which changes the shared flag and this editor's
            // RichTextBox.
            this.SpellCheck = !this.SpellCheck;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Focus the editor
        /// </summary>
        public void SetFocus()
        {
            this.richTextBoxHTML.Focus();
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Only the typography settings-saved manager is handled, by reloading the fonts;
            // returning false reports any other event as not handled.
            if (managerType == typeof(SettingsSavedEventManager<NGPluginTypographySettings>))
            {
                LoadTypographySettings();
                return true;
            }
            else
                return false;
        }

        #endregion

        #region Insert commands

        private void CommandInsertLineBreakExecuted(object sender, ExecutedRoutedEventArgs e) { InsertLineBreak(); }
        private void CommandInsertParagraphBreakExecuted(object sender, ExecutedRoutedEventArgs e) { InsertParagraphBreak(); }

        /// <summary>
        /// U+00A0 is the no-break space.
        /// </summary>
        private void CommandInsertProtectedSpaceExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("\u00A0"); }

        private void CommandInsertDashExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("–"); }

        private void CommandInsertEllipsisExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("…"); }

        private void CommandInsertInsertBeginQuoteExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("„"); }

        private void CommandInsertInsertEndQuoteExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("“"); }

        private void CommandInsertRightFacingChevronsExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("»"); }
        private void CommandInsertLeftFacingChevronsExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("«"); }

        private void CommandInsertCopyrightExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("©"); }

        private void CommandInsertMultiplicationExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("×"); }
        private void CommandInsertDivisionExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("÷"); }

        private void CommandInsertOneQuarterExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("¼"); }
        private void CommandInsertOneHalfExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("½"); }
        private void CommandInsertThreeQuartersExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("¾"); }

        private void CommandInsertArrowLeftExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("←"); }
        private void CommandInsertArrowUpExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("↑"); }
        private void CommandInsertArrowRightExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("→"); }
        private void CommandInsertArrowDownExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("↓"); }
        private void CommandInsertArrowLeftRightExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("↔"); }
        private void CommandInsertArrowUpDownExecuted(object sender, ExecutedRoutedEventArgs e) { InsertSpecialChar("↕"); }

        #endregion

        #region Paste Plain Text

        private void CommandPastePlainTextExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Only the Unicode text format is read, so formatting from the clipboard is
                // dropped; clipboard exceptions are swallowed and nothing is pasted.
                InsertText(Clipboard.GetText(TextDataFormat.UnicodeText));
            }
            catch { }
        }

        private void InsertText(string text)
        {
            // Null or empty text returns before the change block opens, so nothing is grouped or
            // changed.
            if (String.IsNullOrEmpty(text))
                return;

            // BeginChange and EndChange group the deletion and the insertion into one change block
            // of the RichTextBox.
            richTextBoxHTML.BeginChange();
            // Selected text is deleted first, so the pasted text replaces it.
            if (richTextBoxHTML.Selection.Text != String.Empty)
            {
                richTextBoxHTML.Selection.Text = String.Empty;
            }

            // The marker is made with forward direction at the caret, so it ends up after the
            // inserted text and the caret is placed there.
            TextPointer marker = richTextBoxHTML.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
            richTextBoxHTML.CaretPosition.InsertTextInRun(text);
            richTextBoxHTML.CaretPosition = marker;
            richTextBoxHTML.EndChange();

            // Focus returns to the editor, since the command may have come from the toolbar or a
            // menu.
            Keyboard.Focus(richTextBoxHTML);
        }

        private void CommandBindingPastePlain_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // If the clipboard throws, CanExecute is never set and keeps its default of false.
                e.CanExecute = Clipboard.ContainsText(TextDataFormat.UnicodeText);
            }
            catch { }
        }

        #endregion

        #region Insert Lorem

        private void CommandInsertLoremIpsumExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The generated text goes through the same insertion path as plain-text paste.
            InsertText(GenerateLoremIpsum());
        }

        private string GenerateLoremIpsum()
        {
            Random random = new Random();
            // Random.Next excludes the upper bound, so 5 to 9 sentences are generated.
            int paragraphs = random.Next(5, 10);
            string[] words = "a,ac,adipiscing,aliquam,amet,at,auctor,augue,bibendum,consectetur,curabitur,dapibus,dictum,dolor,donec,duis,elit,etiam,eu,faucibus,felis,fermentum,iaculis,in,ipsum,lacinia,laoreet,leo,libero,ligula,lorem,magna,mattis,mauris,mi,mollis,morbi,nam,nec,neque,nibh,nisi,non,nulla,nunc,nunc,pellentesque,placerat,porttitor,pretium,quam,quis,scelerisque,sed,sit,suscipit,suspendisse,tempor,tortor,ullamcorper,ut,vehicula,vel,velit,vitae".Split(",".ToCharArray());
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            int lastWord = -1;

            for (int p = 0; p < paragraphs; p++)
            {
                // Between 7 and 14 words per sentence.
                int numWords = random.Next(7, 15);

                for (int n = 0; n < numWords; n++)
                {
                    // Punctuation
                    if (n > 3 && n < (numWords - 2))
                    {
                        // With numWords = 10, the words at n = 4 to 7 may get a comma before them,
                        // each with a one-in-four chance; the comma is appended before the space,
                        // so it ends the previous word.
                        if (random.Next(4) == 0)
                        {
                            result.Append(",");
                        }
                    }
                    // Space between words
                    if (n > 0) 
                        result.Append(" ");

                    int word = random.Next(words.Length);
                    // Redraws until the word differs from the previous one, so no word appears
                    // twice in a row, even across sentences.
                    while (word == lastWord)
                        word = random.Next(words.Length);

                    lastWord = word;

                    string thisWord = words[word];
                    if (n == 0)
                        thisWord = thisWord.Substring(0, 1).Trim().ToUpper() + thisWord.Substring(1);

                    result.Append(thisWord);
                }

                // Each sentence ends with ". " and no line break, so the whole result is one block
                // of text with a trailing space.
                result.Append(". ");
            }

            return result.ToString();
        }

        #endregion
    }
}
