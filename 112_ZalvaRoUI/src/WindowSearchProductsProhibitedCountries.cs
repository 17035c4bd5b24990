/*
 * Summarises a product's prohibited-country list as a count and opens an editor for it on
 * double-click. Value is a '|'-separated string, and Update counts the separators to get the
 * number of entries. Every change to Value runs Update again. The editor receives Value and
 * Session, and a non-null result replaces Value, which refreshes the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsProhibitedCountries : TextBlock
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(WindowSearchProductsProhibitedCountries), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsProhibitedCountries)s).Update(); })));

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsProhibitedCountries), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public WindowSearchProductsProhibitedCountries()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Thickness(5);
            Background = Brushes.Transparent;
            // The default "" raises no change callback, so Update is called here to show the
            // empty-list text from the start.
            Update();
            ToolTip = (string)LanguageResources.Instance["windowSearchProductsProhibitedCountries"];
        }

        private void Update()
        {
            if (Value == "")
            {
                // An empty list shows this fixed literal instead of a resource text.
                Text = "Alle";
                return;
            }
            int count = 0;
            foreach (char c in Value)
            {
                if (c == '|')
                    count = count + 1;
            }

            // A non-empty string without '|' holds exactly one entry.
            if (count == 0)
            {
                Text = (string)LanguageResources.Instance["oneexception"];
                return;
            }

            // n separators mean n + 1 entries, e.g. "DE|AT|CH" has two '|' and fills {0} with 3.
            Text = string.Format((string)LanguageResources.Instance["moreexceptions"], count + 1);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.ClickCount == 2)
            {
                string? result = WindowSearchProductsEditProhibitedCountries.Show(Value, Session, this);

                if (result is not null)
                {
                    Value = result;
                }
            }
        }
    }
}
