/*
 * Shows how many items a bouquet's XML holds and opens an item editor on double-click. Value
 * carries the items XML, and every change runs Update, which loads it into a new NGBouquet and
 * chooses the text from the item count. Session is only passed through to the editor, and an
 * accepted edit is written back to Value, which refreshes the text through the same callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsBouquetItems : TextBlock
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(WindowSearchProductsBouquetItems), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsBouquetItems)s).Update(); })));

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsBouquetItems), new PropertyMetadata(null));
        
        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }
        
        public WindowSearchProductsBouquetItems()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Thickness(5);
            Background = Brushes.Transparent;
            ToolTip = (string)LanguageResources.Instance["windowSearchProductsBouquetItems"];
        }

        private void Update()
        {
            // A fresh NGBouquet is built on each update, and only its item list is used here.
            NGBouquet bouquet = new NGBouquet { ItemsXML = Value };

            // Zero items show nothing, one uses the singular resource text, and more format the
            // plural resource with the count, e.g. 3 items fill {0} with 3.
            switch (bouquet.Items.Count)
            {
                case 0:
                    Text = "";
                    break;

                case 1:
                    Text = (string)LanguageResources.Instance["onepicture"];
                    break;

                default:
                    Text = string.Format((string)LanguageResources.Instance["morepictures"], bouquet.Items.Count);
                    break;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.ClickCount == 2)
            {
                string? result = WindowSearchProductsEditBouquetItems.Show(Value, Session, this);

                // A null result leaves Value as it is; any other result is assigned and, if it
                // differs, runs Update again.
                if (result is not null)
                {
                    Value = result;
                }
            }
        }
    }
}
