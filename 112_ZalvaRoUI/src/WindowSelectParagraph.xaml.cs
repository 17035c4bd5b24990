/*
 * Modal dialog for choosing one paragraph by UID, with the option of refusing shadow-copy
 * paragraphs. The caller's UID is held in a field, pushed into the selector when the window loads,
 * and read back only after validation passes on OK. Show returns that UID, or null when the dialog
 * did not close with true.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace ZalvaRo.UI
{
	public partial class WindowSelectParagraph : Window
	{
		/// <summary>
		/// The fields are set before InitializeComponent; the selector receives the UID only on
		/// Loaded, through WriteToControls.
		/// </summary>
		public WindowSelectParagraph(string paragraphUID, bool disallowShadowCopy, NGSession session)
		{
			this.Session = session;
			this.paragraphUID = paragraphUID;
			this.disallowShadowCopy = disallowShadowCopy;
			InitializeComponent();
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession),
			typeof(WindowSelectParagraph),
			new UIPropertyMetadata(null));

		/// <summary>
		/// Returns null for a dismissed dialog, otherwise the UID copied from the selector by
		/// ReadFromControls.
		/// </summary>
		public static string Show(string paragraphUID, bool disallowShadowCopy, NGSession session)
		{
			WindowSelectParagraph myWindow = new WindowSelectParagraph(paragraphUID, disallowShadowCopy, session);
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (myWindow.ShowDialog() != true)
				return null;
			return myWindow.paragraphUID;
		}

		public static string Show(string paragraphUID, bool disallowShadowCopy, NGSession session, Window owner)
		{
			WindowSelectParagraph myWindow = new WindowSelectParagraph(paragraphUID, disallowShadowCopy, session);
			myWindow.Owner = owner;
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (myWindow.ShowDialog() != true)
				return null;
			return myWindow.paragraphUID;
		}

		public static string Show(string paragraphUID, bool disallowShadowCopy, NGSession session, Control owner)
		{
			return Show(paragraphUID, disallowShadowCopy, session, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// The field changes only when validation passes, so a rejected OK leaves the earlier UID
		/// in place.
		/// </summary>
		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			else
				return false;
		}

		private void WriteToControls()
		{
			paragraphSelector.ParagraphUID = paragraphUID;
		}

		private void ReadFromControls()
		{
			paragraphUID = paragraphSelector.ParagraphUID;
		}

		/// <summary>
		/// Rejects an empty UID first. Then, when disallowShadowCopy is set, it rejects a paragraph
		/// whose type string is NGPluginParagraphShadowCopy. Each rejection shows a resource
		/// message and moves focus back to the selector.
		/// </summary>
		private bool Validate()
		{
			if (paragraphSelector.ParagraphUID == "")
			{
				MessageBox.Show((string)this.Resources["nothingSelected"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				paragraphSelector.Focus();
				return false;
			}
			if (disallowShadowCopy && paragraphSelector.ParagraphType == "NGPluginParagraphShadowCopy")
			{
				MessageBox.Show((string)this.Resources["noShadowCopy"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				paragraphSelector.Focus();
				return false;
			}
			return true;
		}

		void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// DialogResult is set only after a successful Accept, so failed validation keeps the
		/// dialog open.
		/// </summary>
		void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}

		private string paragraphUID;
		private bool disallowShadowCopy;
	}
}
