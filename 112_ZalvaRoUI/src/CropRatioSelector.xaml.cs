/*
 * Lets the user pick a crop ratio from a drop-down of eleven buttons, each tagged with a string
 * that is converted to a CropRatios value. Setting SelectedCropRatio, in code or by a menu click,
 * reruns UpdateSelectedCropRatio, which shows only the image whose Tag matches and shows the edit
 * button only once a ratio is known. Two bubbling routed events go out: SelectedCropRatioChanged
 * after a menu choice, and Click when the main part or the edit button is pressed while a ratio is
 * selected. With no ratio, pressing the main part opens the drop-down instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for CropRatioSelector.xaml
    /// </summary>
    public partial class CropRatioSelector : UserControl
    {
        private ImageButton[] allButtons;
        /// <summary>
        /// The images whose Tag strings are compared with SelectedCropRatio; an image left out of
        /// this array is never hidden or shown by the selection.
        /// </summary>
        private Image[] allImages;
        private TextBlock[] allTextBlocks;

        public static readonly RoutedEvent SelectedCropRatioChangedRoutedEvent = EventManager.RegisterRoutedEvent(
            "SelectedCropRatioChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CropRatioSelector));

        public event RoutedEventHandler SelectedCropRatioChanged
        {
            add { AddHandler(SelectedCropRatioChangedRoutedEvent, value); }
            remove { RemoveHandler(SelectedCropRatioChangedRoutedEvent, value); }
        }

		public static readonly RoutedEvent ClickRoutedEvent = EventManager.RegisterRoutedEvent(
	"Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CropRatioSelector));

		public event RoutedEventHandler Click
		{
			add { AddHandler(ClickRoutedEvent, value); }
			remove { RemoveHandler(ClickRoutedEvent, value); }
		}
		
		/// <summary>
		/// The default is RatioUnknown. A WPF change callback runs only when the value actually
		/// changes, so the default never triggers it; this is why the constructor calls
		/// UpdateSelectedCropRatio itself.
		/// </summary>
		public static readonly DependencyProperty SelectedCropRatioProperty = DependencyProperty.Register("SelectedCropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(CropRatioSelector), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.RatioUnknown, new PropertyChangedCallback((s, e) =>
        {
			((CropRatioSelector)s).UpdateSelectedCropRatio();
		})));

        [System.ComponentModel.Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios SelectedCropRatio
        {
            get { return (NGPicture.CropSetting.CropRatios)GetValue(SelectedCropRatioProperty); }
            set { SetValue(SelectedCropRatioProperty, value); }
        }

        private void UpdateSelectedCropRatio()
        {
            foreach (var image in allImages)
            {
                // A Tag that fails to convert falls back to RatioUnknown, so such an image is
                // shown exactly when nothing is selected.
                image.Visibility = NGUI.BoolToVisibilty((NG.StringToEnum<NGPicture.CropSetting.CropRatios>((string)image.Tag, NGPicture.CropSetting.CropRatios.RatioUnknown)) == SelectedCropRatio);
            }
            buttonEdit.Visibility = NGUI.BoolToVisibilty(SelectedCropRatio != NGPicture.CropSetting.CropRatios.RatioUnknown);
        }
        
        private double GetTextWidth(string text)
        {
            var textBlock = new TextBlock() { Text = text };
            // An infinite size lets the block report its natural one-line width. The block sits
            // outside the visual tree, so it is measured with TextBlock defaults rather than any
            // style on the shown blocks.
            textBlock.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            return textBlock.DesiredSize.Width;
        }

		public CropRatioSelector()
        {
            InitializeComponent();
            allButtons = new ImageButton[] { buttonNone, button3by1, button4by3, button1by1, button3by4, button1by3, button16by9, button2by1, button2by3, button1by2, button3by2 };
            allImages = new Image[] { imageNone, image3by1, image4by3, image1by1, image3by4, image1by3, image16by9, image2by1, image2by3, image1by2, image3by2 };
            allTextBlocks = new TextBlock[] { textBlockNone, textBlock3by1, textBlock4by3, textBlock1by1, textBlock3by4, textBlock1by3, textBlock16by9, textBlock2by1, textBlock2by3, textBlock1by2, textBlock3by2 };
            // All labels get the widest label's width so the menu entries line up, e.g. measured
            // widths 30, 52 and 41 all become 52.
            var maxWidth = 0.0;
            foreach (var textBlock in allTextBlocks)
                maxWidth = Math.Max(maxWidth, GetTextWidth(textBlock.Text));
            foreach (var textBlock in allTextBlocks)
                textBlock.Width = maxWidth;

            UpdateSelectedCropRatio();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // The property is set before the event is raised, so handlers read the new ratio. The
            // event is raised even when the same ratio is clicked again.
            SelectedCropRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>((string)((Button)sender).Tag, NGPicture.CropSetting.CropRatios.RatioUnknown);
            splitButton.IsOpen = false;
			RaiseEvent(new RoutedEventArgs(CropRatioSelector.SelectedCropRatioChangedRoutedEvent, this));
		}

		private void splitButton_Click(object sender, RoutedEventArgs e)
		{
			// With no ratio chosen there is nothing to act on, so the press opens the menu to
			// force a choice.
			if (SelectedCropRatio != NGPicture.CropSetting.CropRatios.RatioUnknown)
			{
				RaiseEvent(new RoutedEventArgs(CropRatioSelector.ClickRoutedEvent, this));
			}
			else
			{
				splitButton.IsOpen = true;
			}
		}

		private void buttonEdit_Click(object sender, RoutedEventArgs e)
		{
			// Does nothing while no ratio is selected.
			if (SelectedCropRatio != NGPicture.CropSetting.CropRatios.RatioUnknown)
			{
				RaiseEvent(new RoutedEventArgs(CropRatioSelector.ClickRoutedEvent, this));
				splitButton.IsOpen = false;
			}
		}
	}
}
