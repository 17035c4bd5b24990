/*
 * A checkable list of security principals in which the selected item can be made the single
 * default, either by double-click or through the menu handlers. Every handler acts on SelectedItem
 * and does nothing when it is not an NGSecurityPrincipalCheckable. The unchecking handlers put the
 * default back rather than clear it. A refresh click is passed on to RefreshClicked subscribers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListBoxSecurityPrincipalCheckable.xaml
    /// </summary>
    public partial class ListBoxSecurityPrincipalCheckable : ListBox
    {

        #region ItemImage (to have common nice icons for all items)
        /// <summary>ItemImage</summary>
        [Category("Common Properties")]
        public ImageSource ItemImage
        {
            get { return (ImageSource)GetValue(ItemImageProperty); }
            set { SetValue(ItemImageProperty, value); }
        }
        /// <summary>
        /// Shared image for all items, null by default; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty ItemImageProperty = DependencyProperty.Register(
                "ItemImage",
                typeof(ImageSource),
                typeof(ListBoxSecurityPrincipalCheckable),
                new UIPropertyMetadata(null)
            );
        #endregion

        #region RefreshClicked

        /// <summary>RefreshClicked</summary>
        public event Action RefreshClicked;

        #endregion


        public ListBoxSecurityPrincipalCheckable()
        {
            InitializeComponent();
        }

        private void MenuItem_Checked(object sender, RoutedEventArgs e)
        {
            SetCurrentAsDefault();
            e.Handled = true;
        }

        /// <summary>
        /// With PreventJoin false, the loop leaves the selected item as the only one with IsDefault
        /// true. For example, with items A, B and C and B selected, A and C become false and B
        /// becomes true. With PreventJoin true, the item is instead made neither default nor
        /// checked. Every entry in Items must be an NGSecurityPrincipalCheckable, or the foreach
        /// cast throws.
        /// </summary>
        private void SetCurrentAsDefault()
        {
            NGSecurityPrincipalCheckable ug = SelectedItem as NGSecurityPrincipalCheckable;
            if (ug != null)
            {
                if (!ug.PreventJoin)
                {
                    foreach (NGSecurityPrincipalCheckable ugc in Items)
                    {
                        ugc.IsDefault = (ug == ugc);
                    }
                }
                else
                {
                    ug.IsDefault = false;
                    ug.IsChecked = false;
                }
            }
        }

        private void MenuItem_Unchecked(object sender, RoutedEventArgs e)
        {
            NGSecurityPrincipalCheckable ug = SelectedItem as NGSecurityPrincipalCheckable;
            if (ug != null)
            {
                // Unchecking marks the selected item as default again, so this path cannot remove
                // the flag.
                ug.IsDefault = true;
                e.Handled = true;
            }
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetCurrentAsDefault();
        }

        private void MenuItem_Unchecked_1(object sender, RoutedEventArgs e)
        {
            NGSecurityPrincipalCheckable ug = SelectedItem as NGSecurityPrincipalCheckable;
            if (ug != null)
            {
                // A default item is checked again at once, so the default stays checked; a
                // non-default item may stay unchecked.
                if (ug.IsDefault)
                {
                    ug.IsChecked = true;
                }
                e.Handled = true;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised only when a handler is attached; with none, the click is
            // ignored.
            if (RefreshClicked != null)
            {
                RefreshClicked();
            }
        }
    }
}
