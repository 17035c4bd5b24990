/*
 * Draws a small mock-up of the gallery from the property item's current value. It sizes itself to
 * the crop ratio and shows either arrows or bullets. Update re-reads the value whenever it changes
 * or the control is resized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginEyecatcherGalleryNS
{
    public partial class PreviewControl : UserControl
    {
        NGValueGallery currentValue;

        public ZalvaRo.UI.PropertyItemEyecatcher PropertyItem { get; private set; }

        public PreviewControl() {
            InitializeComponent();
        }

        public PreviewControl(ZalvaRo.UI.PropertyItemEyecatcher propertyItem) : this() { 
            PropertyItem = propertyItem;
            propertyItem.ValueChanged += new ZalvaRo.UI.PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            Update();
        }

        private void Update() {
            if (PropertyItem.Value.StartsWith(NGPluginEyecatcherGallery.ID)) {
                currentValue = new NGValueGallery(PropertyItem.Value);
                // Height follows ActualWidth: Ratio4by3 turns a width of 400 into 300, and every
                // other ratio is drawn as 3 to 1, so a width of 300 gives 100. Before the first
                // layout ActualWidth is 0, which is why SizeChanged re-runs Update.
                if (currentValue.CropRatio == "Ratio4by3") {
                    this.Height = this.ActualWidth / 4 * 3;
                } else {
                    this.Height = this.ActualWidth / 3;
                }
                // Only PrevNext shows the arrows; any other style shows the bullet panel.
                if (currentValue.NavigationStyle == "PrevNext") {
                    pathNext.Visibility = Visibility.Visible;
                    pathPrev.Visibility = Visibility.Visible;
                    panelBullets.Visibility = Visibility.Collapsed;
                } else {
                    pathNext.Visibility = Visibility.Collapsed;
                    pathPrev.Visibility = Visibility.Collapsed;
                    panelBullets.Visibility = Visibility.Visible;
                }
                // The first bullet is drawn in the selected colour and the other two in the normal
                // colour. The bullets align left only when Position is Left, and right otherwise.
                bulletOne.Fill = new SolidColorBrush(currentValue.ColorSelected);
                bulletTwo.Fill = new SolidColorBrush(currentValue.Color);
                bulletThree.Fill = new SolidColorBrush(currentValue.Color);
                panelBullets.HorizontalAlignment = currentValue.Position == "Left" ? HorizontalAlignment.Left : HorizontalAlignment.Right;
            }
        }

        private void propertyItem_ValueChanged(ZalvaRo.UI.PropertyItem changedItem) {
            Update(); 
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
            Update();
        }
    }
}
