/*
 * Shows a modal dialog that creates one new paragraph of a named plugin class inside a paragraph
 * stream. The constructor looks up the plugin factory, Loaded fills the controls, and OK
 * validates, builds the paragraph through the factory and queues its save. Only the save-success
 * callback closes the dialog with a true result, and it also adds the paragraph to the stream, so
 * the static AddParagraph overloads return the paragraph then and null otherwise. While the save
 * is pending, the LoadState setter locks both buttons and shows the spinner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace ZalvaRo.UI
{
	public partial class WindowAddParagraphGeneric : Window
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAddParagraphGeneric), new UIPropertyMetadata(null));

        private NGPluginParagraph newParagraph;
        private NGParagraphStream paragraphStream;
        private NGObject.LoadStates loadState;

        private IPluginParagraphFactory paragraphFactory;

        public NGSession Session
        {
                get { return (NGSession)GetValue(SessionProperty); }
                set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Setter only: Saving locks OK and Cancel and shows the wait cursor, and every other
        /// state, such as Error after a failed save, unlocks them again.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;

                switch (loadState)
                {
                    case (NGObject.LoadStates.Saving ):
                        waitSpinnerSave.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
						this.Cursor = System.Windows.Input.Cursors.Wait;
						break;

                    default:
                        waitSpinnerSave.Visibility = Visibility.Hidden;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
						this.Cursor = null;
						break;
				}
            }
        }

		private string paragraphClass = "";

        public WindowAddParagraphGeneric(NGSession session, NGParagraphStream paragraphStream, string paragraphClass)
        {
            this.Session = session;
            this.paragraphStream = paragraphStream;
            this.paragraphClass = paragraphClass;
            // Reads Session through the dependency property, so it must come after the assignment
            // above; the factory has to exist before Loaded fills the controls.
            paragraphFactory = Session.ParagraphController.LoadedPlugins[paragraphClass];
            
            InitializeComponent();
        }

        public static NGPluginParagraph AddParagraph(NGSession session, NGParagraphStream paragraphStream, string paragraphClass)
        {
			WindowAddParagraphGeneric windowParagraph = new WindowAddParagraphGeneric(session, paragraphStream, paragraphClass);
			windowParagraph.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog yields a nullable bool; only an explicit true, set after a successful
            // save, returns the paragraph, while Cancel or closing the window gives null.
            return (windowParagraph.ShowDialog() == true) ? windowParagraph.newParagraph : null;
        }

        public static NGPluginParagraph AddParagraph(NGSession session, NGParagraphStream paragraphStream, string paragraphClass, Window owner)
        {
			WindowAddParagraphGeneric windowParagraph = new WindowAddParagraphGeneric(session, paragraphStream, paragraphClass);
            windowParagraph.Owner = owner;
			windowParagraph.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (windowParagraph.ShowDialog() == true) ? windowParagraph.newParagraph : null;
        }

		public static NGPluginParagraph AddParagraph(NGSession session, NGParagraphStream paragraphStream, string paragraphClass, System.Windows.Controls.Control owner)
		{
			// Resolves the window that hosts the control and defers to the owner overload, so the
			// dialog is centered on that window.
			return AddParagraph(session, paragraphStream, paragraphClass, NGUI.GetParentWindow(owner));
		}

        private void Accept()
        {
            // Validate may rewrite the caption box and ask about the hide preference, and a Cancel
            // answer stops here with nothing created. If the factory returns null, no save is
            // queued and the dialog stays open.
            if (Validate())
            {
                ReadFromControls();
                if (newParagraph != null)
                {
                    SaveParagraph();
                }
            }
        }

        private void SaveParagraph() 
        {
            LoadState = NGObject.LoadStates.Saving;
            // The result arrives in one of the two callbacks, and the window stays locked until
            // one of them runs.
            Session.ParagraphController.QueueSave(newParagraph, true, false, false, OnSaveParagraphSuccess, OnSaveError);
        }

        private void OnSaveParagraphSuccess(NGObjectChange oc)
        {
            // The stream gets the paragraph only after the save succeeds, so a failed save leaves
            // the stream untouched.
            paragraphStream.AllParagraphs.Items.Add(newParagraph);

            // Setting DialogResult on a modal window closes it and makes ShowDialog return true.
            DialogResult = true;
        }

        private void OnSaveError(Exception ex)
        {
            // Error falls into the setter's default branch, which re-enables the buttons so the
            // user can try again.
            LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
        }

        private void WriteToControls()
        {
			imageType.Source = paragraphFactory.Image;
            // The caption text from the markup serves as a format string, and the factory caption
            // fills its placeholder.
            textBlockCaption.Text = string.Format(textBlockCaption.Text, paragraphFactory.Caption);

            textBoxCaption.Focus();
            textBoxCaption.SelectAll();
			checkBoxHide.IsChecked = NGUserPreferences.Instance.HideNewParagraphs;
        }

        private void ReadFromControls()
        {
            // A new paragraph object is made on every OK, so a retry after a failed save does not
            // reuse the previous one.
            newParagraph = paragraphFactory.CreateNew(true);

            if (newParagraph != null)
            {
				newParagraph.Caption = textBoxCaption.Text;
				// Parent and revision come from the target stream, which ties the paragraph to it.
				newParagraph.ParentUID = paragraphStream.ObjectUID;
				newParagraph.RevisionUID = paragraphStream.RevisionUID;
				// IsChecked is nullable, and only a checked box hides the paragraph.
				newParagraph.Hide = checkBoxHide.IsChecked == true;
            }
        }

		private bool Validate()
		{
            // Trimming in place means ReadFromControls picks up the trimmed caption.
            textBoxCaption.Text = textBoxCaption.Text.Trim();

            // Warn user if hidden paragraph setting has changed
            if (checkBoxHide.IsChecked != NGUserPreferences.Instance.HideNewParagraphs)
            {
                // Asks only when the checkbox differs from the saved preference; the message
                // resource is chosen by the new checkbox state.
                MessageBoxResult res = MessageBox.Show(FindResource(checkBoxHide.IsChecked == true ? "hideParagraphs" : "showParagraphs") as string, Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (res == MessageBoxResult.Cancel)
                {
                    return false;
                }
                else if (res == MessageBoxResult.Yes)
                {
                    // Yes stores the new preference. No keeps the old preference but still lets
                    // this paragraph use the checkbox value.
                    NGUserPreferences.Instance.HideNewParagraphs = checkBoxHide.IsChecked == true;
                }
            }

			return true;
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// The help topic name joins the type name and the paragraph class; for example, class
			// Text gives WindowAddParagraphGenericText, so each plugin class gets its own topic.
			NGUI.ShowHelpForWindow(this.GetType().Name + paragraphClass, false);
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
