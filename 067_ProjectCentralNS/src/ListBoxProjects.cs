/*
 * Shows the project list held by the shared project controller and lets users reorder it by
 * dragging. When the base draggable list raises Drag, the selected projects are packed into a
 * DataObject with the index where the drag started. DragEnter and DragOver then decide, for each
 * hovered item, whether a move is allowed and where the drop marker goes. Drop reorders the
 * controller's collection in place, so the new order shows without a reload.
 */
using ZalvaRo.UI.Project;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ProjectCentralNS
{
    /// <summary>
    /// List of NGProject.
    /// </summary>
    public class ListBoxProjects : ZalvaRo.UI.ListBoxDraggable
    {
        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        static ListBoxProjects()
        {
            // Makes WPF look up the default style keyed by this type instead of the base list's
            // style, so the theme has to supply one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxProjects), new FrameworkPropertyMetadata(typeof(ListBoxProjects)));
        }


        public ListBoxProjects()
        {
            // Every instance shows the one controller's collection, so a reorder made in one list
            // appears in any other list bound to it.
            ItemsSource = NGProjectController.Instance.Projects;

            Drag += HandleDrag;


            // DragEnter shares the DragOver handler so the effect and marker are set as soon as
            // the pointer enters, not only on the next move.
            DragEnter += HandleDragOver;
            DragOver += HandleDragOver;
            Drop += HandleDrop;
        }
        #endregion // Constructors



        #region Properties

        #endregion // Properties


        #region Base class overrides

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #endregion // Base class overrides


        #region Dependency properties

        #endregion // Dependency properties


        #region Commands

        /// <summary>
        /// Handles dragging.
        /// </summary>
        private void HandleDrag(object sender, MouseEventArgs e)
        {
            List<NGProject> selectedProjects = ZalvaRo.UI.NGUI.GetSelectedItems<NGProject>(this);
            // Nothing starts when no project is selected. DoDragDrop blocks until the drop or
            // cancel finishes, so the marker is cleared and the dragging flag reset only
            // afterwards, however the drag ended.
            if (selectedProjects.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(ZalvaRo.UI.DragDataSortManual<NGProject>), new ZalvaRo.UI.DragDataSortManual<NGProject>(this, selectedProjects, DragIndex));
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                ZalvaRo.UI.NGUI.DrawDropMarker(this, null);
                Dragging = false;
            }
        }
        #endregion // Commands

        #region Commands

        /// <summary>
        /// Handles drag over.
        /// </summary>
        private void HandleDragOver(object sender, DragEventArgs e)
        {
            // hack for now to properly capture some events
            e.Handled = true;

            // set default feedback to none; overwrite with good values later
            e.Effects = DragDropEffects.None;

            // only accept drag if target listboxitem is not dragged
            ZalvaRo.UI.DragDataSortManual<NGProject> dragData = e.Data.GetData(typeof(ZalvaRo.UI.DragDataSortManual<NGProject>)) as ZalvaRo.UI.DragDataSortManual<NGProject>;
            // Data of any other type, such as files from the shell, leaves the effect at None, so
            // the list refuses it.
            if (dragData != null)
            {
                ListBoxItem listBoxItem = ZalvaRo.UI.NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (listBoxItem != null)
                {
                    // find the dragged elements
                    if (!listBoxItem.IsSelected) {
                        // draw drop marker
                        int listBoxItemIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                        // The flag is true when the hovered item lies below the drag's start
                        // index: starting at index 2, hovering index 5 passes true and hovering
                        // index 1 passes false. Hovering a selected item, which is one being
                        // dragged, hides the marker and keeps the effect at None.
                        ZalvaRo.UI.NGUI.DrawDropMarker(this, listBoxItem, listBoxItemIndex > dragData.DragIndex);

                        // we were able to get the dragged elements, accept.
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        // when item is selected hide dropmarker
                        ZalvaRo.UI.NGUI.DrawDropMarker(this, null);
                    }
                }   
            }
        }

        /// <summary>
        /// Handles dropping.
        /// </summary>
        private void HandleDrop(object sender, DragEventArgs e)
        {
            ZalvaRo.UI.DragDataSortManual<NGProject> dragData = e.Data.GetData(typeof(ZalvaRo.UI.DragDataSortManual<NGProject>)) as ZalvaRo.UI.DragDataSortManual<NGProject>;
            if (dragData != null)
            {
                ListBoxItem listBoxItem = ZalvaRo.UI.NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (listBoxItem != null)
                {
                    int listBoxItemIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                    // IndexFromContainer gives -1 when the item is not a container of this list,
                    // and such a drop is ignored.
                    if(listBoxItemIndex != -1)
                    { 
                        // find the dragged elements
                        ZalvaRo.UI.NGUI.ApplyManualSort<NGProject>(NGProjectController.Instance.Projects, dragData.DraggedItems, listBoxItemIndex, listBoxItemIndex >= dragData.DragIndex);
                        // Asks WPF to re-run CanExecute for all commands, because the new order
                        // can change which of them apply.
                        CommandManager.InvalidateRequerySuggested();
                        ZalvaRo.UI.NGUI.DrawDropMarker(this, null);
                    }
                }
            }
        }
        #endregion // Commands



        #region Event handling

        #endregion // Event handling

    } // class ListBoxProjects
} // namespace ProjectCentralNS
