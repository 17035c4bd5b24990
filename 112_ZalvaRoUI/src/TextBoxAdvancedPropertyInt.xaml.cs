/*
 * A text box that edits the integer Value of an advanced property. A change to Value or to
 * Definition rewrites Text through NGUI.IntToStringUI, but only once a Definition is set. On
 * losing focus, the text is parsed back, replaced by the definition's default when parsing yields
 * nothing, and clamped to the optional bounds. That step casts Definition to
 * NGAdvancedPropertyDefinitionInt, so it must be of that type by then.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class TextBoxAdvancedPropertyInt : TextBox
    {
        // Define a dependency property
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(TextBoxAdvancedPropertyInt), new UIPropertyMetadata(0, (s, e) => { ((TextBoxAdvancedPropertyInt)s).UpdateText(); }));
        /// <summary>
        /// Setting Definition also refreshes the text, which covers a Value that was set before the
        /// Definition arrived.
        /// </summary>
        public static readonly DependencyProperty DefinitionProperty = DependencyProperty.Register("Definition", typeof(NGAdvancedPropertyDefinition), typeof(TextBoxAdvancedPropertyInt), new UIPropertyMetadata(null, (s, e) => { ((TextBoxAdvancedPropertyInt)s).UpdateText(); }));

        public TextBoxAdvancedPropertyInt()
        {
            MaxLength = 12;

            // This is used to un-fuck the visual style on win10.
            Style = (Style)FindResource(typeof(TextBox));
        }

        // Create a CLR property around the dependency property
        public int Value
        {
            get
            {
                return (int)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public NGAdvancedPropertyDefinition Definition
        {
            get
            {
                return (NGAdvancedPropertyDefinition)GetValue(DefinitionProperty);
            }
            set
            {
                SetValue(DefinitionProperty, value);
            }
        }

        private void UpdateText()
        {
            // Without a definition the text is left untouched, so a Value set earlier does not
            // show until Definition is set.
            if (Definition != null)
            {
                Text = NGUI.IntToStringUI(Value);
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            int? resultNullable = NGUI.StringToIntUI(Text);

            // When StringToIntUI returns null, the definition's DefaultValue replaces the input
            // rather than the previous Value.
            int result = !resultNullable.HasValue ? ((NGAdvancedPropertyDefinitionInt)Definition).DefaultValue : resultNullable.Value;

            // Each bound is nullable and applies only when set. For example, with MinValue 1 and
            // MaxValue 10, an input of 0 becomes 1 and 25 becomes 10.
            if (((NGAdvancedPropertyDefinitionInt)Definition).MinValue != null && result < ((NGAdvancedPropertyDefinitionInt)Definition).MinValue) result = (int)((NGAdvancedPropertyDefinitionInt)Definition).MinValue;
            if (((NGAdvancedPropertyDefinitionInt)Definition).MaxValue != null && result > ((NGAdvancedPropertyDefinitionInt)Definition).MaxValue) result = (int)((NGAdvancedPropertyDefinitionInt)Definition).MaxValue;

            Value = result;

            // Text is rewritten from the clamped Value here because the property callback fires
            // only when Value actually changes. Without this call, out-of-range text would stay
            // visible after clamping to the same stored number.
            UpdateText();
        }
    }
}
