/*
 * Static helpers for a WPF client: culture-aware parsing and formatting of numbers, amounts and
 * dates; searches up and down the logical and visual trees; reordering of a ListBox's
 * ObservableCollection source, with drop markers; text checks for URLs, e-mail, phone numbers,
 * keywords and file filters; and routing of errors to dialogs. The class keeps no state, and only
 * the help file paths build on the assembly location. Each move helper checks CanMoveUp or
 * CanMoveDown, collects the selection in list order through GetSelectedItems, and passes it to
 * ApplyManualSort. AmountToString writes the sign and percent markers that StringToAmount reads.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace ZalvaRo.UI
{
    public static class NGUI
    {
        /// <summary>
        /// Format strings for grouped integers, grouped numbers with two decimals, and the
        /// culture's short date pattern; 1234.5 with FormatDouble gives 1,234.50 under en-US.
        /// </summary>
        public const string FormatInt = "#,0";
        public const string FormatDouble = "#,0.00";
        public const string FormatDate = "d";

        /// <summary>
        /// Groups digits and shows up to precision optional decimals, so trailing zeros drop:
        /// precision 2 builds #,0.## and 1234.5 gives 1,234.5 under en-US. precision must lie from
        /// 0 to 5, the length of the # pool that Substring takes from; null gives an empty string.
        /// </summary>
        public static string DoubleToStringUI(this double? value, int precision = 2)
        {
            if (value != null)
            {
                return ((double)value).ToString("#,0." + "#####".Substring(0, precision), CultureInfo.CurrentCulture);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Unlike DoubleToStringUI, N keeps exactly precision decimals: 1234.5 with precision 2
        /// gives 1,234.50 under en-US.
        /// </summary>
        public static string DoubleToStringFixedUI(this double? value, int precision = 2)
        {
            if (value != null)
            {
                return ((double)value).ToString("N" + precision, CultureInfo.CurrentCulture);
            }
            else
            {
                return "";
            }
        }

        public static string IntToStringUI(int? value)
        {
            if (value != null)
            {
                // Formats through double with FormatInt; 1234567 gives 1,234,567 under en-US, and
                // null gives an empty string.
                return ((double)value).ToString(FormatInt, CultureInfo.CurrentCulture);
            }
            else
            {
                return "";
            }
        }

        public static int? StringToIntUI(string value)
        {
            int result = 0;
            // NumberStyles.Number accepts the culture's group separators, a sign and surrounding
            // spaces, so "1,234" parses to 1234 under en-US; unparsable input, null or empty gives
            // null rather than 0.
            if (int.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        public static double? StringToDoubleUI(this string value, int precision = 2)
        {
            double result = 0;
            // Parses with the current culture, then rounds to precision places: "1,234.567" gives
            // 1234.57 under en-US. Math.Round rounds half to even by default.
            if (double.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out result))
            {
                return Math.Round(result, precision);
            }
            else
            {
                return null;
            }
        }

        public static string CaptionFromUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                if (uri.Scheme == "http" || uri.Scheme == "https")
                {
                    StringBuilder result = new StringBuilder();
                    result.Append(uri.Host);
                    // A bare root path is left off, so a host-only URL yields just the host.
                    if (uri.AbsolutePath != "/")
                    {
                        result.Append(uri.AbsolutePath);
                    }
                    return result.ToString();
                }
            }
            return "";
        }

        public static void OpenFile(string path)
        {
            try
            {
                // UseShellExecute lets the shell open the file with the program registered for its
                // type; any failure becomes a warning box instead of an exception.
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception)
            {
                try
                {
                    // Only the file name goes into the message; if extracting it throws, the full
                    // path is kept.
                    path = System.IO.Path.GetFileName(path);
                }
                catch (Exception) { }
                MessageBox.Show(string.Format((string)LanguageResources.Instance["errorOpenFile"], path),
                                (string)LanguageResources.Instance["error"],
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
            }
        }

        public static void OpenUrl(string url)
        {
            try
            {
                // The shell opens the URL with its default handler; a failure shows a warning that
                // contains the URL.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format((string)LanguageResources.Instance["errorOpenUrl"], url),
                                (string)LanguageResources.Instance["error"],
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
            }
        }

        public static void HandleNotFound()
        {
            WindowNotFound.ShowWindow();
        }

        public static void HandleNotFound(Window owner)
        {
            WindowNotFound.ShowWindow(owner);
        }

        public static void HandleNotFound(Control owner)
        {
            WindowNotFound.ShowWindow(owner);
        }

        /// <summary>
        /// Directory of the assembly that holds this code, which need not be the process working
        /// directory; both help file paths are built from it.
        /// </summary>
        public static string CurrentDirectory
        {
            get 
            {
                return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// Picks a dialog by exception type: access denial shows the denied action, not-found and
        /// in-trash both show the not-found window, and anything else goes to the generic exception
        /// window. The two overloads below do the same with a Window or a Control as owner.
        /// </summary>
        public static void HandleException(this Exception ex)
        {
            if (ex is NGRestAccessDeniedException aex)
            {
                HandleAccessDenied(aex.Action);
            } else if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
            {
                HandleNotFound();
            } else
            {
                WindowException.ShowException(ex);
            }
        }

        public static void HandleException(Exception ex, Window owner)
        {
            if (ex is NGRestAccessDeniedException aex)
            {
                HandleAccessDenied(aex.Action, owner);
            } else if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
            {
                HandleNotFound(owner);
            } else
            {
                WindowException.ShowException(ex, owner);
            }
        }

        public static void HandleException(Exception ex, Control owner)
        {
            if (ex is NGRestAccessDeniedException aex)
            {
                HandleAccessDenied(aex.Action, owner);
            } else if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
            {
                HandleNotFound(owner);
            } else
            {
                WindowException.ShowException(ex, owner);
            }
        }

        public static void HandleAccessDenied(NGObject.GrantAction action)
        {
            WindowAccessDenied.ShowAccessDenied(action);
        }

        public static void HandleAccessDenied(NGObject.GrantAction action, Window owner)
        {
            WindowAccessDenied.ShowAccessDenied(action, owner);
        }

        public static void HandleAccessDenied(NGObject.GrantAction action, Control ownerControl)
        {
            WindowAccessDenied.ShowAccessDenied(action, ownerControl);
        }

        /// <summary>
        /// Starts at child's parent, so child itself is never returned, and climbs through
        /// GetParentObject until an ancestor of type T is found; null when child is null or the
        /// root is reached.
        /// </summary>
        public static T GetParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            if (child == null)
            {
                return null;
            }

            DependencyObject parentObject = GetParentObject(child);

            while (parentObject != null)
            {
                if (parentObject is T)
                {
                    return parentObject as T;
                }
                parentObject = GetParentObject(parentObject);
            }

            return null;
        }

        /// <summary>
        /// Prefers the logical parent and falls back to the visual parent.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }

            // ContentElements are not Visuals, so they are resolved here and never reach
            // VisualTreeHelper.GetParent, which accepts only Visual or Visual3D objects.
            if (child is ContentElement contentElement)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                {
                    return parent;
                }

                return (contentElement as FrameworkContentElement)?.Parent;
            }

            // A FrameworkElement with no logical parent, for example one created from a template,
            // falls through to its visual parent.
            if (child is FrameworkElement frameworkElement)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null)
                {
                    return parent;
                }
            }

            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Same upward search as GetParent, but only along logical parents, starting above child.
        /// </summary>
        public static T GetLogicalParent<T>(DependencyObject child)
            where T : DependencyObject
        {
            if (child == null)
            {
                return null;
            }

            DependencyObject parentObject = LogicalTreeHelper.GetParent(child);

            while (parentObject != null)
            {
                if (parentObject is T)
                {
                    return parentObject as T;
                }
                parentObject = LogicalTreeHelper.GetParent(parentObject);
            }

            return null;
        }

        /// <summary>
        /// Collects every logical descendant of type T depth-first, each node before its own
        /// descendants. LogicalTreeHelper can also yield plain objects such as strings; those are
        /// never searched further.
        /// </summary>
        public static List<T> GetLogicalChildren<T>(DependencyObject obj)
            where T : DependencyObject
        {
            List<T> children = new List<T>();

            foreach (object child in LogicalTreeHelper.GetChildren(obj))
            {
                if (child != null && child is T)
                {
                    children.Add(child as T);
                }
                if (child is DependencyObject)
                {
                    children.AddRange(GetLogicalChildren<T>((DependencyObject)child));
                }
            }

            return children;
        }


        /// <summary>
        /// Depth-first collection of all visual descendants of type T; the search continues below a
        /// match, so nested matches are included. Only elements whose visual tree already exists
        /// are found.
        /// </summary>
        public static List<T> GetVisualChildren<T>(DependencyObject obj)
            where T : DependencyObject
        {
            List<T> children = new List<T>();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    children.Add(child as T);
                }
                if (child != null)
                {
                    children.AddRange(GetVisualChildren<T>(child));
                }
            }

            return children;
        }

        /// <summary>
        /// Returns the first visual descendant of type T, depth-first: the whole subtree of child 0
        /// is searched before child 1 is looked at. Returns null when there is none.
        /// </summary>
        public static T GetChild<T>(DependencyObject obj)
            where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }

                T childOfChild = GetChild<T>(child);

                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search for an element of type T with the given Name. A child that is not a
        /// FrameworkElement is skipped together with its subtree, because the as-cast yields null
        /// and no recursion follows.
        /// </summary>
        public static T GetChild<T>(FrameworkElement obj, string name)
            where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(obj, i) as FrameworkElement;
                if (child != null && child is T && child.Name == name)
                {
                    return (T)child;
                    
                }
                if (child != null)
                {
                    T childOfChild = GetChild<T>(child, name);

                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Nearest Window ancestor through GetParent; null when the element has no Window above it.
        /// </summary>
        public static Window GetParentWindow(this UIElement control)
        {
            return GetParent<Window>(control);
        }

        public static BitmapImage FindImageInRessources(string Filename)
        {
            BitmapImage logo = new BitmapImage();
            // BitmapImage requires that properties set after construction go between BeginInit and
            // EndInit.
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/ZalvaRoConnectorUI;component/src/Images" + Filename);
            logo.EndInit();

            return logo;
        }

        /// <summary>
        /// Looks only at direct Items, not nested ones, for a T with the given Name; the first
        /// match wins.
        /// </summary>
        public static T FindItemByName<T>(ItemsControl itemsControl, string itemName)
            where T : Control
        {
            foreach (DependencyObject item in itemsControl.Items)
            {
                if (item is T dependencyObject)
                {
                    if (dependencyObject.Name == itemName)
                    {
                        return dependencyObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Like FindItemByName, but compares Tag as a string; a non-string Tag compares as null, so
        /// it matches only a null tagValue.
        /// </summary>
        public static T FindItemByTag<T>(ItemsControl itemsControl, string tagValue)
            where T : Control
        {
            foreach (DependencyObject item in itemsControl.Items)
            {
                if (item is T dependencyObject)
                {
                    if ((dependencyObject.Tag as string) == tagValue)
                    {
                        return dependencyObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collapsed rather than Hidden, so the element also gives up its layout space.
        /// </summary>
        public static Visibility BoolToVisibilty(this bool isVisible)
        {
            return isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Depth-first search by Name through nested ItemsControls; each item is tested before its
        /// sub-items. Every item must be a Control, because the loop casts each entry.
        /// </summary>
        public static Control GetSubItemByName(ItemsControl itemsControl, string name)
        {
            foreach (Control c in itemsControl.Items)
            {
                if (c.Name == name)
                {
                    return c;
                }

                if (c is ItemsControl x)
                {
                    Control tmp = GetSubItemByName(x, name);
                    if (tmp != null)
                    {
                        return tmp;
                    }
                }
            }

            return null;
        }

        public static bool CheckEmailAddress(this string eMail)
        {
            return Regex.IsMatch(eMail,
                @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Keeps only ASCII digits and puts a + before the first one: "0049 (30) 123" gives
        /// "+004930123". Input without digits gives an empty string, with no +.
        /// </summary>
        public static string SanitizeTelephoneNumber(string number)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < number.Length; i++)
            {
                if (number[i] >= '0' && number[i] <= '9')
                {
                    if (sb.Length == 0)
                    {
                        sb.Append('+');
                    }
                    sb.Append(number[i]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Splits on commas, trims, drops empty entries and duplicates that differ only in case
        /// (the first spelling is kept), then joins with ", ": "a, B ,b,, c" gives "a, B, c".
        /// </summary>
        public static string CleanupKeywords(string text)
        {
            List<string> keywords = new List<string>();
            foreach (string x in text.Split(','))
            {
                string clean = x.Trim();
                if (clean != "" && keywords.FirstOrDefault(c => c.Equals(clean, StringComparison.CurrentCultureIgnoreCase)) == null)
                {
                    keywords.Add(clean);
                }
            }
            StringBuilder sb = new StringBuilder();
            foreach (string x in keywords)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(x);
            }
            return sb.ToString();


        }

        public static string ValidateURL(string url)
        {
            string interim = url.Trim().Replace(" ", "-");
            if (interim == "")
            {
                return "";
            }

            if (!interim.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) &&
                !interim.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) &&
                !interim.StartsWith("ftp://", StringComparison.InvariantCultureIgnoreCase) &&
                !interim.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
            {
                interim = "http://" + interim;
            }

            if (Uri.TryCreate(interim, UriKind.Absolute, out Uri validUri))
            {
                return validUri.ToString();
            }

            return "";
        }

        /// <summary>
        /// Reads a file-dialog filter of description|pattern pairs and uses only the pattern parts
        /// at odd indexes. Each *.ext pattern becomes .ext, and duplicates are dropped with a
        /// case-sensitive check: "Images|*.png;*.jpg|Bitmaps|*.png" gives .png and .jpg.
        /// </summary>
        public static List<string> ExtractValidExtensionsFromFilter(string Filter)
        {
            List<string> extensions = new List<string>();
            string[] filterSplit = Filter.Split('|');

            for (int i = 1; i < filterSplit.Length; i = i + 2)
            {
                string allowedExtensions = filterSplit[i];
                string[] singleExtensions = allowedExtensions.Split(';');
                foreach (string singleExtension in singleExtensions)
                {
                    if (singleExtension.StartsWith("*."))
                    {
                        string ext = singleExtension.Substring(1);
                        if (!extensions.Contains(ext))
                        {
                            extensions.Add(ext);
                        }
                    }
                }
            }

            return extensions;
        }

        /// <summary>
        /// Case-insensitive suffix test, so photo.PNG matches .png; an empty list gives false.
        /// </summary>
        public static bool FilenameHasValidExtension(string filename, List<string> validExtensions)
        {
            foreach (string ext in validExtensions)
            {
                if (filename.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the ListBoxItem that belongs to owner itself, starting from invoker. A hit inside
        /// a nested list box has index -1 in owner's generator, so the search repeats upward from
        /// that hit; null when no ancestor container belongs to owner.
        /// </summary>
        public static ListBoxItem FindItemInListBox(this ListBox owner, DependencyObject invoker)
        {
            ListBoxItem hit = GetParent<ListBoxItem>(invoker);
            if (hit == null)
            {
                return null;
            }

            if (owner.ItemContainerGenerator.IndexFromContainer(hit) != -1)
            {
                return hit;
            }

            return FindItemInListBox(owner, hit);
        }

        public static void ScrollSelectedItemIntoView(ListBox listBox)
        {
            if (listBox.SelectedItem != null)
            {
                listBox.ScrollIntoView(listBox.SelectedItem);
            }
        }

        /// <summary>
        /// Moving up needs at least two items and a selection whose topmost item is not already at
        /// index 0. With nothing selected GetFirstSelectedIndex returns -1, so it is the
        /// SelectedItems count that rules that case out.
        /// </summary>
        public static bool CanMoveUp(this ListBox listBox)
        {
            if (listBox == null)
            {
                return false;
            }

            return GetFirstSelectedIndex(listBox) != 0 &&
                   listBox.Items.Count > 1 &&
                   listBox.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Mirrors CanMoveUp: the bottommost selected item must not already be the last item.
        /// </summary>
        public static bool CanMoveDown(this ListBox listBox)
        {
            if (listBox == null)
            {
                return false;
            }

            return GetLastSelectedIndex(listBox) != listBox.Items.Count - 1 &&
                   listBox.Items.Count > 1 &&
                   listBox.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Reads the selection from the generated item containers, so an item that currently has no
        /// container is passed over; -1 when no selected container is found.
        /// </summary>
        public static int GetFirstSelectedIndex(ListBox innerListBox)
        {
            if (innerListBox.Items == null)
            {
                return -1;
            }

            for (int i = 0; i < innerListBox.Items.Count; i++)
            {
                ListBoxItem item = innerListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && item.IsSelected)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Scans from the end; the same container rule and the same -1 result apply as in
        /// GetFirstSelectedIndex.
        /// </summary>
        public static int GetLastSelectedIndex(ListBox innerListBox)
        {
            for (int i = innerListBox.Items.Count - 1; i >= 0; i--)
            {
                ListBoxItem item = innerListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && item.IsSelected)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Moves itemsToMove, which must be in current list order, as one block placed after
        /// moveToIndex when moveAfter is true and before it otherwise. lastInsertAt tracks where
        /// the previous item landed, so each following item goes right behind it. Example: in
        /// [A,B,C,D,E], moving [B,D] before index 0 gives [B,D,A,C,E].
        /// </summary>
        public static void ApplyManualSort<T>(this ObservableCollection<T> allItems, List<T> itemsToMove, int moveToIndex, bool moveAfter)
        {
            int lastInsertAt = moveToIndex;
            if (!moveAfter)
            {
                lastInsertAt--;
            }

            foreach (T x in itemsToMove)
            {
                int oldPos = allItems.IndexOf(x);

                // When the target lies above the old spot, the item must land one past the
                // previous item. Moving down needs no bump, because taking the item out first
                // shifts the previous item back a place: B going 1→4 gives [A,C,D,E,B], then D
                // going 2→4 gives [A,C,E,B,D].
                if (lastInsertAt < oldPos)
                {
                    lastInsertAt++;
                }
                if (oldPos != lastInsertAt)
                {
                    allItems.Move(oldPos, lastInsertAt);
                }

                // The position is read again, because Move shifts the indexes of the items in
                // between.
                lastInsertAt = allItems.IndexOf(x);
            }

            // Makes WPF re-evaluate CanExecute, so commands see the new order.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// ItemsSource must be an ObservableCollection&lt;T&gt;, or the cast throws. The selected
        /// block moves behind the last index and keeps its order: [A,B,C,D,E] with B and D selected
        /// becomes [A,C,E,B,D].
        /// </summary>
        public static void MoveToBottom<T>(this ListBox listBox)
        {
            ObservableCollection<T> itemSource = (ObservableCollection<T>)listBox.ItemsSource;
            List<T> selectedItems = GetSelectedItems<T>(listBox);

            if (CanMoveDown(listBox))
            {
                ApplyManualSort(itemSource, selectedItems, listBox.Items.Count - 1, true);
                if (selectedItems.Count > 0)
                {
                    listBox.ScrollIntoView(selectedItems.Last());
                }
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Moves the selected block in front of index 0, keeping its order: lastInsertAt starts at
        /// -1 and is bumped to 0 for the first item.
        /// </summary>
        public static void MoveToTop<T>(this ListBox listBox)
        {
            ObservableCollection<T> itemSource = (ObservableCollection<T>)listBox.ItemsSource;
            List<T> selectedItems = GetSelectedItems<T>(listBox);

            if (CanMoveUp(listBox))
            {
                ApplyManualSort(itemSource, selectedItems, 0, false);
                if (selectedItems.Count > 0)
                {
                    listBox.ScrollIntoView(selectedItems.First());
                }
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Targets the slot after the bottommost selected item, so the block shifts down one:
        /// selecting B and C in [A,B,C,D,E] gives [A,D,B,C,E].
        /// </summary>
        public static void MoveDown<T>(this ListBox listBox)
        {
            ObservableCollection<T> itemSource = (ObservableCollection<T>)listBox.ItemsSource;
            List<T> selectedItems = GetSelectedItems<T>(listBox);

            if (CanMoveDown(listBox))
            {
                ApplyManualSort(itemSource, GetSelectedItems<T>(listBox), GetLastSelectedIndex(listBox) + 1, true);
                if (selectedItems.Count > 0)
                {
                    listBox.ScrollIntoView(selectedItems.Last());
                }
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Targets the slot before the topmost selected item: selecting C and D in [A,B,C,D,E]
        /// gives [A,C,D,B,E].
        /// </summary>
        public static void MoveUp<T>(this ListBox listBox)
        {
            ObservableCollection<T> itemSource = (ObservableCollection<T>)listBox.ItemsSource;
            List<T> selectedItems = GetSelectedItems<T>(listBox);

            if (CanMoveUp(listBox))
            {
                ApplyManualSort(itemSource, selectedItems, GetFirstSelectedIndex(listBox) - 1, false);
                if (selectedItems.Count > 0)
                {
                    listBox.ScrollIntoView(selectedItems.First());
                }
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Iterates Items rather than SelectedItems so the result follows list order, not the order
        /// of selection, which ApplyManualSort relies on. Items that are not of type T are left
        /// out.
        /// </summary>
        public static List<T> GetSelectedItems<T>(this ListBox listBox)
        {
            List<T> selectedItems = new List<T>();
            foreach (object o in listBox.Items)
            {
                if (listBox.SelectedItems.Contains(o))
                {
                    if (o is T)
                    {
                        selectedItems.Add((T)o);
                    }
                }
            }
            return selectedItems;
        }

        /// <summary>
        /// Same as the ListBox overload, for any MultiSelector such as a DataGrid.
        /// </summary>
        public static List<T> GetSelectedItems<T>(System.Windows.Controls.Primitives.MultiSelector listBox)
        {
            List<T> selectedItems = new List<T>();
            foreach (object o in listBox.Items)
            {
                if (listBox.SelectedItems.Contains(o))
                {
                    if (o is T)
                    {
                        selectedItems.Add((T)o);
                    }
                }
            }
            return selectedItems;
        }

        /// <summary>
        /// Sets Tag to "DropEffect" on dropItem's container and clears Tag on every other generated
        /// container, so at most one item carries the marker and any other use of Tag on those
        /// containers is overwritten.
        /// </summary>
        public static void DrawDropMarker(this ListBox listBox, ListBoxItem dropItem)
        {
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if ((listBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem) is ListBoxItem listBoxItem)
                {
                    if (listBoxItem == dropItem)
                    {
                        listBoxItem.Tag = "DropEffect";
                    }
                    else
                    {
                        listBoxItem.Tag = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the top or bottom drop rectangle of dropItem and hides both rectangles on every
        /// other generated container. Each container's visual tree must hold Rectangles named
        /// rectangleDropTop and rectangleDropBottom; otherwise GetChild returns null and the
        /// assignment throws.
        /// </summary>
        public static void DrawDropMarker(this ListBox innerListBox, ListBoxItem dropItem, bool bottom)
        {
            for (int i = 0; i < innerListBox.Items.Count; i++)
            {
                if ((innerListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem) is ListBoxItem listBoxItem)
                {
                    if (listBoxItem == dropItem)
                    {
                        GetChild<Rectangle>(listBoxItem, bottom ? "rectangleDropBottom" : "rectangleDropTop").Visibility = Visibility.Visible;
                    }
                    else
                    {
                        GetChild<Rectangle>(listBoxItem, "rectangleDropTop").Visibility = Visibility.Hidden;
                        GetChild<Rectangle>(listBoxItem, "rectangleDropBottom").Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Only direct children are changed; children of nested panels keep their own value.
        /// </summary>
        public static void SetChildrenVisibility(Panel panel, Visibility visibility)
        {
            foreach (UIElement e in panel.Children)
            {
                e.Visibility = visibility;
            }
        }

        /// <summary>
        /// Help topics are looked up by the window's type name.
        /// </summary>
        public static void ShowHelpForWindow(Window window, bool shop = false)
        {
            ShowHelpForWindow(window.GetType().Name, shop);
        }

        public static void ShowHelpForWindow(string helpFilePath, Window window)
        {
            ShowHelpForWindow(helpFilePath, window.GetType().Name);
        }

        public static void ShowHelpForWindow(string helpFilePath, string name)
        {
            // A window class named WindowMain opens the topic Windows\WindowMain.html inside the
            // compiled help file.
            string topicPath = "Windows\\" + name + ".html";
            HTMLHelp.DisplayTopic(helpFilePath, topicPath);
        }

        public static void ShowHelpForWindow(string name, bool forShop = false)
        {
            // forShop picks which of the two help files beside the assembly is opened.
            ShowHelpForWindow(forShop ? HelpFilePathShop : HelpFilePath, name);
        }

        public static void ShowHelpTOC(bool forShop = false)
        {
            HTMLHelp.DisplayTOC(forShop ? HelpFilePathShop : HelpFilePath);
        }

        public static string HelpFilePath
        {
            get
            {
                return System.IO.Path.Combine(CurrentDirectory, "ZalvaRo.chm");
            }
        }

        public static string HelpFilePathShop
        {
            get
            {
                return System.IO.Path.Combine(CurrentDirectory, "RaltavikShopNG.chm");
            }
        }

        /// <summary>
        /// Only the empty string is replaced with the localized fallback; null and whitespace come
        /// back unchanged.
        /// </summary>
        public static string Unnamed(this string name)
        {
            if (name != "")
            {
                return name;
            }
            else
            {
                return (string)LanguageResources.Instance["unnamed"];
            }
        }

        /// <summary>
        /// Accepts only lowercase ASCII letters, digits, hyphen, dot and underscore, so uppercase
        /// letters are rejected; an empty name passes.
        /// </summary>
        public static bool IsValidUnixFilenname(string filename)
        {
            string x = filename;
            for (int i = 0; i < x.Length; i++)
            {
                char c = x[i];
                if (!"abcdefghijklmnopqrstuvwxyz0123456789-._".Contains(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Spaces are removed first. A leading + or - makes the amount relative, a trailing % makes
        /// it a relative percentage, and anything else is absolute: "+10 %" gives RelativePercent
        /// 10, "-5" gives Relative -5 and "5" gives Absolute 5. Text that does not parse gives
        /// NGAmount.Keep.
        /// </summary>
        public static NGAmount StringToAmount(string text)
        {
            NGAmount.AmountTypes amountTypes = NGAmount.AmountTypes.Absolute;

            text = text.Replace(" ", "");

            if (text.StartsWith("+"))
            {
                amountTypes = NGAmount.AmountTypes.Relative;
                // The + is stripped, but a - stays in the text so the parsed value comes out
                // negative.
                text = text.Substring(1);
            }

            if (text.StartsWith("-"))
            {
                amountTypes = NGAmount.AmountTypes.Relative;
            }

            // Checked last, so the percent type overrides the relative type set by a sign: "-10%"
            // gives RelativePercent -10.
            if (text.EndsWith("%"))
            {
                amountTypes = NGAmount.AmountTypes.RelativePercent;
                text = text.Substring(0, text.Length - 1);
            }

            // Parsed with the current culture and rounded to two decimals.
            double? value = StringToDoubleUI(text);
            if (value != null)
            {
                return new NGAmount((double)value, amountTypes);
            }
            else
            {
                return NGAmount.Keep;
            }
        }

        /// <summary>
        /// Keep shows as empty text, absolute values in N2, relative values with a spaced sign, and
        /// percentages with a trailing " %". Under en-US, Relative -5 gives "- 5.00" and
        /// RelativePercent 10 gives "+ 10.00 %"; StringToAmount reads both back once spaces are
        /// removed.
        /// </summary>
        public static string AmountToString(NGAmount value)
        {
            if (value.AmountType == NGAmount.AmountTypes.Keep)
            {
                return "";
            }

            string result = NGUI.DoubleToStringFixedUI(value.Value, 2);

            if (value.AmountType != NGAmount.AmountTypes.Absolute)
            {
                if (result.StartsWith("-"))
                {
                    result = "- " + result.Substring(1);
                }
                else
                {
                    result = "+ " + result;
                }

                if (value.AmountType == NGAmount.AmountTypes.RelativePercent)
                {
                    result += " %";
                }
            }

            return result;
        }

        /// <summary>
        /// Abbreviated day name in the current culture, then day, month and year joined by literal
        /// dots whatever the culture's date separator is.
        /// </summary>
        public static object DateToStringUI(DateTime date)
        {
            return date.ToString("ddd, dd.MM.yyyy", CultureInfo.CurrentCulture);
        }
    }
}
