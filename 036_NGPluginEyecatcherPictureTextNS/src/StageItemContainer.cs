using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Media.Effects;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Wraps one stage item so it can be positioned on a Canvas and, while editable, carries an
    /// adorner with selection and resize handles.
    /// </summary>
    public class StageItemContainer : ContentControl
    {
        /// <summary>
        /// Helper that adorns the item in design mode.
        /// </summary>
        private StageItemContainerAdorner adorner;

        /// <summary>
        /// AdornerLayer for this item when in design mode.
        /// </summary>
        private ControlAdorner controlAdorner;

        #region Dependency properties

        public static readonly DependencyProperty ResizeModeProperty = DependencyProperty.Register("ResizeMode", typeof(StageItem.ResizeModes), typeof(StageItemContainer), new UIPropertyMetadata(StageItem.ResizeModes.Resize));

        /// <summary>
        /// ResizeMode defines the extents to which the item can be resized by the user.
        /// </summary>
        [Category("Common Properties")]
        public StageItem.ResizeModes ResizeMode
        {
            get { return (StageItem.ResizeModes)GetValue(ResizeModeProperty); }
            set { SetValue(ResizeModeProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(StageItem.SelectedModes), typeof(StageItemContainer), new UIPropertyMetadata(StageItem.SelectedModes.None));

        /// <summary>
        /// Indicates whether the item is selected and if so, whether it is the primary selection or not.
        /// </summary>
        [Category("Common Properties")]
        public StageItem.SelectedModes IsSelected
        {
            get { return (StageItem.SelectedModes)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(StageItemContainer), new UIPropertyMetadata(true, (s, e) => ((StageItemContainer)s).HandleIsEditableChanged()));

        /// <summary>
        /// Indicates whether the item can be moved or resized or not.
        /// </summary>
        [Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// The change callback mirrors the value into Canvas.Left, so the item only moves when its
        /// parent is a Canvas; other panels ignore the attached property.
        /// </summary>
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(StageItemContainer), new UIPropertyMetadata(0.0, (s, e) => Canvas.SetLeft((UIElement)s, (double)e.NewValue)));

        /// <summary>
        /// The distance of the left side of the item from the left side of the canvas. Avoid using DP.X to move items.
        /// </summary>
        [Category("Common Properties")]
        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        /// <summary>
        /// Mirrors the value into Canvas.Top in the same way as Left, so Top and the attached
        /// Canvas.Top stay equal when set through this property.
        /// </summary>
        public static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(StageItemContainer), new UIPropertyMetadata(0.0, (s, e) => Canvas.SetTop((UIElement)s, (double)e.NewValue)));

        /// <summary>
        /// The distance of the top side of the item from the top side of the canvas. Avoid using DP.Y to move items.
        /// </summary>
        [Category("Common Properties")]
        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        #endregion

        static StageItemContainer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StageItemContainer), new FrameworkPropertyMetadata(typeof(StageItemContainer)));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public StageItemContainer()
        {
            // A 16 by 16 floor keeps a resized item from shrinking below a size where its handles
            // can still be grabbed.
            MinWidth = 16.0;
            MinHeight = 16.0;
        }

        #region Event handlers

        /// <summary>
        /// Method for adding a StageItemContainerAdorner and binding to the StageItem properties. 
        /// The StageItemContainerAdorner adds handles for modifying the control when in edit mode.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Adorner and host are created here, not in the constructor, so
            // HandleIsEditableChanged finds them null and does nothing until a template is
            // applied.
            this.adorner = new StageItemContainerAdorner();
            this.controlAdorner = new ControlAdorner(this);

            // Bindings use this container as Source, so the adorner follows ResizeMode and
            // IsSelected without further code here.
            adorner.SetBinding(StageItemContainerAdorner.ResizeModeProperty, new Binding("ResizeMode") { Source = this });
            adorner.SetBinding(StageItemContainerAdorner.IsSelectedProperty, new Binding("IsSelected") { Source = this });

            // IsEditable may have changed before the template existed, when the adorner was still
            // null, so its current value is applied once now.
            HandleIsEditableChanged();
        }

        /// <summary>
        /// Depending on whether the item is editable or not, add or remove the adorner and its event handlers.
        /// </summary>
        private void HandleIsEditableChanged()
        {
            if (this.IsEditable)
            {
                if (this.controlAdorner != null)
                {
                    // GetAdornerLayer returns null when no adorner layer is found above the item,
                    // and Add would then throw; this relies on the container being inside such a
                    // layer. Calling this again while already editable adds the same adorner a
                    // second time.
                    AdornerLayer.GetAdornerLayer(this).Add(this.controlAdorner);
                    this.controlAdorner.Child = this.adorner;
                }               
            }
            else
            {
                if (this.controlAdorner != null)
                {
                    // Removing also detaches the child, so a later re-add starts from a clean
                    // host.
                    AdornerLayer.GetAdornerLayer(this).Remove(controlAdorner);
                    this.controlAdorner.Child = null;
                }
            }
        }

        #endregion
    }
}
