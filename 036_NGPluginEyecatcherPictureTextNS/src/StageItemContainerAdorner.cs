/*
 * Shows or hides the selection outline and eight resize handles of a stage item, based on its
 * selection state and resize mode. OnApplyTemplate finds the named template parts, stores them in
 * fields and calls UpdateHandles. After that, every change to IsSelected or ResizeMode calls
 * UpdateHandles again through its property-changed callback; StageItemContainer binds both
 * properties to its own. These callbacks can run before the template is applied, when the fields
 * are still null. Because every part is null-checked, such early calls change nothing, and the
 * state is applied once OnApplyTemplate runs.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Media.Effects;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// These attributes list the part names and types that OnApplyTemplate fetches. A template that
    /// leaves out a part only loses that element, because every use of a part is null-checked.
    /// </summary>
    [TemplatePart(Name = "dashBorder", Type = typeof(Rectangle))]
    [TemplatePart(Name = "thumbRightBottom", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbRightTop", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbLeftBottom", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbLeftTop", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbCenterTop", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbCenterBottom", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbRightCenter", Type = typeof(ThumbScale))]
    [TemplatePart(Name = "thumbLeftCenter", Type = typeof(ThumbScale))]
    public class StageItemContainerAdorner : Control
    {
        /// <summary>
        /// Highlights the item with a dashed line border.
        /// </summary>
        private Rectangle dashBorder;

        /// <summary>
        /// Resize handles
        /// </summary>
        private ThumbScale thumbRightBottom, thumbRightTop, thumbLeftBottom, thumbLeftTop, thumbCenterTop, thumbCenterBottom, thumbRightCenter, thumbLeftCenter;

        #region Dependency properties

        /// <summary>
        /// The default None hides everything until a selection value arrives. The callback ignores
        /// the old and new values and rebuilds all visibilities from both IsSelected and
        /// ResizeMode, so the two properties can change in any order.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(StageItem.SelectedModes), typeof(StageItemContainerAdorner), new UIPropertyMetadata(StageItem.SelectedModes.None, (s, e) => ((StageItemContainerAdorner)s).UpdateHandles()));

        /// <summary>
        /// Indicates whether the item is selected and if so, whether it is the primary selection or not.
        /// </summary>
        [Category("Common Properties")]
        public StageItem.SelectedModes IsSelected
        {
            get { return (StageItem.SelectedModes)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The default Resize shows all eight handles once the item becomes the primary selection.
        /// A change here has a visible effect only while IsSelected is SelectedPrimary, because the
        /// other selection states hide every handle whatever the mode is.
        /// </summary>
        public static readonly DependencyProperty ResizeModeProperty = DependencyProperty.Register("ResizeMode", typeof(StageItem.ResizeModes), typeof(StageItemContainerAdorner), new UIPropertyMetadata(StageItem.ResizeModes.Resize, (s, e) => ((StageItemContainerAdorner)s).UpdateHandles()));

        /// <summary>
        /// ResizeMode defines the extents to which the item can be resized by the user.
        /// </summary>
        [Category("Common Properties")]
        public StageItem.ResizeModes ResizeMode
        {
            get { return (StageItem.ResizeModes)GetValue(ResizeModeProperty); }
            set { SetValue(ResizeModeProperty, value); }
        }

        #endregion
        static StageItemContainerAdorner()
        {
            // Points the default style lookup at this type, so the theme style keyed by
            // StageItemContainerAdorner supplies the template with the named parts below.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StageItemContainerAdorner), new FrameworkPropertyMetadata(typeof(StageItemContainerAdorner)));
        }

        /// <summary>
        /// Connect the sub-parts of the template with references by searching their names. 
        /// These references can be manipulated to show or hide handles depending on the selected/unselected state and the resizing mode.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call runs first so the template's visual tree is in place before
            // GetTemplateChild searches it.
            base.OnApplyTemplate();

            // GetTemplateChild returns null for a missing name, and the explicit cast keeps that
            // null. A part that has the right name but a different type throws
            // InvalidCastException here.
            dashBorder = (Rectangle)GetTemplateChild("dashBorder");
            thumbRightBottom = (ThumbScale)GetTemplateChild("thumbRightBottom");
            thumbRightTop = (ThumbScale)GetTemplateChild("thumbRightTop");
            thumbLeftBottom = (ThumbScale)GetTemplateChild("thumbLeftBottom");
            thumbLeftTop = (ThumbScale)GetTemplateChild("thumbLeftTop");
            thumbCenterTop = (ThumbScale)GetTemplateChild("thumbCenterTop");
            thumbCenterBottom = (ThumbScale)GetTemplateChild("thumbCenterBottom");
            thumbRightCenter = (ThumbScale)GetTemplateChild("thumbRightCenter");
            thumbLeftCenter = (ThumbScale)GetTemplateChild("thumbLeftCenter");

            // Applies the current IsSelected and ResizeMode right away, since any callback that
            // fired before this point found no parts to update.
            UpdateHandles();
        }

        /// <summary>
        /// Show or hide handles depending on the selection or resizing state.
        /// </summary>
        private void UpdateHandles()
        {
            // In every branch below, each of the nine parts is set explicitly, not toggled. The
            // result therefore depends only on the two current property values and not on what was
            // shown before.
            switch (IsSelected)
            {
                // An unselected item shows no border and no handles.
                case StageItem.SelectedModes.None:
                    if (dashBorder != null) dashBorder.Visibility = Visibility.Collapsed;
                    if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Collapsed;
                    if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Collapsed;
                    if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Collapsed;
                    if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Collapsed;
                    if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Collapsed;
                    if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Collapsed;
                    if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Collapsed;
                    if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Collapsed;
                    break;
                // A secondary member of a selection shows only the dashed border. With several
                // items selected, all are outlined but only the primary one gets resize handles.
                case StageItem.SelectedModes.Selected:
                    if (dashBorder != null) dashBorder.Visibility = Visibility.Visible;
                    if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Collapsed;
                    if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Collapsed;
                    if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Collapsed;
                    if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Collapsed;
                    if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Collapsed;
                    if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Collapsed;
                    if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Collapsed;
                    if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Collapsed;
                    break;
                // The primary selection always shows the border. Which handles appear then depends
                // on ResizeMode.
                case StageItem.SelectedModes.SelectedPrimary:
                    if (dashBorder != null) dashBorder.Visibility = Visibility.Visible;
                    // For example, with SelectedPrimary and ResizeHeight, the border and the top
                    // and bottom center handles are visible and the other six handles are
                    // collapsed.
                    switch (this.ResizeMode)
                    {
                        // Fixed shows the outline with no handles at all, so the user can see the
                        // item is selected but cannot resize it.
                        case StageItem.ResizeModes.Fixed:
                            if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Collapsed;
                            if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Collapsed;
                            if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Collapsed;
                            if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Collapsed;
                            if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Collapsed;
                            if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Collapsed;
                            if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Collapsed;
                            if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Collapsed;
                            break;
                        // Only the two handles on the top and bottom edges are shown, the ones
                        // placed where a drag would change the height.
                        case StageItem.ResizeModes.ResizeHeight:
                            if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Collapsed;
                            if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Collapsed;
                            if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Collapsed;
                            if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Collapsed;
                            if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Visible;
                            if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Visible;
                            if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Collapsed;
                            if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Collapsed;
                            break;
                        // Only the two handles on the left and right edges are shown, the ones
                        // placed where a drag would change the width.
                        case StageItem.ResizeModes.ResizeWidth:
                            if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Collapsed;
                            if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Collapsed;
                            if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Collapsed;
                            if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Collapsed;
                            if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Collapsed;
                            if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Collapsed;
                            if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Visible;
                            if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Visible;
                            break;
                        // Every corner and edge handle is shown, eight in all.
                        case StageItem.ResizeModes.Resize:
                            if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Visible;
                            if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Visible;
                            if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Visible;
                            if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Visible;
                            if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Visible;
                            if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Visible;
                            if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Visible;
                            if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Visible;
                            break;
                        // Only the four corner handles are shown. The four edge-center handles,
                        // which each sit on a single side, stay collapsed in this mode.
                        case StageItem.ResizeModes.ResizeKeepRatio:
                            if (thumbRightBottom != null) thumbRightBottom.Visibility = Visibility.Visible;
                            if (thumbRightTop != null) thumbRightTop.Visibility = Visibility.Visible;
                            if (thumbLeftBottom != null) thumbLeftBottom.Visibility = Visibility.Visible;
                            if (thumbLeftTop != null) thumbLeftTop.Visibility = Visibility.Visible;
                            if (thumbCenterTop != null) thumbCenterTop.Visibility = Visibility.Collapsed;
                            if (thumbCenterBottom != null) thumbCenterBottom.Visibility = Visibility.Collapsed;
                            if (thumbRightCenter != null) thumbRightCenter.Visibility = Visibility.Collapsed;
                            if (thumbLeftCenter != null) thumbLeftCenter.Visibility = Visibility.Collapsed;
                            break;


                    }
                    // Ends the SelectedPrimary case after the inner switch on ResizeMode has set
                    // the handles.
                    break;

            }
        }
    }
}
