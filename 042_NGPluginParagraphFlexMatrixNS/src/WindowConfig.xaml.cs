/*
 * Shows a modal dialog that edits a caller's LayoutSettings object in place. On Loaded it fills
 * the controls from that object. OK validates the input, writes the control values back and sets
 * DialogResult to true. Show returns true only in that case. The object is written only on an
 * accepted OK, so closing any other way leaves the caller's settings untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using System.Windows.Input;
using ZalvaRo.UI;

namespace NGPluginParagraphFlexMatrixNS
{
	public partial class WindowConfig : Window
	{
		public static readonly DependencyProperty SessionProperty =
				DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

		/// <summary>
		/// A plain mutable holder shared by reference between EditorControlDefault and this dialog.
		/// </summary>
		public class LayoutSettings
		{
			public int MaxRowCount;
			public bool EmphasizeFirst;
			public int Gutter;
			public Color BorderColor;
			public bool ShowCaptions;
		}

		LayoutSettings layoutSettings;

		public WindowConfig(NGSession session, LayoutSettings layoutSettings)
		{
			Session = session;
			this.layoutSettings = layoutSettings;
			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Opens without an owner, centered on the screen.
		/// </summary>
		public static bool Show(NGSession session, LayoutSettings layoutSettings)
		{
			var window = new WindowConfig(session, layoutSettings);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			bool? success = window.ShowDialog();
			// ShowDialog gives null or false when the dialog is not accepted; both map to false.
			return success == true;
		}

		public static bool Show(NGSession session, LayoutSettings layoutSettings, Window owner)
		{
			var window = new WindowConfig(session, layoutSettings);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			bool? success = window.ShowDialog();
			return success == true;
		}

		/// <summary>
		/// Looks up the window that contains the control and centers the dialog on it.
		/// </summary>
		public static bool Show(NGSession session, LayoutSettings layoutSettings, Control owner)
		{
			return Show(session, layoutSettings, ZalvaRo.UI.NGUI.GetParentWindow(owner));
		}

		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			return false;
		}

		// WriteToControls writes the layout settings to the controls
		private void WriteToControls()
		{
			comboBoxMaxRows.SelectedValue = layoutSettings.MaxRowCount;
			comboBoxGutter.SelectedWidth = layoutSettings.Gutter;
			checkBoxEmphasizeFirst.IsChecked = layoutSettings.EmphasizeFirst;
			checkBoxShowCaptions.IsChecked = layoutSettings.ShowCaptions;
			colorBorderColor.SelectedColor = layoutSettings.BorderColor;
		}

		private void ReadFromControls()
		{
			layoutSettings.MaxRowCount = comboBoxMaxRows.SelectedValue;
			layoutSettings.Gutter = comboBoxGutter.SelectedWidth;
			// IsChecked is nullable; an indeterminate (null) state counts as false.
			layoutSettings.EmphasizeFirst = checkBoxEmphasizeFirst.IsChecked == true;
			layoutSettings.ShowCaptions = checkBoxShowCaptions.IsChecked == true;
			layoutSettings.BorderColor= colorBorderColor.SelectedColor;
		}

		private bool Validate()
		{
			// A single row is refused while the first picture is emphasized, which the paragraph
			// describes as a 2x2 picture. The warning text comes from the "illegalRowCount"
			// resource.
			if (checkBoxEmphasizeFirst.IsChecked == true && comboBoxMaxRows.SelectedValue == 1)
			{
				MessageBox.Show((string)this.FindResource("illegalRowCount"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// DialogResult is set only on success, which closes the dialog; failed validation
			// keeps it open with the entered values.
			if (Accept())
				DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs on Loaded rather than in the constructor, so the controls exist before they are
			// filled.
			WriteToControls();
		}


		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFlexMatrix.HelpFileHelper, this);
		}
	}
}
