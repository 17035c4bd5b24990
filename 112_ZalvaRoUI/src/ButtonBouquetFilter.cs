/*
 * Shows a button whose caption sums up a skip-and-limit filter and lets the user edit both numbers
 * in a dialog when clicked. Each property change calls Update, which picks one of four caption
 * resources from the two values.
 */
using System.Windows.Controls;
using System.Windows;
using ZalvaRo;

namespace ZalvaRo.UI
{
    public class ButtonBouquetFilter : ImageButton
    {
        /// <summary>
        /// The change callback refreshes the caption each time either property changes, including
        /// the assignments made in OnClick.
        /// </summary>
        public static readonly DependencyProperty SkipItemsProperty = DependencyProperty.Register("SkipItems", typeof(int), typeof(ButtonBouquetFilter), new UIPropertyMetadata(0, (s,e)=> { (s as ButtonBouquetFilter).Update(); }));
        public static readonly DependencyProperty MaxItemsProperty = DependencyProperty.Register("MaxItems", typeof(int), typeof(ButtonBouquetFilter), new UIPropertyMetadata(0, (s, e) => { (s as ButtonBouquetFilter).Update(); }));

        /// <summary>
        /// Holds the two values while the dialog edits them, apart from the button's own
        /// properties.
        /// </summary>
        public class BouquetFilter
        {
            public int SkipItems;
            public int MaxItems;

            public BouquetFilter(int skipItems, int maxItems)
            {
                SkipItems = skipItems;
                MaxItems = maxItems;
            }
        }

        /// <summary>
        /// Count of items to skip
        /// </summary>
        public int SkipItems
        {
            get { return (int)GetValue(SkipItemsProperty); }
            set { SetValue(SkipItemsProperty, value); }
        }

        /// <summary>
        /// Maximum count of items to return (all if 0 is set)
        /// </summary>
        public int MaxItems
        {
            get { return (int)GetValue(MaxItemsProperty); }
            set { SetValue(MaxItemsProperty, value); }
        }

        void Update()
        {
            // SkipItems 0 and MaxItems 0 means no filter; SkipItems 5 with MaxItems 0 formats
            // filterSkip with 5.
            if (SkipItems == 0 && MaxItems == 0)
                Content = FindResource("filterNone");
            else if (SkipItems != 0 && MaxItems == 0)
                Content = string.Format((string)FindResource("filterSkip"), SkipItems);
            else if (SkipItems == 0 && MaxItems != 0)
                Content = string.Format((string)FindResource("filterMax"), MaxItems);
            else 
                Content = string.Format((string)FindResource("filterSkipMax"), SkipItems, MaxItems);
        }

        public ButtonBouquetFilter() 
        {
            ButtonImage = ZalvaRo.UI.NGUI.FindImageInRessources("/16x16/Filter.png");
            // Default values raise no change callback, so the first caption has to be set here.
            Update();
        }

        protected override void OnClick()
        {
            base.OnClick();

            // Only the copy is edited, so the properties change only when Show returns true and a
            // cancelled dialog leaves them as they were.
            var bouquetFilter = new ButtonBouquetFilter.BouquetFilter(SkipItems, MaxItems);

            if (WindowBouquetFilter.Show(bouquetFilter, this))
            {
                // Each of these two assignments fires Update on its own when its value changes.
                SkipItems = bouquetFilter.SkipItems;
                MaxItems = bouquetFilter.MaxItems;
            }
        }
    }
}
