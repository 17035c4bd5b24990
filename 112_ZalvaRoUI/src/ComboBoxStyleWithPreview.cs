/*
 * Combo box of server styles, each NGStyle wrapped in a ComboBoxItemStyleContainer that carries a
 * preview image path. Setting Session or URLStyles runs Load, which builds a new NGStyleController
 * for that pair and queues a load. The load callback rebuilds Items and applies the UID remembered
 * in selectedUID again. SelectedUID and SelectedStyle unwrap the selected container, so callers
 * get styles rather than containers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ZalvaRo.UI
{
    public class ComboBoxStyleWithPreview : ComboBox
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ComboBoxStyleWithPreview),
            new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ComboBoxStyleWithPreview)s).Load(); }));

        /// <summary>
        /// Each change of either property replaces styleController with a new one for the current
        /// Session and URL.
        /// </summary>
        public static readonly DependencyProperty URLStylesProperty = DependencyProperty.Register("URLStyles", typeof(string), typeof(ComboBoxStyleWithPreview),
            new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ComboBoxStyleWithPreview)s).Load(); }));

        /// <summary>
        /// Controller from the most recent Load; each container reads its ServerPath to build the
        /// preview path.
        /// </summary>
        private NGStyleController styleController;
        private string selectedUID;
        private NGStyle styleNone;

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [Category("Common Properties")]
        public string URLStyles
        {
            get { return (string)GetValue(URLStylesProperty); }
            set { SetValue(URLStylesProperty, value); }
        }

        public string SelectedUID
        {
            get
            {
                // No selection and the none entry, whose UID is empty, both return an empty
                // string.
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

        [Category("Common Properties")]
        public string CaptionNone
        {
            // Load reads this caption when the items are rebuilt, so it must be set before the
            // load callback runs to include or leave out the none entry.
            get { return styleNone.Caption; }
            set { styleNone.Caption = value; }
        }

        public NGStyle SelectedStyle
        {
            get
            {
                // Null when nothing is selected or the selected item is not a container.
                ComboBoxItemStyleContainer container = this.SelectedItem as ComboBoxItemStyleContainer;
                if (container != null)
                {
                    return container.Item;
                }
                return null;
            }
        }

        static ComboBoxStyleWithPreview()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxStyleWithPreview), new FrameworkPropertyMetadata(typeof(ComboBoxStyleWithPreview)));
        }

        public ComboBoxStyleWithPreview()
        {
            styleNone = new NGStyle();
            styleNone.UID = "";
        }

        private void Load()
        {
            if (Session != null && URLStyles != null)
            {
                styleController = new NGStyleController(Session, URLStyles);
                styleController.QueueLoadStyleCollectionFromServer((Dictionary<string, NGStyleCollection> r) =>
                {
                    Items.Clear();
                    // An empty CaptionNone leaves out the none entry. The first loaded style then
                    // sits at index 0, and a SelectedUID of "" matches nothing.
                    if (CaptionNone != "")
                    {
                        Items.Add(new ComboBoxItemStyleContainer(styleController, styleNone));
                    }
                    foreach (NGStyleCollection styleCollection in r.Values)
                    {
                        foreach (NGStyle style in styleCollection.Items.Values)
                        {
                            Items.Add(new ComboBoxItemStyleContainer(styleController, style));
                        }
                    }
                    UpdateSelectedUID();
                }, null);
            }
        }

        private void UpdateSelectedUID()
        {
            if (Session != null && URLStyles != null && selectedUID != null)
            {
                // Stops at the first container with a matching UID; with no match the current
                // selection is kept.
                foreach (ComboBoxItemStyleContainer container in Items)
                {
                    if (container.Item.UID == selectedUID)
                    {
                        SelectedItem = container;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read-only item holder exposing a caption, a preview path and the wrapped style.
    /// </summary>
    public class ComboBoxItemStyleContainer
    {
        private string preview;
        private string caption;
        private NGStyle item;

        public string Preview
        {
            get { return preview; }
        }

        public string Caption
        {
            get { return caption; }
        }

        public NGStyle Item
        {
            get { return item; }
        }

        public ComboBoxItemStyleContainer(NGStyleController styleController, NGStyle item)
        {
            // Caption and preview path are read once here, so a later change to the style's
            // caption or preview does not reach the container. The preview path is the
            // controller's ServerPath joined with the style's Preview by NG.CombinePathsUnix.
            caption = item.Caption;
            preview = NG.CombinePathsUnix(styleController.ServerPath, item.Preview);
            this.item = item;
        }
    }
}
