/*
 * Edits a collage paragraph: a uniform grid of TileDisplay tiles whose count follows the Size
 * property, filled by dragging pictures, pages and topics onto the scroll area. WriteToControls
 * sets Size first so that enough tiles exist, then restores each tile's mode and items from the
 * paragraph's XML Data. ReadFromControls turns the first Size.Total tiles back into XML, a compact
 * preview string, the border colour and the transition effect. Session must be set before tiles
 * are created, because each new tile copies it.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginParagraphCollageNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Changing Size rebuilds the grid through UpdateSize; the 1×1 default does not fire the
        /// callback, which is why the constructor calls UpdateSize itself.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(CollageSize), typeof(EditorControlDefault), new UIPropertyMetadata(new CollageSize { Columns = 1, Rows = 1 }, (s, e) => (s as EditorControlDefault).UpdateSize()));
        public CollageSize Size { get { return (CollageSize)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }

        /// <summary>
        /// Tiles are only ever added, never removed here: shrinking just collapses the surplus, so
        /// their contents survive a later grow.
        /// </summary>
        private void UpdateSize()
        {
            editGrid.Columns = Size.Columns;
            int currentItemCount = editGrid.Children.Count;
            // Adds Total − count + 1 tiles when that is not negative. From an empty grid with a
            // 2×2 size: 4 − 0 + 1 = 5 tiles, leaving one collapsed spare; with 6 children and
            // Total 4 nothing is added.
            for (int i = 0; i <= Size.Total - currentItemCount; i++)
            {
                TileDisplay gridItem = new TileDisplay() { Session = Session };
                editGrid.Children.Add(gridItem);
            }

            for (int i = 0; i < editGrid.Children.Count; i++)
            {
                // Tiles at index Total and beyond are collapsed, so a 3×2 size with 7 children
                // shows indices 0 to 5.
                editGrid.Children[i].Visibility = i < Size.Total ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public EditorControlDefault(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            // Session is assigned before UpdateSize so the first tiles receive it.
            Session = session;
            // Lets the XAML bindings resolve against this control's own properties.
            DataContext = this;

            UpdateSize();
        }

        /// <summary>
        /// Copies the editor state into the paragraph, which must be an NGPluginParagraphCollage.
        /// </summary>
        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphCollage par = paragraph as NGPluginParagraphCollage;
            par.Columns = Size.Columns;
            par.Rows = Size.Rows;

            // Data becomes a tiles root holding one tile element per visible tile, each with a
            // mode attribute and one item element per TileItem, the shape WriteToControls parses;
            // collapsed spare tiles are not stored.
            System.Xml.Linq.XElement tempData = new System.Xml.Linq.XElement("tiles");
            for (int i = 0; i < Size.Total; i++)
            {
                TileDisplay tile = editGrid.Children[i] as TileDisplay;
                System.Xml.Linq.XElement tileData = new System.Xml.Linq.XElement("tile", new System.Xml.Linq.XAttribute("mode", ZalvaRo.NG.EnumToString(tile.TileMode)));
                // Every item of the tile is written, even an empty one, since ToNode still yields
                // an item element without children; WriteToControls restores items by their order.
                for (int j = 0; j < tile.ItemCount; j++)
                {
                    tileData.Add(tile[j].ToNode());
                }
                tempData.Add(tileData);
            }
            par.Data = tempData.ToString();
            par.CellBorderColor = colorBorder.SelectedColor;
            par.PreviewData = GetPreviewData();

            // If neither radio button is checked, TransEffect keeps the value the paragraph
            // already had.
            if(radioLeftRight.IsChecked == true)
            {
                par.TransEffect = NGPluginParagraphCollage.TransEffects.LeftRight;
            }
            if (radioUpDown.IsChecked == true)
            {
                par.TransEffect = NGPluginParagraphCollage.TransEffects.UpDown;
            }
        }

        /// <summary>
        /// Builds the column count followed by one letter per visible tile: o, v, h, f for One,
        /// Vertical, Horizontal, Four. A 2×2 grid with those four modes in that order gives
        /// "2ovhf". A mode outside these four adds no letter.
        /// </summary>
        private string GetPreviewData()
        {
            StringBuilder preview = new StringBuilder();
            preview.Append(Size.Columns);
            for (int i = 0; i < Size.Total; i++)
            {
                switch ((editGrid.Children[i] as TileDisplay).TileMode)
                {
                    case TilePanel.TileModes.One: preview.Append('o'); break;
                    case TilePanel.TileModes.Vertical: preview.Append('v'); break;
                    case TilePanel.TileModes.Horizontal: preview.Append('h'); break;
                    case TilePanel.TileModes.Four: preview.Append('f'); break;
                }
            }
            return preview.ToString();
        }

        /// <summary>
        /// Restores the editor from the paragraph. Size is set first so UpdateSize creates enough
        /// tiles for the indices used below.
        /// </summary>
        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphCollage par = paragraph as NGPluginParagraphCollage;
            Size = new CollageSize { Columns = par.Columns, Rows = par.Rows };
            // With empty Data the tiles keep whatever they already hold.
            if (par.Data != "")
            {
                System.Xml.Linq.XElement tempData = System.Xml.Linq.XElement.Parse(par.Data);

                int index = 0;
                // Tile elements map to grid children in document order; a missing mode attribute
                // is read as an empty string and passed to StringToEnum with One as the default.
                foreach (System.Xml.Linq.XElement node in tempData.Elements("tile"))
                {
                    TileDisplay tile = editGrid.Children[index] as TileDisplay;
                    tile.TileMode = ZalvaRo.NG.StringToEnum(ZalvaRo.XElementExtension.SafeAttribute(node, "mode", ""), TilePanel.TileModes.One);

                    int itemCounter = 0;
                    foreach (System.Xml.Linq.XElement itemNode in node.Elements("item"))
                    {
                        // Items are placed by their position within the tile element, so the first
                        // item element fills slot 0.
                        tile[itemCounter] = new TileItem(itemNode);
                        itemCounter++;
                    }
                    index++;
                }
            }
            colorBorder.SelectedColor = par.CellBorderColor;
            switch (par.TransEffect)
            {
                case NGPluginParagraphCollage.TransEffects.LeftRight:
                    radioLeftRight.IsChecked = true;
                    break;
                case NGPluginParagraphCollage.TransEffects.UpDown:
                    radioUpDown.IsChecked = true;
                    break;
            }
        }

        private void SizeSelector_ItemClicked(object sender, RoutedEventArgs e)
        {
            // Closes the size drop-down after a size cell is clicked.
            dropDownButtonSize.IsOpen = false;
        }

        /// <summary>
        /// Offers only a Link effect; anything else is refused with None. A multi-object drag
        /// qualifies if any of its objects is a page or picture, a single-object drag only if it
        /// carries a topic.
        /// </summary>
        private void ScrollViewer_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            ZalvaRo.UI.DragDataMovableMulti multiObjects = e.Data.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            ZalvaRo.UI.DragDataMovable singleObject = e.Data.GetData(typeof(ZalvaRo.UI.DragDataMovable)) as ZalvaRo.UI.DragDataMovable;

            if (multiObjects != null)
            {
                foreach (ZalvaRo.NGObjectNamed droppedObject in multiObjects.MovedObjects)
                {
                    if ((droppedObject is ZalvaRo.NGPluginPage) || (droppedObject is ZalvaRo.NGPicture))
                    {
                        e.Effects = DragDropEffects.Link;
                    }
                }
            }
            if (singleObject != null)
            {
                if (singleObject.MovedObject is ZalvaRo.NGTopic)
                {
                    e.Effects = DragDropEffects.Link;
                }
            }
        }

        /// <summary>
        /// Returns the first TileItem with an empty PictureUID, scanning tiles in child order and
        /// each tile's items by index, or null when every item has a picture. Collapsed spare tiles
        /// are scanned too.
        /// </summary>
        private TileItem GetNextFreeTileItemDisplay()
        {
            foreach (UIElement element in editGrid.Children)
            {
                TileDisplay tile = element as TileDisplay;
                if (element != null)
                {
                    for (int i = 0; i < tile.ItemCount; i++)
                    {
                        if (tile[i].PictureUID == "")
                        {
                            return tile[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each accepted object takes the next free item; once none is free, further objects are
        /// ignored. Pictures always set picture, text and link; pages and topics overwrite picture
        /// and text only when they have them, then link to themselves.
        /// </summary>
        private void ScrollViewer_Drop(object sender, DragEventArgs e)
        {
            ZalvaRo.UI.DragDataMovableMulti multiObjects = e.Data.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            ZalvaRo.UI.DragDataMovable singleObject = e.Data.GetData(typeof(ZalvaRo.UI.DragDataMovable)) as ZalvaRo.UI.DragDataMovable;

            if (multiObjects != null)
            {
                foreach (ZalvaRo.NGObjectNamed droppedObject in multiObjects.MovedObjects)
                {
                    ZalvaRo.NGPicture pic = droppedObject as ZalvaRo.NGPicture;
                    if (pic != null)
                    {
                        TileItem item = GetNextFreeTileItemDisplay();
                        if (item != null)
                        {
                            item.PictureUID = pic.ObjectUID;
                            item.Text = pic.Summary;
                            item.Link = new ZalvaRo.NGLink(ZalvaRo.NGLink.LinkTypes.Picture, pic.ObjectUID);
                        }
                    }
                    ZalvaRo.NGPluginPage page = droppedObject as ZalvaRo.NGPluginPage;
                    if (page != null)
                    {
                        TileItem item = GetNextFreeTileItemDisplay();
                        if (item != null)
                        {
                            if (page.Picture != "")
                            {
                                item.PictureUID = page.Picture;
                            }
                            if (page.Summary != "")
                            {
                                item.Text = page.Summary;
                            }
                            item.Link = new ZalvaRo.NGLink(ZalvaRo.NGLink.LinkTypes.Page, page.ObjectUID);
                        }
                    }
                }
            }
            if (singleObject != null)
            {
                ZalvaRo.NGTopic topic = singleObject.MovedObject as ZalvaRo.NGTopic;
                if (topic != null)
                {
                    TileItem item = GetNextFreeTileItemDisplay();
                    if (item != null)
                    {
                        if (topic.Picture != "")
                        {
                            item.PictureUID = topic.Picture;
                        }
                        if (topic.Summary != "")
                        {
                            item.Text = topic.Summary;
                        }
                        item.Link = new ZalvaRo.NGLink(ZalvaRo.NGLink.LinkTypes.Topic, topic.ObjectUID);
                    }
                }
            }
        }

        private void buttonLang_Click(object sender, RoutedEventArgs e)
        {
            // Opens the language dictionary editor on the same resource file the factory returns
            // as its LanguageResourceDictionaryURL.
            ZalvaRo.UI.WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphcollage/language/langcollage.xml", this);
        }
    }
}
