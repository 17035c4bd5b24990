/*
 * Dialog that edits a custom footer stored as a string in a PropertyItemCustomFooter. On load the
 * string is parsed into the row list. Selecting an element in that list puts an editor for that
 * element's type into the edit border. OK writes the editors and the list back into the string.
 * Editors are created once per element type and cached, then rebound to each newly selected
 * element. The current editor writes its values back before another takes its place and before the
 * list is serialized, so edits survive both switching rows and closing with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class WindowEditCustomFooter : Window
    {
        /// <summary>
        /// Property whose string value is parsed on load and replaced when OK is accepted.
        /// </summary>
        private PropertyItemCustomFooter propertyItem;
        /// <summary>
        /// Editor for the selected element, or null while nothing is selected; the null keeps the
        /// write-back steps from touching the placeholder.
        /// </summary>
        private UserControl currentEditControl = null;
        /// <summary>
        /// Placeholder shown when no element is selected; it is built on first need and reused
        /// afterwards.
        /// </summary>
        private EditNull editControlNull = null;

        /// <summary>
        /// Cache of one editor per element type. Selecting a second text element reuses the text
        /// editor with a new Element instead of building another.
        /// </summary>
        private Dictionary<Type, UserControl> editControls = new Dictionary<Type, UserControl>();

        public WindowEditCustomFooter(PropertyItemCustomFooter propertyItem)
        {
            this.propertyItem = propertyItem;
            // Session is assigned before InitializeComponent, so it already holds the property's
            // session while the XAML content is built and before any editor copies it.
            this.Session = propertyItem.Session;
            this.InitializeComponent();
            // Shows the placeholder from the start; currentEditControl is still null, so nothing
            // is written back here.
            this.PrepareEditControl(null);
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowEditCustomFooter), new PropertyMetadata(null));

        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(PropertyItemCustomFooter propertyItem)
        {
            WindowEditCustomFooter window = new WindowEditCustomFooter(propertyItem);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog gives true only when buttonOK_Click set DialogResult after Accept;
            // closing any other way gives null or false, and both become false.
            bool? result = window.ShowDialog();
            return (result.HasValue && result.Value);
        }

        public static bool Show(PropertyItemCustomFooter propertyItem, Window owner)
        {
            WindowEditCustomFooter window = new WindowEditCustomFooter(propertyItem);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = window.ShowDialog();
            return (result.HasValue && result.Value);
        }

        public static bool Show(PropertyItemCustomFooter propertyItem, Control owner)
        {
            // The owner is whatever window NGUI.GetParentWindow returns for the given control.
            return WindowEditCustomFooter.Show(propertyItem, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (this.Validate())
            {
                // Validate returns true unconditionally, so OK always reaches ReadFromControls.
                this.ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            // Fills the row list by parsing the stored footer string; this runs on Loaded, after
            // the constructor has already shown the placeholder.
            this.listBoxRows.Items.ParseString(propertyItem.Value);
        }

        private void ReadFromControls()
        {
            // Flushes the open editor into its element first; otherwise edits made since the last
            // row switch would be missing from the serialized string.
            if (this.currentEditControl != null)
                ((IEditElement)this.currentEditControl).WriteToElement();
            this.propertyItem.Value = this.listBoxRows.Items.ToString();
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        private void ListBoxRows_SelectedElementChanged(object sender, SelectedElementChangedRoutedEventArgs e)
        {
            this.PrepareEditControl(e.NewElement);
        }

        private void PrepareEditControl(NGCustomFooterElement element)
        {
            // Writes the outgoing editor's values into its old element before the editor can be
            // rebound. A cached editor of the same type would otherwise overwrite them on
            // ReadFromElement.
            if (this.currentEditControl != null)
                ((IEditElement)this.currentEditControl).WriteToElement();
            if (element != null)
            {
                // Element must be assigned before ReadFromElement so the editor loads from the new
                // element. The casts rely on every editor from CreateEditControl implementing
                // IEditElement.
                this.currentEditControl = this.GetEditControl(element.GetType());
                ((IEditElement)this.currentEditControl).Element = element;
                ((IEditElement)this.currentEditControl).ReadFromElement();
                this.borderEdit.Child = this.currentEditControl;
            }
            else
            {
                this.currentEditControl = null;
                if (this.editControlNull == null)
                    this.editControlNull = new EditNull();
                this.borderEdit.Child = this.editControlNull;
            }
        }

        private UserControl GetEditControl(Type type)
        {
            if (!this.editControls.ContainsKey(type))
            {
                // An editor is created only on the first request for its type; later requests
                // return the same instance.
                this.editControls[type] = this.CreateEditControl(type);
            }
            return this.editControls[type];
        }

        private UserControl CreateEditControl(Type type)
        {
            // The match is on the exact runtime type, so a subclass of these element types is not
            // matched here. Each editor receives the window's Session.
            if (type == typeof(NGCustomFooterElementText))
            {
                return new EditNGCustomFooterElementText() { Session = this.Session };
            }
            if (type == typeof(NGCustomFooterElementPicture))
            {
                return new EditNGCustomFooterElementPicture() { Session = this.Session };
            }
            if (type == typeof(NGCustomFooterElementPages))
            {
                return new EditNGCustomFooterElementPages() { Session = this.Session };
            }
            if (type == typeof(NGCustomFooterElementFoldersAndPages))
            {
                return new EditNGCustomFooterElementFoldersAndPages() { Session = this.Session };
            }
            if (type == typeof(NGCustomFooterElementContact))
            {
                return new EditNGCustomFooterElementContact() { Session = this.Session };
            }
            if (type == typeof(NGCustomFooterElementLine))
            {
                return new EditNGCustomFooterElementLine() { Session = this.Session };
            }
            // An element type with no editor listed above ends in this exception, raised from the
            // selection handler when such an element is selected.
            throw new Exception("Type Not found");
        }

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTopic(NGPluginLayoutFlexR.HelpFile, "windows/CustomFooter.html");
        }
    }
}
