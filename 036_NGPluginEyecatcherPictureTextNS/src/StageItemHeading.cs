using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// A heading item that serializes itself to a single pipe-separated string holding its
    /// position, size, text formatting, link and override flag.
    /// </summary>
    public class StageItemHeading : StageItem
    {
        public const string PrefixHeading = "head";

        private string text;
        private string fontFamily;
        private int fontSize;
        private bool bold;
        private bool italic;
        private Color color;
        private bool localOverride;

        public string Link { get; set; }
        public string LinkTitle { get; set; }

        /// <summary>
        /// Data is imported and exported to a string format which can be stored by the server.
        /// </summary>
        public override string Data
        {
            get
            {
                // Field order here must match the indices read back in the setter. Left, Top,
                // Width and Height are cast to int, which drops any fraction: a Left of 12.7 is
                // written as 12.
                return String.Join("|", new String[]
				{
					PrefixHeading,
					ZalvaRo.NG.IntToString((int)this.Left),
					ZalvaRo.NG.IntToString((int)this.Top),
					ZalvaRo.NG.IntToString((int)this.Width),
					ZalvaRo.NG.IntToString((int)this.Height),
					ZalvaRo.NG.EscapePipe(this.text),
					this.fontFamily,
					ZalvaRo.NG.IntToString(this.fontSize),
					ZalvaRo.NG.BoolToString(this.bold),
					ZalvaRo.NG.BoolToString(this.italic),
					ZalvaRo.NGColor.ConvertRGBToWebColor(this.color),
					this.Link,
					ZalvaRo.NG.EscapePipe(this.LinkTitle),
					ZalvaRo.NG.BoolToString(this.localOverride)
				});
            }

            set
            {
                // Any input that does not split into exactly 14 fields with the heading prefix is
                // ignored, leaving the current values untouched. A null value throws on Split.
                String[] arr = value.Split('|');
                if (arr.Length == 14 && arr[0] == PrefixHeading)
                {
                    this.Left = ZalvaRo.NG.StringToInt(arr[1]);
                    this.Top = ZalvaRo.NG.StringToInt(arr[2]);
                    this.Width = ZalvaRo.NG.StringToInt(arr[3]);
                    this.Height = ZalvaRo.NG.StringToInt(arr[4]);
                    this.text = ZalvaRo.NG.UnEscapePipe(arr[5]);
                    this.fontFamily = arr[6];
                    this.fontSize = ZalvaRo.NG.StringToInt(arr[7]);
                    this.bold = ZalvaRo.NG.StringToBool(arr[8]);
                    this.italic = ZalvaRo.NG.StringToBool(arr[9]);
                    // An unreadable colour falls back to black.
                    this.color = ZalvaRo.NGColor.ConvertWebColorToRGB(arr[10], Colors.Black);
                    this.Link = arr[11];
                    this.LinkTitle = ZalvaRo.NG.UnEscapePipe(arr[12]);
                    this.localOverride = ZalvaRo.NG.StringToBool(arr[13]);
                }
            }
        }

        /// <summary>
        /// Current textual content. Setter changes the value and triggers the PropertyChanged event.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                // Text also drives DisplayCaption and DisplayText, so all three are raised
                // together.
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
                // With the override flag set, a shared resource string is shown in place of the
                // item's own text.
                if (localOverride)
                {
                    return (string)PluginResources.Instance["title"];
                } 
                return Text; 
            } 
        }

        public bool LocalOverride
        {
            get
            {
                return localOverride;
            }

            set
            {
                if (localOverride != value)
                {
                    localOverride = value;
                    OnPropertyChanged("LocalOverride");
                    // Toggling the override changes what both display properties return, so each
                    // is raised alongside LocalOverride.
                    OnPropertyChanged("DisplayText");
                    OnPropertyChanged("DisplayCaption");
                }
            }
        }



        /// <summary>
        /// Font family. The getter introduces indirection because this value will be used by bindings.
        /// </summary>
        public string FontFamily
        {
            get
            {
                return this.fontFamily;
            }

            set
            {
                if (this.fontFamily != value)
                {
                    this.fontFamily = value;
                    OnPropertyChanged("FontFamily");
                    // BindableFontFamily is derived from this string, so its binding must be told
                    // of the change too.
                    OnPropertyChanged("BindableFontFamily");
                }
            }
        }

        /// <summary>
        /// Returns a FontFamily instance based on the string which can be passed to bindings.
        /// </summary>
        public System.Windows.Media.FontFamily BindableFontFamily
        {
            get
            {
                // A fresh FontFamily is built on every read; bindings only pick up changes because
                // the setter raises BindableFontFamily.
                return new System.Windows.Media.FontFamily(this.fontFamily);
            }
        }

        /// <summary>
        /// Font size. Returns the value as an integer. Triggers property changed event in the setter.
        /// </summary>
        public int FontSize
        {
            get
            {
                return this.fontSize;
            }

            set
            {
                if (this.fontSize != value)
                {
                    this.fontSize = value;
                    OnPropertyChanged("FontSize");
                    // BindableFontSize is derived from this value and is raised alongside it.
                    OnPropertyChanged("BindableFontSize");
                }
            }
        }

        /// <summary>
        /// Returns FontSize as a double, which can be passed to bindings.
        /// </summary>
        public double BindableFontSize
        {
            get
            {
                return (double)this.fontSize;
            }
        }

        /// <summary>
        /// Whether the font is bold. Triggers property changed event in the setter.
        /// </summary>
        public bool Bold
        {
            get
            {
                return this.bold;
            }

            set
            {
                if (this.bold != value)
                {
                    this.bold = value;
                    OnPropertyChanged("Bold");
                    // BindableFontWeight is derived from this flag and is raised alongside it.
                    OnPropertyChanged("BindableFontWeight");
                }
            }
        }

        /// <summary>
        /// Returns a FontWeight instance based on the bold boolean, to be used with bindings.
        /// </summary>
        public FontWeight BindableFontWeight
        {
            get
            {
                return this.bold ? FontWeights.Bold : FontWeights.Normal;
            }
        }

        /// <summary>
        /// Whether the font is italicized. Triggers property changed event in the setter.
        /// </summary>
        public bool Italic
        {
            get
            {
                return this.italic;
            }

            set
            {
                if (this.italic != value)
                {
                    this.italic = value;
                    OnPropertyChanged("Italic");
                    // BindableFontStyle is derived from this flag and is raised alongside it.
                    OnPropertyChanged("BindableFontStyle");
                }
            }
        }

        /// <summary>
        /// Returns a FontStyle instance based on the italic boolean, to be used with bindings.
        /// </summary>
        public FontStyle BindableFontStyle
        {
            get
            {
                return this.italic ? FontStyles.Italic : FontStyles.Normal;
            }
        }

        /// <summary>
        /// The text color. Triggers property changed event in the setter.
        /// </summary>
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
                    OnPropertyChanged("Color");
                    // BindableBrush is derived from this colour and is raised alongside it.
                    OnPropertyChanged("BindableBrush");
                }
            }
        }

        /// <summary>
        /// Returns a SolidBrush to be used with bindings in place of the color property.
        /// </summary>
        public SolidColorBrush BindableBrush
        {
            get
            {
                // A new brush is created on each read, so the setter's change notification is what
                // refreshes bound targets.
                return new SolidColorBrush(this.color);
            }
        }

        /// <summary>
        /// Default constructor, sets some default values.
        /// </summary>
        public StageItemHeading()
        {
            // Defaults apply before any Data is parsed, so a rejected string still leaves a usable
            // heading; localOverride stays false.
            this.text = "";
            this.fontFamily = "Tahoma";
            this.fontSize = 22;
            this.bold = false;
            this.italic = false;
            this.color = Colors.Black;
            this.Link = "";
            this.LinkTitle = "";
        }

        /// <summary>
        /// Constructor which accepts a string as returned by 'ToString'.
        /// </summary>
        public StageItemHeading(String data)
            : this()
        {
            // Data assigned after the defaults; if it does not parse, the item keeps the defaults.
            this.Data = data;
        }

        /// <summary>
        /// Returns the heading as a string that can be passed to 'Data', for serialization.
        /// </summary>
        public override String ToString()
        {
            // Returns the same string Data produces, so passing it to the string constructor
            // restores the item.
            return this.Data;
        }



        public override string DisplayCaption
        {
            get
            {
                // Override wins first; otherwise an empty text shows the generic heading label so
                // the item never has a blank caption.
                if (localOverride) return (string)PluginResources.Instance["title"];
                return this.text == "" ? (string)PluginResources.Instance["heading"] : this.text;
      
            }
        }

        public override string DisplayType
        {
            get
            {
                // The type name reuses the serialization prefix.
                return PrefixHeading;
            }
        }


    }


}
