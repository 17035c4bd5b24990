/*
 * Holds the display settings for food menu headings and prices as a setting object with the Id
 * "foodmenu", and raises a property change notification whenever one of them changes. Each bool
 * and int property is mapped by its attribute key under the "paragraphfoodmenu" domain. The two
 * colors are mapped only through string properties that convert to and from web color text. Every
 * setter compares with the current value first, so assigning an unchanged value raises no
 * notification.
 */
using System.ComponentModel;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphFoodMenuNS
{
    [NGObjectMapped("NGFoodMenuSettings")]
    public class FoodMenuSettings : NGSetting, INotifyPropertyChanged
    {
        #region private variables

        /// <summary>
        /// Heading style fields. The constructor turns on uppercase and spacing, leaves bold and
        /// italic off, and sets size 110 and a transparent color.
        /// </summary>
        private Color headingColor;
        private bool headingBold;
        private bool headingItalic;
        private bool headingUppercase;
        private bool headingSpaced;
        private int headingSize;

        /// <summary>
        /// Price style fields mirror the heading ones, but by default only bold is on.
        /// </summary>
        private Color priceColor;
        private bool priceBold;
        private bool priceItalic;
        private bool priceUppercase;
        private bool priceSpaced;
        private int priceSize;

        #endregion

        public FoodMenuSettings()
        {
            // Transparent is also the fallback passed to the web color conversion in both verbose
            // setters.
            headingColor = Colors.Transparent;
            headingBold = false;
            headingItalic = false;
            headingUppercase = true;
            headingSpaced = true;
            headingSize = 110;

            priceColor = Colors.Transparent;
            priceBold = true;
            priceItalic = false;
            priceUppercase = false;
            priceSpaced = false;
            priceSize = 110;

            // Every instance gets this same fixed Id.
            this.Id = "foodmenu";
        }

        /// <summary>
        /// This Color is not mapped itself. Stored text reaches it through HeadingColorVerbose, so
        /// code bound to this property sees colors that are loaded.
        /// </summary>
        public Color HeadingColor
        {
            get { return headingColor; }
            set
            {
                // Color equality compares channel values, so assigning an equal Color that was
                // built separately raises nothing.
                if (value != headingColor)
                {
                    headingColor = value;
                    OnPropertyChanged("HeadingColor");
                }
            }
        }

        /// <summary>
        /// Maps the heading color as web color text. The getter converts the current Color on each
        /// read. The setter converts the text back, with Transparent as the fallback, and goes
        /// through HeadingColor, so a real change is announced as "HeadingColor" and not as
        /// "HeadingColorVerbose".
        /// </summary>
        [NGObjectMappedProperty("headingcolor", NGProperty.PropertyTypes.TypeString, Domain = "paragraphfoodmenu")]
        public string HeadingColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(HeadingColor); }
            set { HeadingColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        [NGObjectMappedProperty("headingbold", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool HeadingBold
        {
            get { return headingBold; }
            set
            {
                if (value != headingBold)
                {
                    headingBold = value;
                    OnPropertyChanged("HeadingBold");
                }
            }
        }

        [NGObjectMappedProperty("headingitalic", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool HeadingItalic
        {
            get { return headingItalic; }
            set
            {
                if (value != headingItalic)
                {
                    headingItalic = value;
                    OnPropertyChanged("HeadingItalic");
                }
            }
        }

        [NGObjectMappedProperty("headinguppercase", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool HeadingUppercase
        {
            get { return headingUppercase; }
            set
            {
                if (value != headingUppercase)
                {
                    headingUppercase = value;
                    OnPropertyChanged("HeadingUppercase");
                }
            }
        }

        [NGObjectMappedProperty("headingspaced", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool HeadingSpaced
        {
            get { return headingSpaced; }
            set
            {
                if (value != headingSpaced)
                {
                    headingSpaced = value;
                    OnPropertyChanged("HeadingSpaced");
                }
            }
        }

        /// <summary>
        /// The size is a plain int with no range check.
        /// </summary>
        [NGObjectMappedProperty("headingsize", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphfoodmenu")]
        public int HeadingSize
        {
            get { return headingSize; }
            set
            {
                if (value != headingSize)
                {
                    headingSize = value;
                    OnPropertyChanged("HeadingSize");
                }
            }
        }

        /// <summary>
        /// Like HeadingColor, this Color is unmapped, and PriceColorVerbose is its stored form.
        /// </summary>
        public Color PriceColor
        {
            get { return priceColor; }
            set
            {
                if (value != priceColor)
                {
                    priceColor = value;
                    OnPropertyChanged("PriceColor");
                }
            }
        }

        /// <summary>
        /// Uses the same conversion as HeadingColorVerbose and announces a real change as
        /// "PriceColor".
        /// </summary>
        [NGObjectMappedProperty("pricecolor", NGProperty.PropertyTypes.TypeString, Domain = "paragraphfoodmenu")]
        public string PriceColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(PriceColor); }
            set { PriceColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        [NGObjectMappedProperty("pricebold", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool PriceBold
        {
            get { return priceBold; }
            set
            {
                if (value != priceBold)
                {
                    priceBold = value;
                    OnPropertyChanged("PriceBold");
                }
            }
        }

        [NGObjectMappedProperty("priceitalic", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool PriceItalic
        {
            get { return priceItalic; }
            set
            {
                if (value != priceItalic)
                {
                    priceItalic = value;
                    OnPropertyChanged("PriceItalic");
                }
            }
        }

        [NGObjectMappedProperty("priceuppercase", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool PriceUppercase
        {
            get { return priceUppercase; }
            set
            {
                if (value != priceUppercase)
                {
                    priceUppercase = value;
                    OnPropertyChanged("PriceUppercase");
                }
            }
        }

        [NGObjectMappedProperty("pricespaced", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphfoodmenu")]
        public bool PriceSpaced
        {
            get { return priceSpaced; }
            set
            {
                if (value != priceSpaced)
                {
                    priceSpaced = value;
                    OnPropertyChanged("PriceSpaced");
                }
            }
        }

        /// <summary>
        /// There is no range check here either, and the default of 110 is the same as for headings.
        /// </summary>
        [NGObjectMappedProperty("pricesize", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphfoodmenu")]
        public int PriceSize
        {
            get { return priceSize; }
            set
            {
                if (value != priceSize)
                {
                    priceSize = value;
                    OnPropertyChanged("PriceSize");
                }
            }
        }
    }
}
