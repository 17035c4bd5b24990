/*
 * A picture placed on the stage. It records which picture to show by PictureUID, an optional link
 * with a title, and the picture's original pixel size. Its resize mode is set to keep the
 * width-to-height ratio. OriginalWidth and OriginalHeight travel in Data alongside the displayed
 * size. Data joins ten fields with pipes and parses them back, and the string constructor applies
 * it after the defaults are set.
 */
using ZalvaRo;
using System.Windows;

namespace NGPluginEyecatcherPictureTextNS
{
    public class StageItemPicture : StageItem
    {
        public const string PrefixPicture = "picture";

        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(StageItemPicture), new UIPropertyMetadata(""));
        public string PictureUID
        {
            get { return (string)GetValue(PictureUIDProperty); }
            set { SetValue(PictureUIDProperty, value); }
        }

        public static readonly DependencyProperty LinkProperty = DependencyProperty.Register("Link", typeof(string), typeof(StageItemPicture), new UIPropertyMetadata(""));
        public string Link
        {
            get { return (string)GetValue(LinkProperty); }
            set { SetValue(LinkProperty, value); }
        }

        public static readonly DependencyProperty LinkTitleProperty = DependencyProperty.Register("LinkTitle", typeof(string), typeof(StageItemPicture), new UIPropertyMetadata(""));
        public string LinkTitle
        {
            get { return (string)GetValue(LinkTitleProperty); }
            set { SetValue(LinkTitleProperty, value); }
        }

        public override string Data
        {
            // Order: prefix, Left, Top, Width, Height, OriginalWidth, OriginalHeight, PictureUID,
            // Link, LinkTitle. Only LinkTitle is pipe-escaped, and the int casts truncate the
            // displayed geometry to whole numbers.
            get { return string.Join("|", new string[] { PrefixPicture, NG.IntToString((int)Left), NG.IntToString((int)Top), NG.IntToString((int)Width), NG.IntToString((int)Height), NG.IntToString(OriginalWidth), NG.IntToString(OriginalHeight), PictureUID, Link, NG.EscapePipe(LinkTitle) }); }
            set
            {
                string[] items = value.Split('|');
                // A string that does not split into exactly ten parts with the picture prefix is
                // ignored, and the existing values stay in place.
                if (items.Length == 10 && items[0] == PrefixPicture)
                {
                    Left = NG.StringToInt(items[1]);
                    Top = NG.StringToInt(items[2]);
                    Width = NG.StringToInt(items[3]);
                    Height = NG.StringToInt(items[4]);
                    OriginalWidth = NG.StringToInt(items[5]);
                    OriginalHeight = NG.StringToInt(items[6]);
                    PictureUID = items[7];
                    Link = items[8];
                    LinkTitle = NG.UnEscapePipe(items[9]);
                }
            }
        }

        public StageItemPicture(NGSession session)
        {
            Link = "";
            PictureUID = "";
            // Data does not carry the resize mode, so every picture gets it here, before any data
            // is applied.
            ResizeMode = ResizeModes.ResizeKeepRatio;
            Session = session;
        }

        /// <summary>
        /// Chaining sets the empty link and empty UID first, so they stay empty if the data string
        /// is rejected.
        /// </summary>
        public StageItemPicture(string data, NGSession session) : this(session)
        {
            Data = data;
        }

        public override string ToString()
        {
            return Data;
        }

        #region implementation of StageItem

        public override string DisplayCaption
        {
            get { return (string)(PluginResources.Instance[PrefixPicture]); }
        }

        public override string DisplayType
        {
            get { return PrefixPicture; }
        }

        #endregion

    }
}
