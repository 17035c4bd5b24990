/*
 * Turns the string in PreviewData into an IntroPositions value and passes it to the nested
 * position preview, which rearranges its layout.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphBlogHeadNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml
	/// </summary>
	public partial class Preview : UserControl
	{
		public static readonly DependencyProperty PreviewDataProperty =
			DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview),
				new UIPropertyMetadata("", delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { (s as Preview).Update((string)e.OldValue, (string)e.NewValue); }));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        private void Update(string oldvalue, string newvalue)
        {
            // Only the new string decides the position; the old value is ignored.
            this.previewIntroPosition.IntroPosition = NG.StringToEnum<IntroPositions>(newvalue, IntroPositions.MarginLeft);
        }

		public Preview()
		{
			this.InitializeComponent();
		}
	}
}
