/*
 * Shows a modal dialog that edits an accordion container's caption, heading level, caption colour
 * and alignment, and visibility window. It also edits accordion display settings, which come
 * either from the container itself or from a shared session-wide set. Window_Loaded queues an
 * asynchronous load of the shared settings through the session's controller, and only its success
 * callback fills the controls. OK validates the dates, and then Accept writes the container fields
 * and either copies the settings into the container's own copy or, if the shared set changed,
 * queues a save before closing. LoadState drives the progress chrome and the button panel, and
 * closing is refused while a load or save is pending.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo.UI;

public partial class WindowEditParagraphContainerContainerAccordion : System.Windows.Window {

	/// <summary>
	/// Backs the Session property so it can be bound in XAML. The default is null, and the
	/// constructor sets it before InitializeComponent.
	/// </summary>
	public static readonly System.Windows.DependencyProperty SessionProperty = System.Windows.DependencyProperty.Register(nameof(Session), typeof(NGSession), typeof(WindowEditParagraphContainerContainerAccordion), new System.Windows.UIPropertyMetadata(null));

	public WindowEditParagraphContainerContainerAccordion(NGSession session, NGParagraphContainerContainerAccordion containerContainerAccordion) {
		Session = session;
		this.containerContainerAccordion = containerContainerAccordion;
		InitializeComponent();
		// Pairs each alignment value with a label from the window resources. Accept casts the
		// selected value back to CaptionAligns.
		comboBoxCaptionAlign.ItemsSource = new List<KeyValuePair<NGPluginParagraph.CaptionAligns, string>> {
			new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Default, (string)Resources["default"]),
			new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Left, (string)Resources["left"]),
			new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Center, (string)Resources["center"]),
			new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Right, (string)Resources["right"]),
			new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Justify, (string)Resources["justify"])
		};
	}

	#region Control properties

	[System.ComponentModel.Category("Common Properties")]
	public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

	/// <summary>
	/// The getter reads the chrome's state. Loading and Saving disable the button panel, while
	/// Error keeps it enabled so Cancel still works. The chrome is hidden only in Normal.
	/// </summary>
	public NGObject.LoadStates LoadState {
		get { return loadStateChrome.LoadState; }
		set {
			loadStateChrome.LoadState = value;
			switch (value) {
			case NGObject.LoadStates.Loading:
			case NGObject.LoadStates.Saving:
				stackPanelButtons.IsEnabled = false;
				break;
			default:
				stackPanelButtons.IsEnabled = true;
				break;
			}
			loadStateChrome.Visibility = value == NGObject.LoadStates.Normal ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
		}
	}
	#endregion

	#region Private methods

	public static bool Show(NGSession session, NGParagraphContainerContainerAccordion containerContainerAccordion) {
		var window = new WindowEditParagraphContainerContainerAccordion(session, containerContainerAccordion);
		window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
		return window.ShowDialog() == true;
	}

	public static bool Show(NGSession session, NGParagraphContainerContainerAccordion containerContainerAccordion, System.Windows.Window owner) {
		var window = new WindowEditParagraphContainerContainerAccordion(session, containerContainerAccordion);
		window.Owner = owner;
		window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
		return window.ShowDialog() == true;
	}

	public static bool Show(NGSession session, NGParagraphContainerContainerAccordion containerContainerAccordion, System.Windows.Controls.Control owner) {
		return Show(session, containerContainerAccordion, NGUI.GetParentWindow(owner)!);
	}
	NGParagraphContainerContainerAccordion containerContainerAccordion;
	NGSettingsAccordion? globalSettingsAccordion;

	/// <summary>
	/// The settings are read into a fresh object first so they can be compared with the shared set
	/// before anything shared is touched.
	/// </summary>
	void Accept() {
		var settingsAccordion = new NGSettingsAccordion();
		ReadSettingsFromControls(settingsAccordion);
		containerContainerAccordion.UseLocalSettings = radioButtonLocal.IsChecked == true;
		containerContainerAccordion.Caption = textBoxCaption.Text;
		containerContainerAccordion.Level = comboBoxLevel.SelectedLevel;
		containerContainerAccordion.CaptionColor = colorSelectorCaptionColor.SelectedColor;
		containerContainerAccordion.CaptionAlign = (NGPluginParagraph.CaptionAligns)comboBoxCaptionAlign.SelectedValue;
		containerContainerAccordion.Hide = (bool)checkBoxHide.IsChecked!;
		containerContainerAccordion.VisibleFrom = checkBoxVisibleFrom.IsChecked == true ? dateTimeVisibleFrom.Value : DateTime.MinValue;
		containerContainerAccordion.VisibleTo = checkBoxVisibleTo.IsChecked == true ? dateTimeVisibleTo.Value : DateTime.MinValue;
		if (containerContainerAccordion.UseLocalSettings) {
			// In local mode, the read values are copied into the container's own settings and the
			// dialog closes at once. The shared set is not saved.
			settingsAccordion.CloneTo(containerContainerAccordion.Settings!);
			DialogResult = true;
		} else {
			// The shared settings are set by the load in WriteToControls. OK stays disabled
			// unless that load succeeds, so they are present here.
			if (!settingsAccordion.ComparePropertiesTo(globalSettingsAccordion!)) {
				// The shared instance is changed before the save result is known. A failed save
				// gives it its previous values back, so OK saves again.
				NGSettingsAccordion previousSettings = new NGSettingsAccordion();
				globalSettingsAccordion!.CloneTo(previousSettings);
				settingsAccordion.CloneTo(globalSettingsAccordion!);
				// Saving disables the buttons, and Window_Closing blocks closing until one of the
				// callbacks runs.
				LoadState = NGObject.LoadStates.Saving;
				Session.SettingsAccordionController.QueueSave(
					(r) => {
						LoadState = NGObject.LoadStates.Normal;
						// Closing only after a successful save means OK's true result stands for
						// stored shared settings.
						DialogResult = true;
					},
					(x) => {
						previousSettings.CloneTo(globalSettingsAccordion!);
						LoadState = NGObject.LoadStates.Error;
						loadStateChrome.LoadExpection = x;
					});
			} else {
				// Unchanged shared settings need no save, so the dialog closes at once.
				DialogResult = true;
			}
		}
	}

	void WriteToControls() {
		// Loading disables the buttons until a callback ends it, so OK cannot be pressed before
		// the controls hold data.
		LoadState = NGObject.LoadStates.Loading;
		Session.SettingsAccordionController.QueueLoad(
			(r) => {
				globalSettingsAccordion = r;
				// The settings shown depend on the container's mode: its own copy when it uses
				// local settings, otherwise the freshly loaded shared set. The shared set is also
				// kept for the comparison in Accept.
				WriteSettingsToControls(containerContainerAccordion.UseLocalSettings ? containerContainerAccordion.Settings! : globalSettingsAccordion);
				textBoxCaption.Text = containerContainerAccordion.Caption;
				comboBoxLevel.SelectedLevel = containerContainerAccordion.Level;
				colorSelectorCaptionColor.SelectedColor = containerContainerAccordion.CaptionColor;
				comboBoxCaptionAlign.SelectedValue = containerContainerAccordion.CaptionAlign;
				checkBoxHide.IsChecked = containerContainerAccordion.Hide;
				// DateTime.MinValue means no bound, so the box is cleared and the picker starts at
				// today's date.
				if (containerContainerAccordion.VisibleFrom == DateTime.MinValue) {
					checkBoxVisibleFrom.IsChecked = false;
					dateTimeVisibleFrom.Value = DateTime.Now.Date;
				} else {
					checkBoxVisibleFrom.IsChecked = true;
					dateTimeVisibleFrom.Value = containerContainerAccordion.VisibleFrom;
				}
				if (containerContainerAccordion.VisibleTo == DateTime.MinValue) {
					checkBoxVisibleTo.IsChecked = false;
					dateTimeVisibleTo.Value = DateTime.Now.Date;
				} else {
					checkBoxVisibleTo.IsChecked = true;
					dateTimeVisibleTo.Value = containerContainerAccordion.VisibleTo;
				}
				if (containerContainerAccordion.UseLocalSettings) {
					radioButtonLocal.IsChecked = true;
				} else {
					radioButtonGlobal.IsChecked = true;
				}
				// Normal is set only after every control is filled, so the buttons come back
				// enabled with matching values.
				LoadState = NGObject.LoadStates.Normal;
				textBoxCaption.Focus();
			},
			(x) => {
				LoadState = NGObject.LoadStates.Error;
				loadStateChrome.LoadExpection = x;
				// The controls were never filled and there are no shared settings, so only
				// Cancel may close the dialog.
				buttonOK.IsEnabled = false;
			});
	}

	void WriteSettingsToControls(NGSettingsAccordion settings) {
		listBoxStyle.SelectedUID = settings.StyleUID;
		checkBoxAnimate.IsChecked = settings.Animate;
		comboBoxLineWidth.SelectedValue = settings.WidthLine;
		colorSelectorLine.SelectedColor = settings.ColorLine;
		colorSelectorIcon.SelectedColor = settings.ColorIcon;
		textBoxMarginBottom.Value = settings.MarginBottom;
	}

	void ReadSettingsFromControls(NGSettingsAccordion settings) {
		settings.StyleUID = listBoxStyle.SelectedStyle.UID!;
		settings.Animate = checkBoxAnimate.IsChecked == true;
		settings.WidthLine = comboBoxLineWidth.SelectedValue;
		settings.ColorLine = colorSelectorLine.SelectedColor;
		settings.ColorIcon = colorSelectorIcon.SelectedColor;
		// An empty margin box gives 0.
		settings.MarginBottom = textBoxMarginBottom.Value == null ? 0 : textBoxMarginBottom.Value!.Value;
	}

	void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
		NGUI.ShowHelpForWindow(this, false);
	}

	void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e) {
		// Accept closes the dialog itself, either at once or from the save callback, so no
		// DialogResult is set here.
		if (Validate()) {
			Accept();
		}
	}

	bool Validate() {
		// Rejects an end bound on or before the start bound, but only when both are checked.
		if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value) {
			System.Windows.MessageBox.Show((string)FindResource("IllegalTimespan"), Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
			dateTimeVisibleFrom.Focus();
			return false;
		}
		return true;
	}

	void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
		WriteToControls();
	}

	void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
		// Cancelling the close while a load or save is pending keeps the window alive for the
		// callback that will fill its controls or set DialogResult.
		if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving) { e.Cancel = true; }
	}
	#endregion

}
