/*
 * Keeps a crop-ratio combo box's SelectedRatio in step with a dependency property, so the ratio
 * can be data-bound. Setting SelectedRatioBindable pushes the value into SelectedRatio, and a
 * selection change in the list pushes SelectedRatio back into the bindable property.
 */
using ZalvaRo;
using static ZalvaRo.NGPicture;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NGPluginLayoutConfigOptionsNS
{
    public class ComboBoxCropRatioBindable : ZalvaRo.UI.ComboBoxCropRatio
    {
        /// <summary>
        /// Defaults to RatioUnknown, and every change runs UpdateRatio on the owning control.
        /// </summary>
        public static readonly DependencyProperty SelectedRatioBindableProperty = DependencyProperty.Register("SelectedRatioBindable", typeof(CropSetting.CropRatios), typeof(ComboBoxCropRatioBindable),
            new UIPropertyMetadata(CropSetting.CropRatios.RatioUnknown, (s, e) =>
            {
                var crop = ((ComboBoxCropRatioBindable)s);
                crop.UpdateRatio();
            }));

        public CropSetting.CropRatios SelectedRatioBindable
        {
            get { return (CropSetting.CropRatios)GetValue(SelectedRatioBindableProperty); }
            set { SetValue(SelectedRatioBindableProperty, value); }
        }


        private void UpdateRatio()
        {
            // The inequality checks here and in OnSelectionChanged let each direction write only
            // when the two values differ, so a write that echoes back from the other side finds
            // them equal and stops.
            if(SelectedRatio != this.SelectedRatioBindable)
                this.SelectedRatio = SelectedRatioBindable;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // The base handling runs before this comparison, so whatever it does to the selection
            // comes first.
            if (SelectedRatio != this.SelectedRatioBindable)
                this.SelectedRatioBindable = SelectedRatio;
        }
    }
}
