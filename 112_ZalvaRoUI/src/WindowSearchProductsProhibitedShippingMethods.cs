/*
 * Summarises a product's prohibited shipping methods as a count and opens an editor for them on
 * double-click. Value holds the methods as one string separated by '|'. Update gets the count from
 * the separators and runs on every change to Value. Session is only passed to the editor, and a
 * non-null result replaces Value, which updates the text again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsProhibitedShippingMethods : TextBlock
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(WindowSearchProductsProhibitedShippingMethods), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsProhibitedShippingMethods)s).Update(); })));

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsProhibitedShippingMethods), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public WindowSearchProductsProhibitedShippingMethods()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Thickness(5);
            Background = Brushes.Transparent;
            ToolTip = (string)LanguageResources.Instance["windowSearchProductsProhibitedShippingMethods"];

            // The change callback does not fire for the default "", so Update runs once here, or
            // the "all" text would not appear until Value changed.
            Update();
        }

        private void Update()
        {
            if (Value == "")
            {
                Text = (string)LanguageResources.Instance["all"];
                return;
            }
            int count = 0;
            foreach (char c in Value)
            {
                if (c == '|')
                    count = count + 1;
            }

            // A non-empty string without '|' is a single method, shown with the singular resource
            // text.
            if (count == 0)
            {
                Text = (string)LanguageResources.Instance["oneexception"];
                return;
            }

            // Three methods such as "a|b|c" give count 2, so the plural resource gets 3.
            Text = string.Format((string)LanguageResources.Instance["moreexceptions"], count + 1);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.ClickCount == 2)
            {
                string? result = WindowSearchProductsEditProhibitedShippingMethods.Show(Value, Session, this);

                if (result is not null)
                {
                    Value = result;
                }
            }
        }
    }
}
