/*
 * Represents a text element on a stage that holds HTML text, a text color, a hyperlink color and a
 * local-override flag, and round-trips them through a single pipe-separated Data string. Property
 * setters raise change notifications only on a real change. They also notify the computed
 * properties that depend on the changed field, such as brushes built from colors and the caption
 * and display text. When the override flag is on, DisplayText and DisplayCaption show a localized
 * summary resource instead of the stored text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
	public class StageItemText : StageItem
	{
        /// <summary>
        /// First field of the Data string, checked when parsing. It is also returned as DisplayType
        /// and used as the resource key for the empty-text caption.
        /// </summary>
        public const string PrefixText = "text";

		private string text;
        private Color color;
        private Color hyperlinkColor;
        private bool localOverride;

		public override string Data
		{
            get
            {
                // Produces nine fields in a fixed order: prefix, left, top, width, height, escaped
                // text, text color, hyperlink color and override flag. Position and size are cast
                // to int, so a Left of 10.7 is written as 10.
                return String.Join(
                    "|",
                    StageItemText.PrefixText,
                    NG.IntToString((int)this.Left),
                    NG.IntToString((int)this.Top),
                    NG.IntToString((int)this.Width),
                    NG.IntToString((int)this.Height),
                    NG.EscapePipe(this.text),
                    NGColor.ConvertRGBToWebColor(this.color),
                    NGColor.ConvertRGBToWebColor(this.hyperlinkColor),
                    NG.BoolToString(this.localOverride)
                    );
            }

            set
            {
                // The text is pipe-escaped on write and unescaped after this split, since a raw
                // '|' inside it would change the field count. Input with other than nine fields,
                // or with another prefix, is ignored and leaves every value as it was.
                string[] data = value.Split('|');
                if ((data.Length == 9) && (data[0] == StageItemText.PrefixText))
                {
                    this.Left = NG.StringToInt(data[1]);
                    this.Top = NG.StringToInt(data[2]);
                    this.Width = NG.StringToInt(data[3]);
                    this.Height = NG.StringToInt(data[4]);
                    // The backing fields are written directly here, so no change notification is
                    // raised for text, colors or the override flag.
                    this.text = NG.UnEscapePipe(data[5]);
                    // Colors that fail to parse fall back to the same defaults the constructor
                    // sets: black for text and SteelBlue for links.
                    this.color = NGColor.ConvertWebColorToRGB(data[6], Colors.Black);
                    this.hyperlinkColor = NGColor.ConvertWebColorToRGB(data[7], Colors.SteelBlue);
                    this.localOverride = NG.StringToBool(data[8]);
                }
            }
		}

        public string Text
        {
            get{ return this.text; }
            set 
            {
                if (this.text != value)
                {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                    this.OnPropertyChanged("DisplayCaption");
                    this.OnPropertyChanged("DisplayText");
                }
            }
        }

        public string DisplayText
        {
            get
            {
                if (this.LocalOverride)
                {
                    // The summary resource is wrapped in a paragraph so the result is HTML, like
                    // Text.
                    return "<p>" + (string)PluginResources.Instance["summary"] + "</p>";
                }
                return this.Text;
            }
        }

        public bool LocalOverride
        {
            get { return this.localOverride; }
            set 
            {
                if (this.localOverride != value)
                {
                    this.localOverride = value;
                    this.OnPropertyChanged("LocalOverride");
                    this.OnPropertyChanged("DisplayText");
                    this.OnPropertyChanged("DisplayCaption");
                }
            }
        }      

        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                if (this.color != value)
                {
                    this.color = value;
                    this.OnPropertyChanged("Color");
                    // BindableBrush is rebuilt from color on every read, so it must be
                    // re-announced whenever the color changes.
                    this.OnPropertyChanged("BindableBrush");
                }
            }
        }

        public SolidColorBrush BindableBrush
        {
            get { return new SolidColorBrush(this.color); }
        }

        public Color HyperlinkColor
        {
            get
            {
                return this.hyperlinkColor;
            }
            set
            {
                if (this.hyperlinkColor != value)
                {
                    this.hyperlinkColor = value;
                    this.OnPropertyChanged("HyperlinkColor");
                    this.OnPropertyChanged("BindableHyperlinkBrush");
                }
            }
        }

        public SolidColorBrush BindableHyperlinkBrush
        {
            get { return new SolidColorBrush(this.hyperlinkColor); }
        }

        public StageItemText(NGSession session)
        {
            // These defaults stay in place when a Data string is rejected. An empty text makes
            // DisplayCaption fall back to the resource under the prefix key.
            this.text = "";
            this.color = Colors.Black;
            this.hyperlinkColor = Colors.SteelBlue;
            this.Session = session;
            
        }

		public StageItemText(string data, NGSession session)
            : this(session)
		{
			this.Data = data;
		}

        public override string ToString()
        {
            return this.Data;
        }

        
        public override string DisplayCaption
        {
            get
            {
                if (this.localOverride)
                {
                    return (string)PluginResources.Instance["summary"];
                }
                // Order matters here: the override wins over an empty text, and only non-empty
                // HTML is converted to plain text for the caption.
                if (this.text == "")
                {
                    return (string)PluginResources.Instance[PrefixText];
                }
                return ZalvaRo.UI.HTMLSerializer.HTMLToPlainText(this.text);
            }
        }



        public override string DisplayType
        {
            get { return PrefixText; }
        }
    }
}
