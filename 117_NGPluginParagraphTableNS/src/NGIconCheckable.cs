/*
 * Picks one icon name and shows the matching PNG from the plug-in assembly's Images/Icons folder
 * at 16 by 16. A change to any public property reruns UpdateIcon. A change to IconExpression first
 * goes through UpdateExpression, which binds or unbinds the private State property to the nearest
 * enclosing MenuItem; changes of that bound value then rerun UpdateIcon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace NGPluginParagraphTableNS
{
    /// <summary>
    /// Menu icon of the table editor, named after an image in Images/Icons. Without IconExpression
    /// it shows Icon; with IconExpression (e.g. "IsChecked") it reads that property of the menu item
    /// it sits in and shows IconCheck when true, IconUncheck (or nothing) otherwise.
    /// </summary>
    public class NGIconCheckable : Image
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(NGIconCheckable), new UIPropertyMetadata(null, (s, e) => ((NGIconCheckable)s).UpdateIcon()));
        public static readonly DependencyProperty IconCheckProperty = DependencyProperty.Register("IconCheck", typeof(string), typeof(NGIconCheckable), new UIPropertyMetadata(null, (s, e) => ((NGIconCheckable)s).UpdateIcon()));
        public static readonly DependencyProperty IconUncheckProperty = DependencyProperty.Register("IconUncheck", typeof(string), typeof(NGIconCheckable), new UIPropertyMetadata(null, (s, e) => ((NGIconCheckable)s).UpdateIcon()));
        public static readonly DependencyProperty IconExpressionProperty = DependencyProperty.Register("IconExpression", typeof(string), typeof(NGIconCheckable), new UIPropertyMetadata(null, (s, e) => ((NGIconCheckable)s).UpdateExpression()));
        /// <summary>
        /// State is private and changed only through the binding made in UpdateExpression; it holds
        /// whatever the bound MenuItem property yields.
        /// </summary>
        private static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(object), typeof(NGIconCheckable), new UIPropertyMetadata(null, (s, e) => ((NGIconCheckable)s).UpdateIcon()));

        public string Icon { get { return (string)GetValue(IconProperty); } set { SetValue(IconProperty, value); } }
        public string IconCheck { get { return (string)GetValue(IconCheckProperty); } set { SetValue(IconCheckProperty, value); } }
        public string IconUncheck { get { return (string)GetValue(IconUncheckProperty); } set { SetValue(IconUncheckProperty, value); } }
        public string IconExpression { get { return (string)GetValue(IconExpressionProperty); } set { SetValue(IconExpressionProperty, value); } }

        public NGIconCheckable()
        {
            Width = 16;
            Height = 16;
        }

        private void UpdateExpression()
        {
            if (string.IsNullOrEmpty(IconExpression))
            {
                BindingOperations.ClearBinding(this, StateProperty);
            }
            else
            {
                // Ancestor level 1 is the nearest MenuItem above this image; with none, the
                // binding yields no value, State stays null and IconUncheck shows.
                SetBinding(StateProperty, new Binding(IconExpression) { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1) });
            }
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            string name;
            if (string.IsNullOrEmpty(IconExpression))
            {
                // Only a null Icon falls back to IconCheck; an empty Icon gives an empty name and
                // no picture.
                name = Icon ?? IconCheck;
            }
            else
            {
                // Anything but a boolean true, including null or a non-boolean value, selects
                // IconUncheck.
                name = (GetValue(StateProperty) as bool?) == true ? IconCheck : IconUncheck;
            }
            // E.g. the name "bold" loads Images/Icons/bold.png from the NGPluginParagraphTable
            // assembly; an empty name clears Source.
            Source = string.IsNullOrEmpty(name) ? null : new BitmapImage(new Uri("pack://application:,,,/NGPluginParagraphTable;component/Images/Icons/" + name + ".png"));
        }
    }
}
