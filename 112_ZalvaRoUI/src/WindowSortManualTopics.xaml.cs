/*
 * Shows a modal dialog for manually reordering the child topics of one parent topic. On load, the
 * list view receives the parent topic and takes focus. On OK, ReadFromControls moves the parent's
 * Children into the list view's order. If anything moved, the parent is queued for saving through
 * the session's FolderController, and OK and Cancel are disabled through LoadState until the save
 * callback closes the dialog. If nothing moved, the dialog closes with false and nothing is saved.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {

	public partial class WindowSortManualTopics : Window, System.Windows.Markup.IComponentConnector {

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSortManualTopics), new UIPropertyMetadata());

		private NGTopic parentTopic;

		public WindowSortManualTopics(NGSession session, NGTopic parentTopic) : base() {
			this.Session = session;
			this.parentTopic = parentTopic;
			this.InitializeComponent();
		}

		public static bool SortTopics(NGSession session, NGTopic parentTopic) {
			WindowSortManualTopics window = new WindowSortManualTopics(session, parentTopic);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return window.ShowDialog() == true;
		}

		public static bool SortTopics(NGSession session, NGTopic parentTopic, Window owner) {
			WindowSortManualTopics window = new WindowSortManualTopics(session, parentTopic);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true;
		}

		/// <summary>
		/// Behaves the same as SortTopics with a Window owner, after resolving the control's parent
		/// window.
		/// </summary>
		public static bool Show(NGSession session, NGTopic parentTopic, Control owner) {
			return WindowSortManualTopics.SortTopics(session, parentTopic, NGUI.GetParentWindow(owner));
		}

		private void Accept() {
			// A false result from ReadFromControls means the order is unchanged, so no save is
			// queued.
			if (this.ReadFromControls()) {
				this.parentTopic.SortManualTopics = this.parentTopic.ManualSort;
				this.LoadState = NGObject.LoadStates.Saving;
				// On success the dialog closes with true; on failure the exception is reported
				// through NGUI and it closes with false. In both cases the buttons are re-enabled
				// first.
				this.Session.FolderController.QueueSave(this.parentTopic, true, false, false, (s) => {
					this.LoadState = NGObject.LoadStates.Normal;
					DialogResult = true;
				}, (x) => {
					this.LoadState = NGObject.LoadStates.Normal;
					NGUI.HandleException(x);
					DialogResult = false;
				});
			} else {
				this.DialogResult = false;
			}
		}

		private void WriteToControls() {
			this.listViewTopics.ParentTopic = this.parentTopic;
			this.listViewTopics.innerListBox.Focus();
		}

		private bool ReadFromControls() {
			bool changed = false;
			// Items are placed from left to right, so each Move puts a topic into a slot whose
			// earlier positions already match. For example, Children [A,B,C] and sorted [C,A,B]
			// give one move of C from 2 to 0, after which A and B already match.
			foreach (NGFolder topic in listViewTopics.SortedTopics) {
				int newIndex = this.listViewTopics.SortedTopics.IndexOf(topic);
				int oldIndex = this.parentTopic.Children.IndexOf(topic);
				if (newIndex != oldIndex) {
					parentTopic.Children.Move(oldIndex, newIndex);
					changed = true;
				}
			}
			return changed;
		}


		/* PROPERTIES */

		[Category("Common Properties")]
		public NGSession Session {
			get {
				return (NGSession)this.GetValue(SessionProperty);
			}
			set {
				this.SetValue(SessionProperty, value);
			}
		}

		/// <summary>
		/// Mirrors the list view's state, and while Loading or Saving both OK and Cancel are
		/// disabled so a pending save can't be restarted or abandoned.
		/// </summary>
		private NGObject.LoadStates LoadState {
			get {
				return this.listViewTopics.LoadState;
			}
			set {
				listViewTopics.LoadState = value;
				switch (value) {
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.Saving:
						this.buttonCancel.IsEnabled = false;
						this.buttonOK.IsEnabled = false;
						break;
					default:
						this.buttonCancel.IsEnabled = true;
						this.buttonOK.IsEnabled = true;
						break;
				}
			}
		}

		/* EVENT HANDLERS */

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(this, false);
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			this.Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			this.WriteToControls();
		}

		/// <summary>
		/// This reacts to any property change on the list view, so the button state stays in step
		/// with its LoadState.
		/// </summary>
		private void listViewTopics_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			this.LoadState = this.listViewTopics.LoadState;
		}

	}
}
