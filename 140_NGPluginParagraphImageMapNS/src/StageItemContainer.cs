/*
 * Hosts one StageItem as its content and attaches a StageItemAdorner to itself. It turns presses
 * on the item into selection changes, drags and double-click notices. It listens to the item's
 * PropertyChanged and redraws the adorner when SelectionState changes. A press records the pointer
 * relative to the parent stage, updates the selection and captures the mouse. Once a move passes
 * the system drag distance, each increment goes to the stage's MoveSelectedChildren, and release
 * ends the drag.
 */
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel;
using System;

namespace NGPluginParagraphImageMapNS
{
    internal class StageItemContainer : ContentControl
    {

        //--- Members -------------------------------------------------------

        private bool moving;
        /// <summary>
        /// mouseDown marks a press in progress; moving becomes true only after the pointer passes
        /// the drag threshold during that press.
        /// </summary>
        private bool mouseDown;
        /// <summary>
        /// Kept relative to the parent stage rather than this control, so it stays valid while the
        /// control itself moves.
        /// </summary>
        private Point lastMovePosition;
        private Adorner adorner;

        //--- Constructors -------------------------------------------------------

        public StageItemContainer()
        {
            // The adorner is created once here but is added to the adorner layer only in
            // OnApplyTemplate.
            this.adorner = new StageItemAdorner(this);
        }

        //--- Methods -------------------------------------------------------

        protected override void OnContentChanged(object oldContent, object newContent)
        {

            // defaul implementation of OnContentChanged
            base.OnContentChanged(oldContent, newContent);

            // Subscribing the new item and unsubscribing the old one keeps only the current
            // content hooked. A fresh delegate still removes the earlier one, because delegates
            // compare equal by target and method.
            if (newContent is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)newContent).PropertyChanged += new PropertyChangedEventHandler(stageItem_PropertyChanged);
            }

            if (oldContent is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)oldContent).PropertyChanged -= new PropertyChangedEventHandler(stageItem_PropertyChanged);
            }

        }

        private void stageItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "SelectionState")
            {
                UpdateAdorner();
            }

        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {

            base.OnMouseLeftButtonDown(e);
            // Marking the event handled stops the press from bubbling further up the tree.
            e.Handled = true;

            this.lastMovePosition = e.GetPosition(MyStageItem.ParentStage);
            this.mouseDown = true;

            // update selection states
            UpdateSelection();

            // capture mouse
            this.CaptureMouse();

            if (e.ClickCount == 2)
            {

                // as any item is doubleclick, mouse up will never happen. therefore, release management directly.
                this.mouseDown = false;
                this.ReleaseMouseCapture();
                this.moving = false;

                MyStageItem.ParentStage.OnItemDoubleClicked(MyStageItem);

            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {

            base.OnMouseMove(e);

            Point thisPosition = e.GetPosition(MyStageItem.ParentStage);
            Point delta = new Point(thisPosition.X - this.lastMovePosition.X, thisPosition.Y - this.lastMovePosition.Y);

            if ((this.mouseDown) && (!moving))
            {

                // The delta here still spans back to the press point. So once the threshold is
                // passed, the block below moves the selection by the whole distance travelled, and
                // the item catches up with the pointer.
                if ((Math.Abs(delta.X) > System.Windows.SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(delta.Y) > System.Windows.SystemParameters.MinimumVerticalDragDistance))
                {
                    this.lastMovePosition = thisPosition;
                    this.moving = true;

                }
            }

            // move only by delta
            if (moving)
            {
                // The delta goes to the stage rather than to this item.
                MyStageItem.ParentStage.MoveSelectedChildren(delta);
                this.lastMovePosition = thisPosition;
            }


        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.mouseDown = false;
            this.ReleaseMouseCapture();
            this.moving = false;
        }

        private StageItem MyStageItem
        {
            get { return this.Content as StageItem; }
        }

        /// <summary>
        /// With Shift, a click toggles between None and Selected and leaves a primary item
        /// unchanged. Without it, a click on an unselected item makes that item the only, primary
        /// selection. A click on a Selected item makes it primary, demotes the old primary to
        /// Selected and keeps the others. A click on the primary item changes nothing.
        /// </summary>
        private void UpdateSelection()
        {

            // This is an exact comparison, so Shift combined with Ctrl or Alt falls through to the
            // plain-click branch.
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {

                // toggle one item with selected/not selected
                switch (MyStageItem.SelectionState)
                {
                    case StageItem.SelectionStates.None:
                        MyStageItem.SelectionState = StageItem.SelectionStates.Selected;
                        break;
                    case StageItem.SelectionStates.Selected:
                        MyStageItem.SelectionState = StageItem.SelectionStates.None;
                        break;
                }

            }
            else
            {

                if (MyStageItem.SelectionState == StageItem.SelectionStates.None)
                {

                    // select one item, deselect others
                    foreach (StageItem stageItem in MyStageItem.ParentStage.ItemsSource)
                    {
                        stageItem.SelectionState = (stageItem == MyStageItem) ? StageItem.SelectionStates.SelectedPrimary : StageItem.SelectionStates.None;
                    }

                }
                else
                {

                    // as the item was already selected before, keep the other selections in order to use drag and drop of multiple items
                    if (MyStageItem.SelectionState == StageItem.SelectionStates.Selected)
                    {

                        foreach (StageItem stageItem in MyStageItem.ParentStage.ItemsSource)
                        {
                            if (stageItem == MyStageItem)
                            {
                                stageItem.SelectionState = StageItem.SelectionStates.SelectedPrimary;
                            }
                            else
                            {
                                if (stageItem.SelectionState == StageItem.SelectionStates.SelectedPrimary)
                                {
                                    stageItem.SelectionState = StageItem.SelectionStates.Selected;
                                }
                            }
                        }

                    }

                }
            }

            // set keyboard focus on stage in order to use keyboard shortcuts afterwards
            MyStageItem.ParentStage.Focus();

        }

        public override void OnApplyTemplate()
        {

            base.OnApplyTemplate();

            // show adorner
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            // With no adorner layer above this control, the adorner is never shown.
            if (layer != null)
            {
                layer.Add(this.adorner);
            }

        }

        internal void UpdateAdorner()
        {
            if (this.adorner != null)
            {
                // InvalidateVisual makes WPF run the adorner's OnRender again, which reads the
                // current selection state.
                this.adorner.InvalidateVisual();
            }
        }

    }
}
