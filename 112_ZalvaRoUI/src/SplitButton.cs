/*
 * A DropDownButton variant with a separate action part. When the template is applied, the part
 * named PART_ActionButton is assigned to the inherited Button property. Four dependency properties
 * are exposed for styling and binding: drop-down visibility, an alternate colour scheme, a
 * horizontal arrow and a checked state. This class itself reads none of them.
 */
namespace ZalvaRo.UI
{
    using System.Windows;
    using System.Windows.Controls;

    public class SplitButton : DropDownButton
    {
        public static readonly DependencyProperty DropDownVisibilityProperty =
            DependencyProperty.Register("DropDownVisibility", typeof(Visibility), typeof(SplitButton), new UIPropertyMetadata(Visibility.Visible));

        [System.ComponentModel.Category("Common Properties")]
        public Visibility DropDownVisibility
        {
            get { return (Visibility)GetValue(DropDownVisibilityProperty); }
            set { SetValue(DropDownVisibilityProperty, value); }
        }

        public static readonly DependencyProperty AlternateColorSchemeProperty =
            DependencyProperty.Register("AlternateColorScheme", typeof(bool), typeof(SplitButton), new UIPropertyMetadata(false));

        [System.ComponentModel.Category("Common Properties")]
        public bool AlternateColorScheme
        {
            get { return (bool)GetValue(AlternateColorSchemeProperty); }
            set { SetValue(AlternateColorSchemeProperty, value); }
        }

        public static readonly DependencyProperty HorizontalArrowProperty =
            DependencyProperty.Register("HorizontalArrow", typeof(bool), typeof(SplitButton), new UIPropertyMetadata(false));

        [System.ComponentModel.Category("Common Properties")]
        public bool HorizontalArrow
        {
            get { return (bool)GetValue(HorizontalArrowProperty); }
            set { SetValue(HorizontalArrowProperty, value); }
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(SplitButton), new UIPropertyMetadata(false));

        [System.ComponentModel.Category("Common Properties")]
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        static SplitButton()
        {
            // Pointing the default style key at SplitButton makes the theme style for this type
            // apply instead of the base class's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton),
                new FrameworkPropertyMetadata(typeof(SplitButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Runs after the base setup, so the template's action button is assigned regardless of
            // what the base did. If the part is missing or is not a Button, the as cast stores
            // null.
            this.Button = this.GetTemplateChild("PART_ActionButton") as Button;
        }
    }
}
