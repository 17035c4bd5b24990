/*
 * Shows a modal dialog that edits a paragraph container's common fields: the hidden flag and
 * optional visible-from and visible-to dates, plus a caption and, for accordions, an
 * open-on-startup flag. The constructor only stores the container. Window_Loaded then fills the
 * controls from it, and OK runs Validate before ReadFromControls writes the values back, so the
 * container changes only when the dialog returns true. The container's concrete type decides which
 * controls stay visible and which resource strings are shown, through the prefix that
 * ResourceString appends.
 */
using System;

namespace ZalvaRo.UI;

public partial class WindowEditParagraphContainer : System.Windows.Window {

	public WindowEditParagraphContainer(NGParagraphContainer paragraphContainer, bool newMode) {
		this.paragraphContainer = paragraphContainer;
		this.newMode = newMode;
		InitializeComponent();
	}

	/// <summary>
	/// Returns true only when OK closed the dialog. ShowDialog gives null or false for Cancel or
	/// the close box, and both map to false.
	/// </summary>
	public static bool Show(NGParagraphContainer paragraphContainer, bool newMode) {
		var window = new WindowEditParagraphContainer(paragraphContainer, newMode);
		window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
		return window.ShowDialog() == true;
	}

	public static bool Show(NGParagraphContainer paragraphContainer, bool newMode, System.Windows.Window owner) {
		var window = new WindowEditParagraphContainer(paragraphContainer, newMode);
		window.Owner = owner;
		window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
		return window.ShowDialog() == true;
	}

	/// <summary>
	/// Finds the window that holds the control and centres the dialog on it through the window
	/// overload.
	/// </summary>
	public static bool Show(NGParagraphContainer paragraphContainer, bool newMode, System.Windows.Controls.Control owner) {
		return Show(paragraphContainer, newMode, NGUI.GetParentWindow(owner)!);
	}

	NGParagraphContainer paragraphContainer;
	bool newMode;

	/// <summary>
	/// When the check fails, nothing is written and the dialog stays open.
	/// </summary>
	bool Accept() {
		if (Validate()) {
			ReadFromControls();
			return true;
		} else {
			return false;
		}
	}

	void WriteToControls() {
		if (newMode) {
			Title = ResourceString("captionNew");
			textBlockCaption.Text = ResourceString("captionNew");
		} else {
			Title = ResourceString("caption");
			textBlockCaption.Text = ResourceString("caption");
		}
		textBlockSummary.Text = ResourceString("summary");
		checkBoxHide.Content = ResourceString("hide");
		checkBoxHide.IsChecked = paragraphContainer.Hide;
		// DateTime.MinValue marks an unset bound. The box is unchecked and the picker shows
		// today's date, so checking it later starts from a usable value.
		if (paragraphContainer.VisibleFrom == DateTime.MinValue) {
			checkBoxVisibleFrom.IsChecked = false;
			dateTimeVisibleFrom.Value = DateTime.Now.Date;
		} else {
			checkBoxVisibleFrom.IsChecked = true;
			dateTimeVisibleFrom.Value = paragraphContainer.VisibleFrom;
		}
		if (paragraphContainer.VisibleTo == DateTime.MinValue) {
			checkBoxVisibleTo.IsChecked = false;
			dateTimeVisibleTo.Value = DateTime.Now.Date;
		} else {
			checkBoxVisibleTo.IsChecked = true;
			dateTimeVisibleTo.Value = paragraphContainer.VisibleTo;
		}
		// Each type check runs on its own. A column container gets no caption, because its handler
		// hides the caption controls.
		if (paragraphContainer is NGParagraphContainerAccordion paragraphContainerAccordion) {
			WriteToControls(paragraphContainerAccordion);
		}
		if (paragraphContainer is NGParagraphContainerTab paragraphContainerTab) {
			WriteToControls(paragraphContainerTab);
		}
		if (paragraphContainer is NGParagraphContainerFAQ paragraphContainerFAQ) {
			WriteToControls(paragraphContainerFAQ);
		}
		if (paragraphContainer is NGParagraphContainerColumn paragraphContainerColumn) {
			WriteToControls(paragraphContainerColumn);
		}
	}

	void WriteToControls(NGParagraphContainerAccordion paragraphContainerAccordion) {
		checkBoxOpenOnStartup.IsChecked = paragraphContainerAccordion.OpenOnStartup;
		textBoxCaption.Text = paragraphContainerAccordion.Caption;
		textBoxCaption.Focus();
		textBoxCaption.SelectAll();
	}

