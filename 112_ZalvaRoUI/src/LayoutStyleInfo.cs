/*
 * Shows the details of one layout style. When LayoutStyle changes, the control asks the session's
 * layout style controller to queue a server load. On success, it fills the caption, summary and
 * layout type text and gives the style's substyles to two list boxes, preselecting the stored
 * substyle and palette. Picking a substyle updates the subline and preview image, selects the same
 * item in the palette list and writes the id back to LayoutStyle; picking a palette writes
 * SelectedPaletteId. Template parts are looked up in OnApplyTemplate, so the load callback and
 * selection handlers expect the template to be applied first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class LayoutStyleInfo : Control
    {
        /// <summary>
        /// The template part fields stay null until OnApplyTemplate looks them up by name.
        /// </summary>
        Canvas picker;
        ListBoxSubStyles listBoxSubstyles;
        ListBoxPalettes listBoxPalettes;

        WebImage image;
        TextBlock subline;
        TextBlock caption;
        Run summary;
        Run layoutType;


        /// <summary>
        /// Horizontal position of the picker canvas; PlacePicker turns it into a left margin 10
        /// units smaller.
        /// </summary>
        [Category("Common Properties")]
        public double PickerOffset
        {
            get { return (double)GetValue(PickerOffsetProperty); }
            set { SetValue(PickerOffsetProperty, value); }
        }

        /// <summary>
        /// The callback calls PlacePicker, which reads picker; an offset set before the template
        /// is applied takes effect once the template is applied.
        /// </summary>
        public static readonly DependencyProperty PickerOffsetProperty =
            DependencyProperty.Register("PickerOffset", typeof(double), typeof(LayoutStyleInfo), new UIPropertyMetadata(0.0, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                ((LayoutStyleInfo)s).PlacePicker((double)e.NewValue);
            }));



        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(LayoutStyleInfo), new UIPropertyMetadata(null));



        [Category("Common Properties")]
        public NGLayoutStyle LayoutStyle
        {
            get { return (NGLayoutStyle)GetValue(LayoutStyleProperty); }
            set { SetValue(LayoutStyleProperty, value); }
        }

        /// <summary>
        /// The change callback gets both the new and the old style, but only the new style is used
        /// to start a load.
        /// </summary>
        public static readonly DependencyProperty LayoutStyleProperty =
            DependencyProperty.Register("LayoutStyle", typeof(NGLayoutStyle), typeof(LayoutStyleInfo), new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                ((LayoutStyleInfo)s).LayoutStyleChanged((NGLayoutStyle)e.NewValue, (NGLayoutStyle)e.OldValue);
            }));

        

        static LayoutStyleInfo()
        {
            // Makes the control look up its default style, and with it the template that supplies
            // the PART_ elements, by its own type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutStyleInfo), new FrameworkPropertyMetadata(typeof(LayoutStyleInfo)));
        }


        public LayoutStyleInfo()
        {
        }


        public LayoutStyleInfo(NGSession session)
            : this()
        {
            Session = session;
        }


        private void LayoutStyleChanged(NGLayoutStyle newStyle, NGLayoutStyle oldStyle)
        {
            // Reads Session, so Session must be set before LayoutStyle changes; results come back
            // through HandleLoadSuccess or HandleLoadError.
            Session.LayoutStyleController.QueueLoadStyleFromServer(newStyle, HandleLoadSuccess, HandleLoadError);
        }


        /// <summary>
        /// Builds the summary by appending optional parts. For example, Summary "Two columns",
        /// Responsive true and a non-empty InitialVersion give "Two columns", a space, the
        /// "responsive" text, a space, then the "initialVersion" format filled with the version.
        /// </summary>
        private void HandleLoadSuccess(NGLayoutStyle style)
        {
            caption.Text = style.Caption;
            
            string summaryStr = style.Summary;
            if (style.Responsive)
            {
                summaryStr += " " + (string)LanguageResources.Instance["responsive"];
            }

            if (style.InitialVersion != "")
            {
                summaryStr += " " + String.Format((string)LanguageResources.Instance["initialVersion"], style.InitialVersion);
            }

            summary.Text = summaryStr;

            // Looks up the layout for the style's type; if none is found the text is empty,
            // otherwise it is that layout's caption followed by a colon.
            layoutType.Text = Session.LayoutController[style.LayoutType] == null ? "" : Session.LayoutController[style.LayoutType].Caption + ":";

            // Both lists share the same substyle objects, which lets listBox_SelectionChanged
            // select a substyle item directly in the palette list.
            listBoxSubstyles.ItemsSource = style.Substyles.Values;
            listBoxPalettes.ItemsSource = style.Substyles.Values;

            // The palette id is read before the substyle is selected. That selection, through
            // listBox_SelectionChanged, selects the same item in the palette list, and the palette
            // handler can then overwrite LayoutStyle.SelectedPaletteId.
            string paletteId = style.SelectedPaletteId;
            SelectSubStyle(listBoxSubstyles, style.SelectedSubstyleId);
            SelectSubStyle(listBoxPalettes,  paletteId);
        }


        /// <summary>
        /// Looks the id up in LayoutStyle's substyles; if it is not found, the first list entry is
        /// selected instead.
        /// </summary>
        private void SelectSubStyle(ListBox listBox, string id)
        {
            if (LayoutStyle.Substyles.ContainsKey(id))
            {
                listBox.SelectedItem = LayoutStyle.Substyles[id];
                // Scrolls so the preselected item is visible in a long list.
                listBox.ScrollIntoView(listBox.SelectedItem);
            }
            else
            {
                listBox.SelectedIndex = 0;

            }
        }


        private void HandleLoadError(Exception error)
        {

        }


        /// <summary>
        /// Each part is fetched with a direct cast, so the template must provide elements of
        /// exactly these types under these names.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();


            picker              = (Canvas)GetTemplateChild("PART_Picker");
            listBoxSubstyles    = (ListBoxSubStyles)GetTemplateChild("PART_listboxSubstyle");
            listBoxPalettes     = (ListBoxPalettes)GetTemplateChild("PART_listboxPalette");

            image               = (WebImage)GetTemplateChild("PART_image");
            subline             = (TextBlock)GetTemplateChild("PART_subline");
            caption             = (TextBlock)GetTemplateChild("PART_caption");
            summary             = (Run)GetTemplateChild("PART_summary");
            layoutType          = (Run)GetTemplateChild("PART_type");


            listBoxSubstyles.SelectionChanged   += listBox_SelectionChanged;
            // The substyle list gets the session once, at template time.
            listBoxSubstyles.Session            = Session;

            listBoxPalettes.SelectionChanged    += listBoxPalettes_SelectionChanged;


            // Applies any PickerOffset that was set before the picker canvas existed.
            PlacePicker(PickerOffset);                        
        }


        /// <summary>
        /// Stores the chosen palette's id on LayoutStyle; nothing is written when the selection is
        /// cleared or LayoutStyle is null.
        /// </summary>
        void listBoxPalettes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NGLayoutSubstyle substyle = listBoxPalettes.SelectedItem as NGLayoutSubstyle;
            if (substyle != null)
            {
                if (LayoutStyle != null)
                {
                    LayoutStyle.SelectedPaletteId = substyle.Id;
                }
            }
        }


        /// <summary>
        /// Updates the subline text and preview image for the chosen substyle, then keeps the
        /// palette list and LayoutStyle in step.
        /// </summary>
        void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NGLayoutSubstyle substyle = listBoxSubstyles.SelectedItem as NGLayoutSubstyle;
            if (substyle != null)
            {
                subline.Text = String.Format((string)LanguageResources.Instance["selectedSubStyle"], substyle.Caption);
                image.Path = substyle.PreviewBigPath;
                // Selecting the same object in the palette list raises
                // listBoxPalettes_SelectionChanged, which writes SelectedPaletteId too.
                listBoxPalettes.SelectedItem = substyle;
                if (LayoutStyle != null)
                {
                    LayoutStyle.SelectedSubstyleId = substyle.Id;
                }
            }
        }


        /// <summary>
        /// Returns without effect before the template is applied; otherwise, for example, an offset
        /// of 25 gives a left margin of 15.
        /// </summary>
        private void PlacePicker(double offset)
        {
            if (picker == null)
            {
                return;
            }
            picker.Margin = new Thickness(offset - 10, 0, 0, 0);
        }
    }
}
