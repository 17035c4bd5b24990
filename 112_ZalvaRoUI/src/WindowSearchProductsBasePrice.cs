/*
 * Displays a product's base price string as readable text and opens an editor for it on
 * double-click. The Value dependency property holds the raw string; each change runs Update, which
 * parses it through NGBasePrice and rewrites Text. The editor's result is written back to Value,
 * so the same path refreshes the display.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsBasePrice : TextBlock
    {
        /// <summary>
        /// The callback fires only when Value actually changes, so the default "" leaves Text empty
        /// until a different value is set.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(WindowSearchProductsBasePrice), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsBasePrice)s).Update(); })));

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public WindowSearchProductsBasePrice()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Thickness(5);
            // A transparent rather than null background makes the whole padded area hit-testable,
            // so a double-click on blank space still reaches OnMouseLeftButtonDown.
            Background = Brushes.Transparent;
            ToolTip = (string)LanguageResources.Instance["windowSearchProductsBasePrice"];
        }

        private void Update()
        {
            NGBasePrice basePrice = new NGBasePrice(Value);

            if (basePrice.IsUndefined)
            {
                Text = "";
            }
            else
            {
                // E.g. Quantity 250, Unit g, BaseQuantity 1 and BaseUnit kg give "250 g / 1 kg".
                Text = string.Format("{0} {1} / {2} {3}", basePrice.Quantity, basePrice.Unit, basePrice.BaseQuantity, basePrice.BaseUnit);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.ClickCount == 2)
            {
                string? result = WindowSearchProductsEditBasePrice.Show(Value, this);

                if (result is not null)
                {
                    Value = result;
                }
            }
        }
    }
}