	void WriteToControls(NGParagraphContainerTab paragraphContainerTab) {
		checkBoxOpenOnStartup.Visibility = System.Windows.Visibility.Collapsed;
		textBoxCaption.Text = paragraphContainerTab.Caption;
		textBoxCaption.Focus();
		textBoxCaption.SelectAll();
	}

	void WriteToControls(NGParagraphContainerFAQ paragraphContainerFAQ) {
		checkBoxOpenOnStartup.Visibility = System.Windows.Visibility.Collapsed;
		textBoxCaption.Text = paragraphContainerFAQ.Caption;
		textBoxCaption.Focus();
		textBoxCaption.SelectAll();
	}

	void WriteToControls(NGParagraphContainerColumn paragraphContainerColumn) {
		// Column containers show neither caption nor open-on-startup controls, and
		// ReadFromControls has no column branch, so only the common fields are read back.
		checkBoxOpenOnStartup.Visibility = textBoxCaption.Visibility = labelCaption.Visibility = System.Windows.Visibility.Collapsed;
	}

	void ReadFromControls() {
		paragraphContainer.Hide = (bool)checkBoxHide.IsChecked!;
		// An unchecked box stores DateTime.MinValue, the same value WriteToControls reads as an
		// unset bound.
		paragraphContainer.VisibleFrom = checkBoxVisibleFrom.IsChecked == true ? dateTimeVisibleFrom.Value : DateTime.MinValue;
		paragraphContainer.VisibleTo = checkBoxVisibleTo.IsChecked == true ? dateTimeVisibleTo.Value : DateTime.MinValue;
		if (paragraphContainer is NGParagraphContainerAccordion paragraphContainerAccordion) {
			ReadFromControls(paragraphContainerAccordion);
		}
		if (paragraphContainer is NGParagraphContainerTab paragraphContainerTab) {
			ReadFromControls(paragraphContainerTab);
		}
		if (paragraphContainer is NGParagraphContainerFAQ paragraphContainerFAQ) {
			ReadFromControls(paragraphContainerFAQ);
		}
	}

	void ReadFromControls(NGParagraphContainerAccordion paragraphContainerAccordion) {
		paragraphContainerAccordion.OpenOnStartup = checkBoxOpenOnStartup.IsChecked == true;
		paragraphContainerAccordion.Caption = textBoxCaption.Text;
	}

	void ReadFromControls(NGParagraphContainerTab paragraphContainerTab) {
		paragraphContainerTab.Caption = textBoxCaption.Text;
	}

	void ReadFromControls(NGParagraphContainerFAQ paragraphContainerFAQ) {
		paragraphContainerFAQ.Caption = textBoxCaption.Text;
	}

	/// <summary>
	/// Gives a suffix for resource keys so one dialog can show type-specific text. An unknown type
	/// gets an empty suffix, and the bare key is looked up.
	/// </summary>
	string GetPrefix() {
		if (paragraphContainer is NGParagraphContainerAccordion) {
			return "Accordion";
		} else if (paragraphContainer is NGParagraphContainerTab) {
			return "Tab";
		} else if (paragraphContainer is NGParagraphContainerFAQ) {
			return "FAQ";
		} else if (paragraphContainer is NGParagraphContainerColumn) {
			return "Column";
		}
		return "";
	}

	/// <summary>
	/// For example, id caption on a tab container looks up captionTab. FindResource throws when the
	/// key is missing, so every id used here needs a resource for each prefix.
	/// </summary>
	string ResourceString(string id) {
		return (string)FindResource(id + GetPrefix());
	}

	/// <summary>
	/// Applies only when both bounds are checked. An end equal to the start is rejected as well as
	/// an earlier one.
	/// </summary>
	bool Validate() {
		if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value) {
			System.Windows.MessageBox.Show((string)FindResource("IllegalTimespan"), Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
			dateTimeVisibleFrom.Focus();
			return false;
		}
		return true;
	}

	void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
		NGUI.ShowHelpForWindow(this, false);
	}

	void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
	}

	/// <summary>
	/// Setting DialogResult closes the dialog and makes ShowDialog return true.
	/// </summary>
	void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e) {
		if (Accept()) {
			DialogResult = true;
		}
	}

	/// <summary>
	/// The controls are filled after the window has loaded, not in the constructor, so the caption
	/// box can take focus.
	/// </summary>
	void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
		WriteToControls();
	}

}
