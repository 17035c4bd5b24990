/*
 * Extends a text box with a clear action and a watermark string. When a template is applied, the
 * control looks up the image named PART_Reset, and a left click on that image empties the text.
 */
namespace ZalvaRo.UI
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class SearchBox : TextBox
    {
        Image imageReset;

        public static readonly DependencyProperty WatermarkTextProperty =
            DependencyProperty.Register("WatermarkText", typeof(string), typeof(SearchBox), new UIPropertyMetadata(""));

        static SearchBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox),
                new FrameworkPropertyMetadata(typeof(SearchBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Detaching from the previous template's image first means a re-applied template
            // leaves no stale handler behind.
            if (imageReset != null)
            {
                imageReset.MouseLeftButtonDown -= imageReset_MouseLeftButtonDown;
            }
            // The part is optional: if it is absent or is not an Image, the as cast yields null
            // and no click handling is wired.
            imageReset = this.GetTemplateChild("PART_Reset") as Image;
            if (imageReset != null)
            {
                imageReset.MouseLeftButtonDown += imageReset_MouseLeftButtonDown;
            }
        }

        void imageReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Text = "";
        }

        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set { SetValue(WatermarkTextProperty, value); }
        }
    }
}
