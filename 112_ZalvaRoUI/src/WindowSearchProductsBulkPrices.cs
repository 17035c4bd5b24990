/*
 * Turns a bulk-price string into a comma-separated summary and opens an editor for it on
 * double-click. Value holds the raw string, and each change runs Update again, which enumerates
 * the NGBulkPrice entries from NGBulkPrices and formats each with the "bulkprice" resource. The
 * editor receives Value and Session, and a non-null result is stored back into Value, refreshing
 * the text.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsBulkPrices : TextBlock
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(WindowSearchProductsBulkPrices), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsBulkPrices)s).Update(); })));

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsBulkPrices), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public WindowSearchProductsBulkPrices()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Thickness(5);
            Background = Brushes.Transparent;
            ToolTip = (string)LanguageResources.Instance["windowSearchProductsBulkPrices"];
        }

        private void Update()
        {
            NGBulkPrices bulkPrices = new NGBulkPrices(Value);

            StringBuilder sb = new StringBuilder();
            foreach (NGBulkPrice item in bulkPrices)
            {
                // A separator goes before every entry except the first, so two entries give "A, B"
                // with no trailing comma.
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                // Quantity fills placeholder {0} and Amount fills {1} of the resource text, and
                // both are turned into UI strings first.
                sb.AppendFormat((string)LanguageResources.Instance["bulkprice"], NGUI.IntToStringUI(item.Quantity), NGUI.AmountToString(item.Amount));
            }

            // With no entries the builder stays empty, so Text becomes "".
            Text = sb.ToString();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.ClickCount == 2)
            {
                string? result = WindowSearchProductsEditBulkPrices.Show(Value, Session, this);

                if (result is not null)
                {
                    Value = result;
                }
            }
        }
    }
}
