/*
 * Edits one realm membership in a modal dialog: member, not a member, or member until a chosen
 * date. Window_Loaded maps the item onto three radio buttons and a date picker. OK writes the
 * choice straight back into the passed item and closes with true. The item is changed in place,
 * and the window sends nothing to a server.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditRealmMembership.xaml
    /// </summary>
    public partial class WindowEditRealmMembership : Window
    {
        private RealmMembershipItem realmMembershipItem;

        public WindowEditRealmMembership(RealmMembershipItem realmMembershipItem)
        {
            InitializeComponent();

            this.realmMembershipItem = realmMembershipItem;
        }

        public static bool Show(RealmMembershipItem realmMembershipItem)
        {
            WindowEditRealmMembership w = new WindowEditRealmMembership(realmMembershipItem);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (bool)w.ShowDialog();
        }

        public static bool Show(RealmMembershipItem realmMembershipItem, Window owner)
        {
            WindowEditRealmMembership w = new WindowEditRealmMembership(realmMembershipItem);
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            w.Owner = owner;
            return (bool)w.ShowDialog();
        }

        public static bool Show(RealmMembershipItem realmMembershipItem, Control owner)
        {
            Window wOwner = NGUI.GetParentWindow(owner);
            return Show(realmMembershipItem, wOwner);
        }

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }
        
        private void WriteToControls()
        {
            runRealm.Text = realmMembershipItem.Realm.DisplayName;

            // DateTime.MinValue marks a membership with no expiry date. A member with that value
            // gets Yes, and a member with a real date gets Expire with the picker set to that
            // date.
            if (realmMembershipItem.IsMember)
            {
                if (realmMembershipItem.Expires != DateTime.MinValue)
                {
                    datePickerExpire.Value = realmMembershipItem.Expires;
                    radioButtonExpire.IsChecked = true;
                }
                else
                {
                    radioButtonYes.IsChecked = true;
                }
            }
            else
            {
                radioButtonNo.IsChecked = true;
            }
        }

        /// <summary>
        /// No and Yes both reset Expires to DateTime.MinValue, so an earlier date does not linger.
        /// Only Expire copies the picker's value.
        /// </summary>
        private void ReadFromControls()
        {
            if (radioButtonNo.IsChecked == true)
            {
                realmMembershipItem.IsMember = false;
                realmMembershipItem.Expires = DateTime.MinValue;
            }
            if (radioButtonYes.IsChecked == true)
            {
                realmMembershipItem.IsMember = true;
                realmMembershipItem.Expires = DateTime.MinValue;
            }
            if (radioButtonExpire.IsChecked == true)
            {
                realmMembershipItem.IsMember = true;
                realmMembershipItem.Expires = datePickerExpire.Value;
            }

        }

        private bool Validate()
        {
            return true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// DialogResult is set only when Accept succeeds, which closes the dialog and makes Show
        /// return true.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        /// <summary>
        /// Each quick-date button carries its day count in Tag, which must be a boxed int for the
        /// cast. For example, Tag 30 sets the picker to midnight of today's date plus 30 days.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            int days = (int)((Button)sender).Tag;
            datePickerExpire.Value = DateTime.Now.Date.AddDays(days);
        }
    }
}
