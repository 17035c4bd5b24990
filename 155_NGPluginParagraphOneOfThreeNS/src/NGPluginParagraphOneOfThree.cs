/*
 * Defines a content paragraph of three to five columns that share styling, and stores it through
 * attribute-mapped properties in the "paragraphoneofthree" domain. Each column is kept in Cols as
 * a serialized XML string built by OneOfThreeCol, which ParseString can read back. Colors are held
 * as Color values and reach the mapping only as web color strings, through paired Verbose
 * properties. Normal and primary columns each have their own parallel set of style properties.
 * Dropping three to five objects rebuilds the columns, one per product, and marks one central
 * column primary.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphOneOfThree : NGPluginParagraph
    {
        /// <summary>
        /// The attributes below repeat this domain as a literal, so changing the constant does not
        /// change the domain they use.
        /// </summary>
        public const string DomainParagraphOneOfThree = "paragraphoneofthree";

        /// <summary>
        /// Default look: a light normal column with no border and radius 10, and a darker primary
        /// column with 5-wide top and bottom borders, radius 5 and a shadow. The background mode is
        /// "none" and BiggerPrimary is on.
        /// </summary>
        public NGPluginParagraphOneOfThree()
        {
            PluginName = "NGPluginParagraphOneOfThree";
            // Cols starts as an empty list rather than null, so ApplyDraggedData can clear it and
            // add to it directly.
            Cols = new List<string>();
            BackgroundColor = Color.FromRgb(240, 245, 247);
            ForegroundColor = Color.FromRgb(68, 68, 68);
            ColBorderColor = Color.FromRgb(255, 255, 255);
            BorderWidthTop = 0;
            BorderWidthLeft = 0;
            BorderWidthRight = 0;
            BorderWidthBottom = 0;
            BorderRadius = 10;
            DropShadow = false;
            BackgroundColorPrimary = Color.FromRgb(218, 229, 235);
            ForegroundColorPrimary = Color.FromRgb(68, 68, 68);
            ColBorderColorPrimary = Color.FromRgb(38, 109, 145);
            BorderWidthTopPrimary = 5;
            BorderWidthLeftPrimary = 0;
            BorderWidthRightPrimary = 0;
            BorderWidthBottomPrimary = 5;
            BorderRadiusPrimary = 5;
            DropShadowPrimary = true;
            Offset = 30;
            Spacing = 0;
            VerticalPadding = 0;
            HorizontalPadding = 0;
            BackgroundColorA = Color.FromRgb(68, 68, 68);
            BackgroundColorB = Color.FromRgb(34, 34, 34);
            // Of the modes BackgroundConverter handles, "none" matches neither "color" nor "fade"
            // and so maps to a transparent brush.
            BackgroundMode = "none";
            Panorma = false;
            PanoramaMaxWidth = 1000;
            BiggerPrimary = true;
        }

        /// <summary>
        /// A localized list with one compact XML string per column, in the form OneOfThreeCol.ToXml
        /// produces.
        /// </summary>
        [NGObjectMappedProperty("cols", NGProperty.PropertyTypes.TypeText,
     Domain = "paragraphoneofthree", Localized = true,
     Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<string> Cols { get; set; }

        /// <summary>
        /// Only this string form is mapped; the Color property below has no attribute and is stored
        /// only through this pair. Reading formats the color as a web color string, and writing
        /// parses it.
        /// </summary>
        [NGObjectMappedProperty("backgroundcolor", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string BackgroundColorVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (BackgroundColor);
            set => BackgroundColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
        }

        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Same string-to-color pairing as BackgroundColorVerbose, here for the normal column's
        /// text color.
        /// </summary>
        [NGObjectMappedProperty("foregroundcolor", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string ForegroundColorVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (ForegroundColor);
            set => ForegroundColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
        }

        public Color ForegroundColor { get; set; }

        /// <summary>
        /// Same pairing, here for the normal column's border color.
        /// </summary>
        [NGObjectMappedProperty("colbordercolor", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string ColBorderColorVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (ColBorderColor);
            set => ColBorderColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
        }

        public Color ColBorderColor { get; set; }

        /// <summary>
        /// Normal columns default to a width of 0 on all four sides, so they show no border unless
        /// one is set.
        /// </summary>
        [NGObjectMappedProperty("borderwidthtop", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthTop { get; set; }

        [NGObjectMappedProperty("borderwidthleft", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthLeft { get; set; }

        [NGObjectMappedProperty("borderwidthright", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthRight { get; set; }

        [NGObjectMappedProperty("borderwidthbottom", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthBottom { get; set; }

        [NGObjectMappedProperty("borderradius", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderRadius { get; set; }

        [NGObjectMappedProperty("dropshadow", NGProperty.PropertyTypes.TypeBool,
            Domain = "paragraphoneofthree")]
        public bool DropShadow { get; set; }

        /// <summary>
        /// The primary color pairs below work like the normal ones and parse with white as the
        /// second argument.
        /// </summary>
        [NGObjectMappedProperty("backgroundcolorprimary", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string BackgroundColorPrimaryVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (BackgroundColorPrimary);
            set => BackgroundColorPrimary = NGColor.ConvertWebColorToRGB(value, Colors.White);
        }

        public Color BackgroundColorPrimary { get; set; }

        [NGObjectMappedProperty("foregroundcolorprimary", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string ForegroundColorPrimaryVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (ForegroundColorPrimary);
            set => ForegroundColorPrimary = NGColor.ConvertWebColorToRGB(value, Colors.White);
        }

        public Color ForegroundColorPrimary { get; set; }

        [NGObjectMappedProperty("colbordercolorprimary", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string ColBorderColorPrimaryVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (ColBorderColorPrimary);
            set => ColBorderColorPrimary = NGColor.ConvertWebColorToRGB(value, Colors.White);
        }

        public Color ColBorderColorPrimary { get; set; }

        /// <summary>
        /// Primary border widths default to 5 at the top and bottom and 0 at the left and right.
        /// </summary>
        [NGObjectMappedProperty("borderwidthtopprimary", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthTopPrimary { get; set; }

        [NGObjectMappedProperty("borderwidthleftprimary", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthLeftPrimary { get; set; }

        [NGObjectMappedProperty("borderwidthrightprimary", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthRightPrimary { get; set; }

        [NGObjectMappedProperty("borderwidthbottomprimary", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderWidthBottomPrimary { get; set; }

        [NGObjectMappedProperty("borderradiusprimary", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int BorderRadiusPrimary { get; set; }

        [NGObjectMappedProperty("dropshadowprimary", NGProperty.PropertyTypes.TypeBool,
            Domain = "paragraphoneofthree")]
        public bool DropShadowPrimary { get; set; }

        [NGObjectMappedProperty("biggerprimary", NGProperty.PropertyTypes.TypeBool,
            Domain = "paragraphoneofthree")]
        public bool BiggerPrimary { get; set; }

        [NGObjectMappedProperty("offset", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int Offset { get; set; }

        [NGObjectMappedProperty("spacing", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int Spacing { get; set; }

        [NGObjectMappedProperty("horizontalpadding", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int HorizontalPadding { get; set; }

        [NGObjectMappedProperty("verticalpadding", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int VerticalPadding { get; set; }

        /// <summary>
        /// Unlike the column color pairs, both background colors A and B pass black instead of
        /// white as the second argument to the parse.
        /// </summary>
        [NGObjectMappedProperty("backgroundcolora", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string BackgroundColorAVerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (BackgroundColorA);
            set => BackgroundColorA = NGColor.ConvertWebColorToRGB(value, Colors.Black);
        }

        public Color BackgroundColorA { get; set; }

        /// <summary>
        /// This property reads and writes BackgroundColorB under the key "backgroundcolorb", not
        /// BackgroundColorA.
        /// </summary>
        [NGObjectMappedProperty("backgroundcolorb", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string BackgroundColorABerbose
        {
            get => NGColor.ConvertRGBToWebColor
                        (BackgroundColorB);
            set => BackgroundColorB = NGColor.ConvertWebColorToRGB(value, Colors.Black);
        }

        public Color BackgroundColorB { get; set; }

        [NGObjectMappedProperty("backgroundmode", NGProperty.PropertyTypes.TypeString,
            Domain = "paragraphoneofthree")]
        public string BackgroundMode { get; set; }

        /// <summary>
        /// The stored key is spelled "panorama" while the property is Panorma, so code must use the
        /// property name and serialized data the key.
        /// </summary>
        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool,
            Domain = "paragraphoneofthree")]
        public bool Panorma { get; set; }

        [NGObjectMappedProperty("panoramamaxwidth", NGProperty.PropertyTypes.TypeInt,
            Domain = "paragraphoneofthree")]
        public int PanoramaMaxWidth { get; set; }

        /// <summary>
        /// Starts from a new instance, with its constructor defaults, so the copy has the concrete
        /// type, and then passes it to CloneTo.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphOneOfThree clone = new();
            this.CloneTo(clone);
            return clone;
        }

        /// <summary>
        /// Each call returns a new Preview control.
        /// </summary>
        public override FrameworkElement CreatePreview() => new Preview();

        /// <summary>
        /// Only a multi-object drag of three to five objects changes anything; any other drop
        /// leaves the columns as they are. The existing columns are cleared, then each product
        /// becomes one column in drag order, and non-product objects add no column.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // The pattern match also rejects a missing drag format, because GetData then returns
            // nothing that matches the type.
            if ((draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti))) is ZalvaRo.UI.DragDataMovableMulti d && d.MovedObjects.Count >= 3
                && d.MovedObjects.Count <= 5)
            {
                // Clearing replaces the whole column set, so any previous columns are discarded.
                Cols.Clear();
                foreach (NGObjectNamed o in d.MovedObjects)
                {
                    if (o is NGProduct p)
                    {
                        OneOfThreeCol c = new();
                        // Cols.Count is the number of columns already added, which is this
                        // column's index. With three or four objects the second column becomes
                        // primary; with five, the third. Example: five products give indexes 0 to
                        // 4, and index 2 is primary. Non-product objects do not advance the count,
                        // so they shift which product gets the flag.
                        if (d.MovedObjects.Count == 3 && Cols.Count == 1)
                        {
                            c.IsPrimary = true;
                        }

                        if (d.MovedObjects.Count == 4 && Cols.Count == 1)
                        {
                            c.IsPrimary = true;
                        }

                        if (d.MovedObjects.Count == 5 && Cols.Count == 2)
                        {
                            c.IsPrimary = true;
                        }

                        // Every column starts with a headline holding the product caption.
                        c.Items.Add(new
                        OneOfThreeItemHeadline()
                        {
                            Text = p.Caption
                        });
                        // XElement escapes the summary, so any markup in it stays literal text
                        // inside the p element. A null summary also passes this check and gives an
                        // empty p element.
                        if (p.Summary != "")
                        {
                            c.Items.Add(new
                            OneOfThreeItemText()
                            {
                                Text = new XElement("p", p.Summary).ToString(SaveOptions.DisableFormatting)
                            });
                        }

                        // The product item stores only the product's object UID, not its caption
                        // or summary.
                        c.Items.Add(new
                        OneOfThreeItemProduct()
                        {
                            UID = p.ObjectUID
                        });

                        // Saved without formatting, so each column is one single-line string;
                        // OneOfThreeCol.ParseString reads it back.
                        Cols.Add(c.ToXml().ToString(SaveOptions.DisableFormatting));
                    }
                }
            }
        }
    }
}
