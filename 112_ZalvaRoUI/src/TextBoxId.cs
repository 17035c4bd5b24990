using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Eine Textbox für die Anzeige einer numerischen ID ohne verbundene Datenquelle.
    /// </summary>
    public class TextBoxId : TextBox
    {
        /// <summary>
        /// Erzeugt eine neue Instanz der Klasse.
        /// </summary>
        public TextBoxId()
        {
            // The style is looked up through the resource tree and must be reachable, or the
            // lookup throws.
            Style = (Style)FindResource("flatTextBox");
            // Eight digits keep every input within int range: 99,999,999 is far below
            // int.MaxValue.
            MaxLength = 8;
        }

        /// <summary>
        /// Ruft den aktuellen Wert ab oder legt diesen fest.
        /// </summary>
        public int? Value
        {
            get 
            {
                // Empty or non-numeric text reads as null rather than throwing.
                if (int.TryParse(Text, out int result)) return result;
                else return null;
            }
            set
            {
                Text = (!value.HasValue) ? "" : NG.IntToString(value.Value);
            }
        }

        /// <summary>
        /// Wählt den gesamten Text aus, wenn das Steuerelement erhält den Fokus.
        /// </summary>
        /// <param name="e">Das RoutingEventArgs, das dieses Routingereignis auslöst.  Hierzu gehört der Wert des ausgelösten Ereignisses.</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Selecting everything on focus lets a new ID replace the old one in one keystroke.
            SelectAll();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Formatiert die Anzeige, wenn das Steuerelement den Fokus verliert.
        /// </summary>
        /// <param name="e">RoutedEventArgs, das dieses Routingereignis auslöst.</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Round-trips the text through the property, so it takes the setter's format and
            // unparsable input becomes empty.
            Value = Value;
            base.OnLostFocus(e);
        }
    }
}
