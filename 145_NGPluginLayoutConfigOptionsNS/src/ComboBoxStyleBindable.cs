using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutConfigOptionsNS
{
    /// <summary>
    /// ComboBoxStyleWithPreview with a bindable mirror of SelectedUID (the base property is not a
    /// dependency property), in the manner of ComboBoxCropRatioBindable.
    /// </summary>
    public class ComboBoxStyleBindable : ZalvaRo.UI.ComboBoxStyleWithPreview
    {
        public static readonly DependencyProperty SelectedUIDBindableProperty = DependencyProperty.Register("SelectedUIDBindable", typeof(string), typeof(ComboBoxStyleBindable),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, e) =>
            {
                ((ComboBoxStyleBindable)s).UpdateUID();
            }));

        public string SelectedUIDBindable
        {
            get { return (string)GetValue(SelectedUIDBindableProperty); }
            set { SetValue(SelectedUIDBindableProperty, value); }
        }

        private void UpdateUID()
        {
            // The base keeps the UID and selects it again once its styles have loaded.
            if (SelectedUID != SelectedUIDBindable)
                SelectedUID = SelectedUIDBindable;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Only a real selection is copied back, so clearing the list while it reloads keeps
            // the stored UID.
            if (SelectedItem != null && SelectedUID != SelectedUIDBindable)
                SelectedUIDBindable = SelectedUID;
        }
    }
}
