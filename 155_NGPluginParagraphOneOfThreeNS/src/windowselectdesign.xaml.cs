/*
 * Modal dialog that lets the user pick one predefined design. On load, WriteToControls reads the
 * Designs.xml manifest resource embedded in this assembly and turns each child element of its root
 * into a OneOfThreeSettings through ParseXML. It shows these in listBoxDesign and preselects the
 * first. OK stores the selected design in the settings field and closes the dialog, and
 * SelectDesign returns it, or null when the dialog is cancelled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.IO;
using System.Reflection;
using ZalvaRo.UI;

namespace NGPluginParagraphOneOfThreeNS
{
    public partial class WindowSelectDesign : System.Windows.Window
    {
        /// <summary>
        /// Filled only by ReadFromControls when OK is accepted.
        /// </summary>
        private OneOfThreeSettings settings;

        public WindowSelectDesign()
        {
            InitializeComponent();
        }

        public static OneOfThreeSettings SelectDesign()
        {
            WindowSelectDesign window = new WindowSelectDesign();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (window.ShowDialog() == true)
            {
                return window.settings;
            }
            else
            {
                return null;
            }
        }

        public static OneOfThreeSettings SelectDesign(Window owner)
        {
            WindowSelectDesign window = new WindowSelectDesign();
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (window.ShowDialog() == true)
            {
                return window.settings;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the window that contains the control as the owner; ListBoxCols calls this overload.
        /// </summary>
        public static OneOfThreeSettings SelectDesign(Control owner)
        {
            return SelectDesign(NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (this.Validate())
            {
                this.ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void WriteToControls()
        {
            // The whole resource is read and parsed on each load, so every opening of the dialog
            // builds fresh OneOfThreeSettings objects.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("NGPluginParagraphOneOfThreeNS.Designs.Designs.xml"))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    XDocument doc = XDocument.Parse(reader.ReadToEnd());

                    List<OneOfThreeSettings> items = new List<OneOfThreeSettings>();

                    // Each child element of the root becomes one design, in document order,
                    // whatever its element name.
                    foreach ( XElement element in doc.Root.Elements() )
                    {
                        OneOfThreeSettings design = new OneOfThreeSettings();
                        design.ParseXML(element);

                        items.Add(design);
                    }

                    this.listBoxDesign.ItemsSource = items;
                    // Preselecting the first design and focusing the list lets the user press OK
                    // or use the keyboard right away.
                    this.listBoxDesign.SelectedIndex = 0;
                    this.listBoxDesign.Focus();
                }
            }
        }

        private void ReadFromControls()
        {
            // Returns the list box's own object, or null if nothing is selected, which ListBoxCols
            // treats like a cancel.
            this.settings = (OneOfThreeSettings)this.listBoxDesign.SelectedItem;
        }

        private bool Validate()
        {
            // Hier brauchen wir keine besondere Prüfung, wir haben ja vorgegebene Alternativen.

            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Accept())
            {
                // Closes the dialog so SelectDesign returns the stored settings.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
        }
    }
}
