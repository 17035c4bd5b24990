/*
 * Shows a security principal as an icon and a text chosen by its type, plus a bindable caption.
 * Changing SecurityPrincipalType runs a change callback that shows the one image and the one text
 * block matching the new type and collapses the other three of each. The default type is
 * Undefined. WPF does not run the change callback for the default value, so before the first
 * change the visibility of these elements comes from the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für LabelSecurityPrincipal.xaml
    /// </summary>
    public partial class LabelSecurityPrincipal : UserControl
    {
        public enum SecurityPrincipalTypes
        {
            Undefined,
            Group,
            User,
            NotFound
        }

        /// <summary>
        /// The sender is cast to LabelSecurityPrincipal because the property is registered on that
        /// type. The callback runs only when the value actually changes, so setting the same type
        /// twice does nothing.
        /// </summary>
        public static readonly DependencyProperty SecurityPrincipalTypeProperty = DependencyProperty.Register("SecurityPrincipalType", typeof(SecurityPrincipalTypes), typeof(LabelSecurityPrincipal), new UIPropertyMetadata(SecurityPrincipalTypes.Undefined, (s, e) => ((LabelSecurityPrincipal)s).OnSecurityPrincipalTypeChange((SecurityPrincipalTypes)e.NewValue)));

        [System.ComponentModel.Category("Common Properties")]
        public SecurityPrincipalTypes SecurityPrincipalType
        {
            get => (SecurityPrincipalTypes)GetValue(SecurityPrincipalTypeProperty);
            set => SetValue(SecurityPrincipalTypeProperty, value);
        }

        /// <summary>
        /// Each image and text block compares the value against its own enum member. For e ==
        /// Group, only imageGroup and textBlockGroup end up visible. A value outside the four
        /// defined members collapses all eight elements.
        /// </summary>
        private void OnSecurityPrincipalTypeChange(SecurityPrincipalTypes e)
        {
            imageUndefined.Visibility = e == SecurityPrincipalTypes.Undefined ? Visibility.Visible : Visibility.Collapsed;
            imageNotFound.Visibility = e == SecurityPrincipalTypes.NotFound ? Visibility.Visible : Visibility.Collapsed;
            imageGroup.Visibility = e == SecurityPrincipalTypes.Group ? Visibility.Visible : Visibility.Collapsed;
            imageUser.Visibility = e == SecurityPrincipalTypes.User ? Visibility.Visible : Visibility.Collapsed;
            textBlockUndefined.Visibility = e == SecurityPrincipalTypes.Undefined ? Visibility.Visible : Visibility.Collapsed;
            textBlockNotFound.Visibility = e == SecurityPrincipalTypes.NotFound ? Visibility.Visible : Visibility.Collapsed;
            textBlockGroup.Visibility = e == SecurityPrincipalTypes.Group ? Visibility.Visible : Visibility.Collapsed;
            textBlockUser.Visibility = e == SecurityPrincipalTypes.User ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Caption defaults to an empty string and has no change callback, so setting it triggers
        /// no code here.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(LabelSecurityPrincipal), new UIPropertyMetadata(""));

        [System.ComponentModel.Category("Common Properties")]
        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public LabelSecurityPrincipal()
        {
            InitializeComponent();
        }
    }
}
