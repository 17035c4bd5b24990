/*
 * Toggles an attached StackPanel and two glyph paths between an open and closed look. IsOpen is
 * the single state: its setter updates the glyphs and any attached panel, and BuddyPanel applies
 * that state to a panel when it is attached.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for CategoryHeader.xaml
    /// </summary>
    public partial class CategoryHeader : UserControl
    {
        /// <summary>
        /// Caption to display
        /// </summary>
        public string Caption { get; set; }

        private bool isOpen = true;

        /// <summary>
        /// Is panel open
        /// </summary>
        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                // When the value is unchanged nothing is touched, so setting true on a new control
                // leaves the glyphs as the XAML defines them.
                if (isOpen != value)
                {
                    isOpen = value;
                    // A header may have no panel attached, in which case only the glyphs switch.
                    if (buddyPanel != null)
                    {
                        buddyPanel.Visibility = NGUI.BoolToVisibilty(isOpen);
                    }

                    pathOpen.Visibility = NGUI.BoolToVisibilty(isOpen);
                    pathClose.Visibility = NGUI.BoolToVisibilty(!isOpen);
                }
            }
        }

        private StackPanel buddyPanel = null;
        public StackPanel BuddyPanel
        {
            get { return buddyPanel; }
            set
            {
                if (value != buddyPanel)
                {
                    buddyPanel = value;
                    // The new panel takes the current state at once. The panel it replaces keeps
                    // its last visibility.
                    if (buddyPanel != null)
                    {
                        buddyPanel.Visibility = NGUI.BoolToVisibilty(isOpen);
                    }
                }
            }
        }

        public CategoryHeader()
        {
            InitializeComponent();

            this.isOpen = true;
            this.buddyPanel = null;
        }

        public CategoryHeader(string caption, bool isOpen) : this()
        {
            Caption = caption;
            // This goes through the property so that passing false hides the panel and switches
            // the glyphs.
            IsOpen = isOpen;
        }
    }
}
