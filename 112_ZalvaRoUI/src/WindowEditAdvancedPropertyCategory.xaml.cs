/*
 * Runs a modal dialog that edits one advanced property category: its caption and its ordered list
 * of property definitions. Window_Loaded copies the category into the controls. OK checks the
 * caption against the other categories in items, then copies the controls back into item and sets
 * DialogResult. The caption and the list are written to the category only on a successful OK.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for WindowEditAdvancedPropertyCategory.xaml
	/// </summary>
	public partial class WindowEditAdvancedPropertyCategory : Window
	{
		#region Dependency properties

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyCategory), new UIPropertyMetadata(null));

		#endregion

        /// <summary>
        /// items is the whole category collection and serves only the duplicate caption check; item
        /// is the category being edited in place.
        /// </summary>
        private NGAdvancedPropertyDefinitionCategories items;
        private NGAdvancedPropertyDefinitionCategory item;

		public WindowEditAdvancedPropertyCategory(NGAdvancedPropertyDefinitionCategory item, NGAdvancedPropertyDefinitionCategories items, NGSession session)
		{
			Session = session;
            this.items = items;
            this.item = item;
			InitializeComponent();
		}

        #region Static UI (opening window)

        /// <summary>
        /// Returns true only when OK passed validation and wrote the changes into item.
        /// </summary>
        public static bool Show(NGAdvancedPropertyDefinitionCategory item, NGAdvancedPropertyDefinitionCategories items, NGSession session)
        {
            WindowEditAdvancedPropertyCategory window = new WindowEditAdvancedPropertyCategory(item, items, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGAdvancedPropertyDefinitionCategory item, NGAdvancedPropertyDefinitionCategories items, NGSession session, Window owner)
        {
            WindowEditAdvancedPropertyCategory window = new WindowEditAdvancedPropertyCategory(item, items, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the window hosting owner and delegates to the Window overload.
        /// </summary>
        public static bool Show(NGAdvancedPropertyDefinitionCategory item, NGAdvancedPropertyDefinitionCategories items, NGSession session, Control owner)
        {
            return WindowEditAdvancedPropertyCategory.Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        #endregion

		#region Editing logic

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the definitions into the list box instead of binding item.Items, so list changes
        /// made in the dialog reach the category only through ReadFromControls.
        /// </summary>
        private void WriteToControls()
        {
            textBoxCaption.Text = item.Caption;
            listBoxAdvancedProperties.Items.Clear();
            foreach (var property in item.Items)
                listBoxAdvancedProperties.Items.Add(property);
        }
	
		/// <summary>
		/// Reads values from this editing UI to
		/// the associated logical item.
		/// </summary>
        private void ReadFromControls()
        {
            item.Caption = textBoxCaption.Text;
            // Rebuilds item.Items in list box order; every list entry must be an
            // NGAdvancedPropertyDefinition, or the cast in the loop throws.
            item.Items.Clear();
            foreach (NGAdvancedPropertyDefinition property in listBoxAdvancedProperties.Items)
                item.Items.Add(property);
        }

        /// <summary>
        /// Only an exactly empty caption is rejected; a caption made of spaces passes. The
        /// duplicate check uses case-sensitive string equality and skips item itself, so "Size" and
        /// "size" can coexist and an unchanged caption passes.
        /// </summary>
        private bool Validate()
        {
            if (textBoxCaption.Text == "")
            {
                MessageBox.Show((string)Resources["missingCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxCaption.Focus();
                return false;
            }
            foreach (var i in items)
            {
                if (i != item && i.Caption == textBoxCaption.Text)
                {
                    MessageBox.Show(string.Format((string)Resources["duplicateCaption"], i.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    textBoxCaption.Focus();
                    return false;
                }
            }
            return true;
        }

		#endregion

		#region UI handlers

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// DialogResult is set only when Accept succeeded; a failed check keeps the dialog open
        /// with focus on the caption.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                DialogResult = true;
        }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}
		
		#endregion
	}
}
