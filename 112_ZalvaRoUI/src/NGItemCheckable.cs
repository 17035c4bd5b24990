/*
 * Holds a checkable item with a string Id, a Caption and an IsChecked flag as WPF dependency
 * properties, so list controls can bind to each of them.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public class NGItemCheckable : DependencyObject
    {
        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public static readonly DependencyProperty IdProperty =
            DependencyProperty.Register("Id",
                typeof(string), typeof(NGItemCheckable),
                new UIPropertyMetadata(""));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked",
                typeof(bool), typeof(NGItemCheckable),
                new UIPropertyMetadata(false));


        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption",
                typeof(string), typeof(NGItemCheckable),
                new UIPropertyMetadata(""));



        /// <summary>
        /// Leaves all three properties at their registered defaults: an empty Id and Caption, and
        /// unchecked.
        /// </summary>
        public NGItemCheckable() { }

        /// <summary>
        /// Chains to the parameterless constructor, then sets Id and Caption; IsChecked keeps its
        /// default of false, so an item built here always starts unchecked.
        /// </summary>
        public NGItemCheckable(string id, string caption)
            : this()
        {
            this.Id = id;
            this.Caption = caption;
        }
    }
}
