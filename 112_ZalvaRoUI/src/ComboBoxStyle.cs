/*
 * Combo box of NGStyle objects loaded through an NGStyleController, with a none entry first.
 * Setting Session or StyleController runs Load, which needs both to be set. The controller's
 * callback rebuilds Items and applies the remembered UID again. SelectedUID stores the requested
 * UID in selectedUID, so a value set before loading finishes is applied when the items arrive, and
 * a value set later is applied at once.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using ZalvaRo.UI;

namespace ZalvaRo.UI
{
    public class ComboBoxStyle : ComboBox
    {
        /// <summary>
        /// Each change of Session or StyleController queues its own load; setting both queues two,
        /// and each callback rebuilds the list.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ComboBoxStyle),
            new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ComboBoxStyle)s).Load(); }));

        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(ComboBoxStyle),
            new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ComboBoxStyle)s).Load(); }));

        public static readonly DependencyProperty ItemPictureProperty = DependencyProperty.Register("ItemPicture", typeof(ImageSource), typeof(ComboBoxStyle),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty ItemPictureNoneProperty = DependencyProperty.Register("ItemPictureNone", typeof(ImageSource), typeof(ComboBoxStyle),
            new UIPropertyMetadata(null));

        /// <summary>
        /// UID last requested through SelectedUID. It stays null until first set, and while null
        /// UpdateSelectedUID selects nothing.
        /// </summary>
        private string selectedUID;
        /// <summary>
        /// Placeholder for no style, with an empty UID. It is the first item after every load, so
        /// setting SelectedUID to "" selects it.
        /// </summary>
        private NGStyle styleNone;

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [Category("Common Properties")]
        public string CaptionNone
        {
            // Edits the placeholder's caption directly, so it works both before and after loading.
            get { return styleNone.Caption; }
            set { styleNone.Caption = value; }
        }

        [Category("Common Properties")]
        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }

        [Category("Common Properties")]
        public ImageSource ItemPicture
        {
            get { return (ImageSource)GetValue(ItemPictureProperty); }
            set { SetValue(ItemPictureProperty, value); }
        }

        [Category("Common Properties")]
        public ImageSource ItemPictureNone
        {
            get { return (ImageSource)GetValue(ItemPictureNoneProperty); }
            set { SetValue(ItemPictureNoneProperty, value); }
        }

        public string SelectedUID
        {
            get
            {
                // No selection and the none entry both give an empty string.
                if (SelectedStyle == null)
                {
                    return "";
                }
                return SelectedStyle.UID;
            }
            set
            {
                selectedUID = value;
                UpdateSelectedUID();
            }
        }

        public NGStyle SelectedStyle
        {
            get
            {
                return this.SelectedItem as NGStyle;
            }
        }

        public ComboBoxStyle()
        {
            styleNone = new NGStyle();
            styleNone.UID = "";
        }

        static ComboBoxStyle()
        {
            // Makes the theme look up a default style keyed by this type rather than by ComboBox.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxStyle), new FrameworkPropertyMetadata(typeof(ComboBoxStyle)));
        }

        private void Load()
        {
            if (Session != null && StyleController != null)
            {
                // The list is cleared and refilled inside the callback, so the old items remain
                // until the result arrives. Styles from every collection are added in the
                // dictionary's enumeration order.
                StyleController.QueueLoadStyleCollectionFromServer((Dictionary<string, NGStyleCollection> r) => 
                {
                    Items.Clear();
                    Items.Add(styleNone);
                    foreach (NGStyleCollection styleCollection in r.Values)
                    {
                        foreach (NGStyle style in styleCollection.Items.Values)
                        {
                            Items.Add(style);
                        }
                    }
                    UpdateSelectedUID();
                }, null);
            }
        }

        private void UpdateSelectedUID()
        {
            if (Session != null && StyleController != null && selectedUID != null)
            {
                // Without a break, the last item with a matching UID is selected. With no match
                // the current selection is kept.
                foreach (NGStyle style in Items)
                {
                    if (style.UID == selectedUID)
                    {
                        SelectedItem = style;
                    }
                }
            }
        }
    }
}
