/*
 * An editor panel for box items. Setting CurrentItem copies its background, shadow and opacity
 * into three controls. When the user changes a control, the new value is written to every
 * StageItemBox currently selected on the stage, not only to CurrentItem. The change handlers
 * compare against currentItem, so CurrentItem must be set before they can run.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Interaction logic for StageItemBoxEditor.xaml
    /// </summary>
    public partial class StageItemBoxEditor : UserControl
    {
        /// <summary>
        /// The item whose values the controls show; each handler compares the control's value
        /// against it.
        /// </summary>
        StageItemBox currentItem;
        Stage stage;

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(StageItemBoxEditor), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public StageItemBox CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; WriteToControls(); }
        }

        private void WriteToControls()
        {
            editorBackground.SelectedBackground = currentItem.Background;
            editorShadow.SelectedShadow = currentItem.Shadow;
            sliderOpacity.SelectedOpacity = currentItem.Opacity;
        }

        public void FocusEx()
        {
        }

        public StageItemBoxEditor(Stage stage, NGSession session)
        {
            InitializeComponent();
            // The stage is kept so the handlers can reach its current selection.
            this.stage = stage;
            Session = session;
        }

        private void editorBackground_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                // An equal value skips the loop. This happens, for example, when the control only
                // received the current item's background from WriteToControls.
                if (!editorBackground.SelectedBackground.Equals(currentItem.Background))
                    foreach (StageItemBox item in stage.SelectedItems<StageItemBox>())
                        item.Background = editorBackground.SelectedBackground;
            }
        }

        private void editorShadow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedShadow")
            {
                // Same guard as for the background: the shadow is written to the selection only
                // when it differs from the current item's shadow.
                if (!editorShadow.SelectedShadow.Equals(currentItem.Shadow))
                    foreach (StageItemBox item in stage.SelectedItems<StageItemBox>())
                        item.Shadow = editorShadow.SelectedShadow;
            }
        }

        private void sliderOpacity_Changed(object sender, RoutedEventArgs e)
        {
            // Opacity is compared as an int percentage, the same unit the box stores.
            if (sliderOpacity.SelectedOpacity != currentItem.Opacity)
                foreach (StageItemBox item in stage.SelectedItems<StageItemBox>())
                    item.Opacity = sliderOpacity.SelectedOpacity;
        }
    }
}
