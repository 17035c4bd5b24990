/*
 * A templated drop-down that lists styles from the server and keeps SelectedUid in step with the
 * list selection. OnApplyTemplate wires the template parts "listBoxStyle" and "dropDownButton".
 * Opening the drop-down calls Load, which asks StyleController to queue a server load. The success
 * callback flattens every style of every returned collection into Items and then applies
 * SelectedUid to the list. Picking a list entry writes its UID back to SelectedUid, and clicking
 * on an item closes the drop-down. Busy starts as true and is cleared on success or failure; the
 * loaded flag is set only on success, so a failed load is tried again on the next open.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphAudioChartsNS
{
    public class DropDownButtonStyle : Control
    {
        /// <summary>
        /// Template parts set in OnApplyTemplate; both stay null until the template is applied.
        /// </summary>
        ListBox listBox;
        DropDownButton dropDownButton;
        /// <summary>
        /// Set only by a successful load; it stops later opens from loading again.
        /// </summary>
        bool loaded;

        /// <summary>
        /// Busy dependency property.
        /// </summary>
        public readonly static DependencyProperty BusyProperty = DependencyProperty.Register("Busy", typeof(bool), typeof(DropDownButtonStyle), new UIPropertyMetadata(true));
        /// <summary>
        /// Busy defaults to true and is set to false only by the success or failure callback in
        /// Load.
        /// </summary>
        [Category("Common Properties")]
        public bool Busy
        {
            get
            {
                return (bool)GetValue(BusyProperty);
            }

            set
            {
                SetValue(BusyProperty, value);
            }
        }

        /// <summary>
        /// Items dependency property.
        /// </summary>
        public readonly static DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<StyleContainer>), typeof(DropDownButtonStyle), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public ObservableCollection<StyleContainer> Items
        {
            get
            {
                return (ObservableCollection<StyleContainer>)GetValue(ItemsProperty);
            }

            set
            {
                SetValue(ItemsProperty, value);
            }
        }

        /// <summary>
        /// Session dependency property.
        /// </summary>
        public readonly static DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(DropDownButtonStyle), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }

            set
            {
                SetValue(SessionProperty, value);
            }
        }

        /// <summary>
        /// StyleController dependency property.
        /// </summary>
        public readonly static DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(DropDownButtonStyle), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGStyleController StyleController
        {
            get
            {
                return (NGStyleController)GetValue(StyleControllerProperty);
            }

            set
            {
                SetValue(StyleControllerProperty, value);
            }
        }

        /// <summary>
        /// SelectedUid dependency property.
        /// </summary>
        public readonly static DependencyProperty SelectedUidProperty = DependencyProperty.Register("SelectedUid", typeof(string), typeof(DropDownButtonStyle), new UIPropertyMetadata(null, (s, e) => ((DropDownButtonStyle)s).UpdateSelectedUID()));
        /// <summary>
        /// Changing SelectedUid runs UpdateSelectedUID; before Items is loaded that call does
        /// nothing, and the success callback in Load applies the stored value later.
        /// </summary>
        [Category("Common Properties")]
        public string SelectedUid
        {
            get
            {
                return (string)GetValue(SelectedUidProperty);
            }

            set
            {
                SetValue(SelectedUidProperty, value);
            }
        }

        /// <summary>
        /// Points the default style key at this type so that the theme's template for
        /// DropDownButtonStyle is used.
        /// </summary>
        static DropDownButtonStyle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButtonStyle), new FrameworkPropertyMetadata(typeof(DropDownButtonStyle)));
        }

        /// <summary>
        /// The template must contain both named parts with these types; otherwise a cast gives null
        /// and wiring the events throws.
        /// </summary>
        public override void OnApplyTemplate()
        {
            this.listBox = this.GetTemplateChild("listBoxStyle") as ListBox;
            this.dropDownButton = this.GetTemplateChild("dropDownButton") as DropDownButton;

            this.listBox.SelectionChanged += listBox_SelectionChanged;
            // The handler is attached to the button-up preview event, despite its name, so it runs
            // after the click has finished.
            this.listBox.PreviewMouseLeftButtonUp += listBox_PreviewMouseLeftButtonDown;

            this.dropDownButton.Opened += dropDownButton_Opened;
        }

        private void dropDownButton_Opened(object sender, RoutedEventArgs e)
        {
            Load();
        }

        /// <summary>
        /// Only clicks inside a ListBoxItem close the drop-down; clicks on the scrollbar or on
        /// empty space leave it open. The close is queued at ContextIdle, so the pending selection
        /// work is handled before the list is hidden.
        /// </summary>
        private void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var listBoxItem1 = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            if (listBoxItem1 != null)
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            this.dropDownButton.IsOpen = false;
                        }), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
        }

        /// <summary>
        /// Setting SelectedUid runs UpdateSelectedUID, which selects this same container again;
        /// clearing the selection, with null SelectedItem, leaves SelectedUid unchanged.
        /// </summary>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var styleContainer = this.listBox.SelectedItem as StyleContainer;

            if (styleContainer != null)
                this.SelectedUid = styleContainer.Item.UID;
        }

        /// <summary>
        /// Does nothing until Session, StyleController and the template list box are all set and no
        /// load has succeeded yet. In the callback, r.Values holds style collections; for example,
        /// two collections with 3 and 2 styles give 5 containers, each keeping its collection and
        /// the controller.
        /// </summary>
        void Load()
        {
            if (this.loaded == false)
            {
                if (this.Session != null)
                {
                    if (this.StyleController != null)
                    {
                        if (this.listBox != null)
                        {
                            this.StyleController.QueueLoadStyleCollectionFromServer((r) =>
                                {
                                    // A new collection replaces the old one, so bindings on Items
                                    // get the new instance, filled in place below.
                                    this.Items = new ObservableCollection<StyleContainer>();

                                    foreach (NGStyleCollection styleList in r.Values)
                                    {
                                        foreach (NGStyle style in styleList.Items.Values)
                                            this.Items.Add(new StyleContainer(this.StyleController, styleList, style));
                                    }
                                    // The selection is applied only now, because SelectedUid may
                                    // have been set while Items was still null.
                                    UpdateSelectedUID();
                                    this.Busy = false;
                                    this.loaded = true;
                                },
                                (x) =>
                                {
                                    this.Busy = false;
                                });
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// Each container is checked in turn and every match sets SelectedItem, so if several share
        /// the UID the last one stays selected. Scrolling is queued at SystemIdle so that
        /// ScrollIntoView runs after the list has done its layout for the new items.
        /// </summary>
        void UpdateSelectedUID()
        {
            if (this.Session != null)
            {
                if (this.StyleController != null)
                {
                    if (this.SelectedUid != null && this.Items != null)
                    {
                        foreach (StyleContainer styleContainer in this.Items)
                        {
                            if (styleContainer.Item.UID == this.SelectedUid)
                            {
                                this.listBox.SelectedItem = styleContainer;
                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    this.listBox.ScrollIntoView(this.listBox.SelectedItem);
                                }), System.Windows.Threading.DispatcherPriority.SystemIdle);
                            }
                        }
                    }
                }
            }
        }
    }

}
