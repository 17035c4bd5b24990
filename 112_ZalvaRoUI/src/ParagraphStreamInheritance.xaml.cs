/*
 * Lets the user choose one of three radio-button modes and exposes the choice as a one-letter code
 * through Value. Caption and Id are plain bindable strings next to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ParagraphStreamInheritance : UserControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ParagraphStreamInheritance), new UIPropertyMetadata(""));

        [System.ComponentModel.Category("Common Properties")]
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(ParagraphStreamInheritance), new UIPropertyMetadata(""));

        [System.ComponentModel.Category("Common Properties")]
        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        /// <summary>
        /// Reading maps After to "a", Before to "b", and anything else to "o", including when no
        /// button is checked. Writing maps "a" and "b" back to their buttons, and sends any other
        /// value (null, "" or "x") to OverWrite. So after Value = "x", reading gives "o".
        /// </summary>
        public string Value
        {
            get
            {
                if (radioButtonAfter.IsChecked == true)
                {
                    return "a";
                }
                else if (radioButtonBefore.IsChecked == true)
                {
                    return "b";
                }
                else
                {
                    return "o";
                }
            }
            set
            {
                if (value == "a")
                {
                    radioButtonAfter.IsChecked = true;
                }
                else if (value == "b")
                {
                    radioButtonBefore.IsChecked = true;
                }
                else
                {
                    radioButtonOverWrite.IsChecked = true;
                }
            }
        }

        public ParagraphStreamInheritance()
        {
            InitializeComponent();
            // Bindings without an explicit source resolve against this control's own Caption and
            // Id.
            this.DataContext = this;
            // Starts on the OverWrite choice, so Value reads "o" until the user or caller changes
            // it.
            Value = "o";
        }
    }
}
