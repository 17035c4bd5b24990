/*
 * Keeps an editable list of grants for one grant action, filled by dropping dragged security
 * principals or grants, or by picking a user or group in a selection window, and emptied through
 * the Delete key or a per-item button. Every addition goes through AppendGrant, which adds to
 * Grants, grows the new item's height from zero and selects it. Every removal goes through
 * RemoveGrant, which refuses non-editable grants and shrinks the item to zero before removing it.
 * AlreadyAdded, an ObjectUID match against the list's items, is the duplicate check for both the
 * drop and the picker paths. Selected grants can be dragged out as NGGrant data, and a panel
 * accepts a dropped grant only when its Action differs from the panel's own, copying it under its
 * own action.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public partial class PanelGrantsForAction : UserControl
    {
        /// <summary>
        /// Defaults to the text "Name of Grant" whenever nothing else sets the caption.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(PanelGrantsForAction), new UIPropertyMetadata("Name of Grant"));

        [System.ComponentModel.Category("Common Properties")]
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Defaults to View; it is stamped onto every grant this panel creates and decides which
        /// dragged grants it accepts.
        /// </summary>
        public static readonly DependencyProperty ActionProperty = DependencyProperty.Register("Action", typeof(NGObject.GrantAction), typeof(PanelGrantsForAction), new UIPropertyMetadata(NGObject.GrantAction.View));

        [System.ComponentModel.Category("Common Properties")]
        public NGObject.GrantAction Action
        {
            get { return (NGObject.GrantAction)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }

        /// <summary>
        /// Handed to the user and group selection windows; it stays null unless set.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PanelGrantsForAction), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the property's default is null; each instance gets its
        /// own collection from the constructor.
        /// </summary>
        public static readonly DependencyProperty GrantsProperty = DependencyProperty.Register("Grants", typeof(ObservableCollection<NGGrant>), typeof(PanelGrantsForAction));

        public ObservableCollection<NGGrant> Grants
        {
            get { return (ObservableCollection<NGGrant>)GetValue(GrantsProperty); }
            set { SetValue(GrantsProperty, value); }
        }

        public PanelGrantsForAction()
        {
            // Assigned before InitializeComponent so the collection already exists when the
            // markup's elements are created.
            Grants = new ObservableCollection<NGGrant>();
            InitializeComponent();
        }

        private void Grants_Drop(object sender, DragEventArgs e)
        {
            // Restores the colours that Grants_DragEnter switched on for an acceptable drag.
            borderGrants.Background = Brushes.White;
            borderGrants.BorderBrush = Brushes.LightGray;
            // The drag data can carry a security principal or an existing grant, so both formats
            // are read and each non-null one is handled below.
            var securityPrincipal = e.Data.GetData(typeof(NGSecurityPrincipal)) as NGSecurityPrincipal;
            var aGrant = e.Data.GetData(typeof(NGGrant)) as NGGrant;
            if (securityPrincipal != null)
            {
                // Only NGGroup and NGUser map to a principal type; any other NGSecurityPrincipal
                // stays Undefined and the drop adds nothing.
                var type = LabelSecurityPrincipal.SecurityPrincipalTypes.Undefined;
                if (securityPrincipal is NGGroup)
                    type = LabelSecurityPrincipal.SecurityPrincipalTypes.Group;
                if (securityPrincipal is NGUser)
                    type = LabelSecurityPrincipal.SecurityPrincipalTypes.User;
                if (type != LabelSecurityPrincipal.SecurityPrincipalTypes.Undefined)
                {
                    // Duplicates are detected by ObjectUID. The message names the principal, and
                    // the drop stops here.
                    if (AlreadyAdded(securityPrincipal.ObjectUID))
                    {
                        MessageBox.Show(string.Format((string)this.FindResource("AlreadyInList"), securityPrincipal.Name), (string)this.FindResource("AddSecurityPrincipal"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    if (securityPrincipal.PreventGrant)
                    {
                        MessageBox.Show(string.Format((string)this.FindResource("AddSecurityPrincipalLocked"), securityPrincipal.Name), (string)this.FindResource("AddSecurityPrincipal"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    // Access starts as Any. Because PreventGrant was rejected just above, the
                    // editable flag passed here is always true.
                    var newGrant = new NGGrant(securityPrincipal.Name, type, NGObject.GrantAccess.Any, securityPrincipal.ObjectUID, !securityPrincipal.PreventGrant, Action);
                    AppendGrant(newGrant);
                }
            }
            // A grant whose Action equals this panel's is ignored, so dropping a grant back onto
            // the panel it came from adds nothing.
            if (aGrant != null && aGrant.Action != Action)
            {
                if (AlreadyAdded(aGrant.ObjectUID))
                {
                    MessageBox.Show(string.Format((string)this.FindResource("AlreadyInList"), aGrant.Caption), (string)this.FindResource("AddSecurityPrincipal"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (!aGrant.IsEditable)
                {
                    MessageBox.Show(string.Format((string)this.FindResource("AddSecurityPrincipalLocked"), aGrant.Caption), (string)this.FindResource("AddSecurityPrincipal"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                // The copy keeps the caption, principal type, access and editability of the
                // dragged grant and replaces only its Action.
                var newGrant = new NGGrant(aGrant.Caption, aGrant.SecurityPrincipalType, aGrant.Access, aGrant.ObjectUID, aGrant.IsEditable, Action);
                AppendGrant(newGrant);
            }
            e.Handled = true;
        }

        private void AppendGrant(NGGrant grant)
        {
            Grants.Add(grant);
            // The container can be null when the item has not been generated yet; the grant is
            // then still added and selected, just without the animation.
            var listViewItem = listBoxGrants.ItemContainerGenerator.ContainerFromItem(grant) as FrameworkElement;
            if (listViewItem != null)
            {
                // Measuring with a generous bound gives the item's natural height in DesiredSize,
                // which becomes the animation's end value.
                listViewItem.Measure(new Size(1000, 1000));
                var anim = new DoubleAnimation(0, listViewItem.DesiredSize.Height, new Duration(TimeSpan.FromMilliseconds(200)))
                {
                    EasingFunction = new QuadraticEase()
                };
                // Each animation tick scrolls the grant into view, so the item stays visible while
                // it grows over the 200 ms.
                anim.CurrentTimeInvalidated += (s, e) => listBoxGrants.ScrollIntoView(grant);
                // The animation's default fill behaviour holds the end value, so the item's Height
                // stays at the measured height afterwards.
                listViewItem.BeginAnimation(FrameworkElement.HeightProperty, anim);
            }
            listBoxGrants.SelectedItem = grant;
        }

        /// <summary>
        /// Makes a linear scan of the displayed items, casting each to NGGrant and comparing
        /// ObjectUIDs with ordinal string equality; an empty list returns false.
        /// </summary>
        private bool AlreadyAdded(string objectUID)
        {
            foreach (var item in listBoxGrants.Items)
            {
                if (((NGGrant)item).ObjectUID == objectUID)
                    return true;
            }
            return false;
        }

        private void Grants_DragEnter(object sender, DragEventArgs e)
        {
            var securityPrincipal = e.Data.GetData(typeof(NGSecurityPrincipal)) as NGSecurityPrincipal;
            var aGrant = e.Data.GetData(typeof(NGGrant)) as NGGrant;
            // This is the same acceptance rule Grants_Drop applies: a user or group principal, or
            // a grant from a different action. Such data highlights the border.
            if ((securityPrincipal is NGGroup || securityPrincipal is NGUser) || (aGrant != null && aGrant.Action != Action))
            {
                borderGrants.Background = (Brush)this.FindResource("FadeBrush");
                borderGrants.BorderBrush = Brushes.SteelBlue;
            }
            else
            {
                // Rejected data shows the no-drop cursor instead of the highlight.
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void Grants_DragLeave(object sender, DragEventArgs e)
        {
            var securityPrincipal = e.Data.GetData(typeof(NGSecurityPrincipal)) as NGSecurityPrincipal;
            var aGrant = e.Data.GetData(typeof(NGGrant)) as NGGrant;
            // Colours are reset only for data that Grants_DragEnter highlighted.
            if ((securityPrincipal is NGGroup || securityPrincipal is NGUser) || (aGrant != null && aGrant.Action != Action))
            {
                borderGrants.Background = Brushes.White;
                borderGrants.BorderBrush = Brushes.LightGray;
            }
            e.Handled = true;
        }

        private void Grants_DragOver(object sender, DragEventArgs e)
        {
            var securityPrincipal = e.Data.GetData(typeof(NGSecurityPrincipal)) as NGSecurityPrincipal;
            var aGrant = e.Data.GetData(typeof(NGGrant)) as NGGrant;
            // This is the negation of the acceptance test, so rejected data keeps the no-drop
            // effect on every move. Accepted data keeps the effects the drag source allows.
            if ((!(securityPrincipal is NGGroup || securityPrincipal is NGUser)) && (aGrant == null || aGrant.Action == Action))
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void AddUser_Click(object sender, RoutedEventArgs e)
        {
            AddUser();
        }

        private void AddUser()
        {
            // The callback returns a message explaining why a user is rejected (already listed, or
            // PreventGrant set), or an empty string when the user is acceptable. These are the
            // same checks the drop path makes.
            var selected = WindowSelectUser.SelectUser(null, Session, r =>
            {
                if (AlreadyAdded(r.ObjectUID)) return string.Format((string)this.FindResource("AlreadyInList"), r.Name);
                if (r.PreventGrant) return string.Format((string)this.FindResource("AddSecurityPrincipalLocked"), r.Name);
                return "";
            });
            // A null result means nothing was chosen, so nothing is added.
            if (selected != null)
            {
                var newGrant = new NGGrant(selected.Name, LabelSecurityPrincipal.SecurityPrincipalTypes.User, NGObject.GrantAccess.Any, selected.ObjectUID, !selected.PreventGrant, Action);
                AppendGrant(newGrant);
            }
        }

        private void RemoveGrant(NGGrant grant)
        {
            // A null grant comes from pressing Delete with nothing selected, or from a button
            // without a grant in its Tag.
            if (grant == null) return;
            if (!grant.IsEditable)
            {
                MessageBox.Show(string.Format((string)this.FindResource("DeleteSecurityPrincipalLocked"), grant.Caption), (string)this.FindResource("DeleteSecurityPrincipal"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            var item = listBoxGrants.ItemContainerGenerator.ContainerFromItem(grant) as ListBoxItem;
            // Without a generated container there is nothing to animate, so the grant is removed
            // at once.
            if (item == null) { Grants.Remove(grant); return; }
            var anim = new DoubleAnimation(item.ActualHeight, 0, new Duration(TimeSpan.FromMilliseconds(200)))
            {
                EasingFunction = new QuadraticEase()
            };
            // The grant stays in Grants until the 200 ms shrink finishes, and only then is it
            // removed from the collection.
            anim.Completed += (dont, care) => Grants.Remove(grant);
            item.BeginAnimation(FrameworkElement.HeightProperty, anim);
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                RemoveGrant(listBoxGrants.SelectedItem as NGGrant);
            }
        }

        /// <summary>
        /// Records where the left button went down, relative to the root element. The mouse-move
        /// handler uses it to decide when a drag starts.
        /// </summary>
        private Point startPoint;

        private void listBoxGrants_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            startPoint = e.GetPosition(null);
        }

        private void listBoxGrants_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && listBoxGrants.SelectedItem != null)
            {
                Point mousePos = e.GetPosition(null);
                Vector diff = startPoint - mousePos;
                // A drag starts only after the pointer moves beyond the system drag threshold on
                // either axis. For example, with a threshold of 4, a 5-pixel horizontal move
                // starts a drag and a 3-pixel one does not.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // The selected grant is offered under the NGGrant format with Copy as the only
                    // allowed effect. Drop targets therefore add a new grant and never take this
                    // one away.
                    var data = new DataObject(typeof(NGGrant), listBoxGrants.SelectedItem);
                    DragDrop.DoDragDrop(sender as ListBox, data, DragDropEffects.Copy);
                }
            }
        }

        private void AddGroup_Click(object sender, RoutedEventArgs e)
        {
            AddGroup();
        }

        private void AddGroup()
        {
            // The callback returns a message explaining why a group is rejected, or an empty
            // string when the group is acceptable, just as in AddUser.
            var selected = WindowSelectGroup.SelectGroup(null, Session, r =>
            {
                if (AlreadyAdded(r.ObjectUID)) return string.Format((string)this.FindResource("AlreadyInList"), r.Name);
                if (r.PreventGrant) return string.Format((string)this.FindResource("AddSecurityPrincipalLocked"), r.Name);
                return "";
            });
            if (selected != null)
            {
                // Unlike the drop path, the principal type here is always Group, whatever the
                // selection window returns.
                var newGrant = new NGGrant(selected.Name, LabelSecurityPrincipal.SecurityPrincipalTypes.Group, NGObject.GrantAccess.Any, selected.ObjectUID, !selected.PreventGrant, Action);
                AppendGrant(newGrant);
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Expects the button's Tag to hold its grant; a null Tag reaches RemoveGrant's null
            // guard.
            RemoveGrant((NGGrant)((Button)sender).Tag);
        }



    }
}
