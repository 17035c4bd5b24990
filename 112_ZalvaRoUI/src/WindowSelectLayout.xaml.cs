/*
 * Lets the user pick a layout style, substyle and palette for the session in a modal dialog, with
 * three combo boxes that filter which layouts the picker lists. On Loaded the combo boxes get
 * their item lists and the controller's settings are queued for loading. The load callback copies
 * the current ids into the picker, then hooks the filter handlers and restores the filter choices
 * kept in static fields. On OK the filter choices are stored back into those fields. Only if the
 * picked ids differ from the current settings does the layout-change dialog decide whether this
 * one closes with true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace ZalvaRo.UI
{
	public partial class WindowSelectLayout : Window
	{
		/// <summary>
		/// DataContext is set to the window itself before InitializeComponent, so bindings in the
		/// markup resolve against this window's properties such as Session.
		/// </summary>
		public WindowSelectLayout(NGSession session)
		{
			DataContext = this;
			this.Session = session;
			InitializeComponent();
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Registered as a dependency property so the markup can bind to the session; it defaults
		/// to null until the constructor assigns it.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession),
			typeof(WindowSelectLayout),
			new UIPropertyMetadata(null));

		/// <summary>
		/// Opens the dialog modally, centered on the screen, and returns true only when it closed
		/// with DialogResult true; a dismissed dialog gives false.
		/// </summary>
		public static bool Show(NGSession session)
		{
			WindowSelectLayout myWindow = new WindowSelectLayout(session);
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return (myWindow.ShowDialog() == true);
		}

		public static bool Show(NGSession session, Window owner)
		{
			WindowSelectLayout myWindow = new WindowSelectLayout(session);
			myWindow.Owner = owner;
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (myWindow.ShowDialog() == true);
		}

		/// <summary>
		/// Resolves the control's parent window and uses it as owner, so the dialog is centered
		/// over that window.
		/// </summary>
		public static bool Show(NGSession session, Control owner)
		{
			return Show(session, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Static, so the chosen filter indices outlive the window and are shared by every instance
		/// in the process; each new dialog starts with the filters last accepted. Index 0 is the
		/// first entry of each list built in WriteToControls.
		/// </summary>
		private static int filterInitialVersion = 0;
		private static int filterResponsive = 0;
		private static int filterType = 0;

		/// <summary>
		/// Stores the filter indices even when nothing else changes. When any of the three picked
		/// ids differs from the loaded settings, WindowLayoutChanged is shown with this window as
		/// owner; only its true result sets DialogResult, and a false result leaves this dialog
		/// open. With no difference, DialogResult false closes the dialog and Show returns false.
		/// </summary>
		private void Accept()
		{
			WindowSelectLayout.filterInitialVersion = this.comboBoxFilterInitialVersion.SelectedIndex;
			WindowSelectLayout.filterResponsive = this.comboBoxFilterResponsive.SelectedIndex;
			WindowSelectLayout.filterType = this.comboBoxFilterType.SelectedIndex;

			if (Session.LayoutStyleController.Settings.LayoutStyleId != layoutStylePicker.SelectedStyleId ||
				Session.LayoutStyleController.Settings.LayoutSubStyleId != layoutStylePicker.SelectedSubstyleId ||
				Session.LayoutStyleController.Settings.PaletteId != layoutStylePicker.SelectedPaletteId)
			{
				if (WindowLayoutChanged.Show(Session, layoutStylePicker.SelectedStyleId, layoutStylePicker.SelectedSubstyleId, 
					layoutStylePicker.SelecteStyleType, layoutStylePicker.SelectedPaletteId, this))
					DialogResult = true;
			}
			else
				DialogResult = false;
		}

		private void HandleSaveSuccess(NGObjectChange change)
		{
			DialogResult = true;
		}

		private void WriteToControls()
		{
			// Each combo box lists key and display-text pairs; the key is what the
			// SelectionChanged handlers hand to the picker, and the text comes from window
			// resources. The order of entries defines the indices saved in the static filter
			// fields, so reordering changes what a remembered index selects.
			comboBoxFilterResponsive.ItemsSource = new List<KeyValuePair<FilterLayoutResponsive, string>>() {
				new KeyValuePair<FilterLayoutResponsive, string>(FilterLayoutResponsive.All, (string)this.Resources["FilterLayoutResponsiveAll"]), 
				new KeyValuePair<FilterLayoutResponsive, string>(FilterLayoutResponsive.Responsive, (string)this.Resources["FilterLayoutResponsiveResponsive"]), 
				new KeyValuePair<FilterLayoutResponsive, string>(FilterLayoutResponsive.Desktop, (string)this.Resources["FilterLayoutResponsiveDesktop"]) };

			comboBoxFilterType.ItemsSource = new List<KeyValuePair<FilterLayoutType, string>>() {
				new KeyValuePair<FilterLayoutType, string>(FilterLayoutType.All, (string)this.Resources["FilterLayoutTypeAll"]), 
				new KeyValuePair<FilterLayoutType, string>(FilterLayoutType.Flex, (string)this.Resources["FilterLayoutTypeFlex"]), 
				new KeyValuePair<FilterLayoutType, string>(FilterLayoutType.Pro, (string)this.Resources["FilterLayoutTypePro"]) };

			comboBoxFilterInitialVersion.ItemsSource = new List<KeyValuePair<string, string>>() {
				new KeyValuePair<string, string>("", (string)this.Resources["FilterInitialVersionAll"]), 
				new KeyValuePair<string, string>("1.0", (string)this.Resources["FilterInitialVersion1"]), 
				new KeyValuePair<string, string>("2.0", (string)this.Resources["FilterInitialVersion2"]), 
				new KeyValuePair<string, string>("3.0", (string)this.Resources["FilterInitialVersion3"]), 
				new KeyValuePair<string, string>("5.0", (string)this.Resources["FilterInitialVersion5"]), 
				new KeyValuePair<string, string>("6.0", (string)this.Resources["FilterInitialVersion6"]),
				new KeyValuePair<string, string>("8.0", (string)this.Resources["FilterInitialVersion8"])
			};

			// Loading is queued, so the current settings reach the controls later through
			// HandleLoadSuccess, and failures go to HandleError.
			Session.LayoutStyleController.QueueLoad(HandleLoadSuccess, HandleError);
		}

		private void HandleError(System.Exception ex)
		{
		}

		/// <summary>
		/// Runs as the load callback. The picker receives the current ids first. The handlers are
		/// attached before the indices are restored, so assigning SelectedIndex raises
		/// SelectionChanged and the remembered filters reach the picker. Because the freshly filled
		/// combo boxes start with no selection, even restoring index 0 raises the event.
		/// </summary>
		void HandleLoadSuccess(NGSettingsLayoutStyle settings)
		{
			layoutStylePicker.SelectedStyleId = settings.LayoutStyleId;
			layoutStylePicker.SelectedSubstyleId = settings.LayoutSubStyleId;
			layoutStylePicker.SelectedPaletteId = settings.PaletteId;

			//enable filtering comboboxes only after the style was loaded
			comboBoxFilterType.SelectionChanged += new SelectionChangedEventHandler(comboBoxFilterType_SelectionChanged);
			comboBoxFilterResponsive.SelectionChanged += new SelectionChangedEventHandler(comboBoxFilterResponsive_SelectionChanged);
			comboBoxFilterInitialVersion.SelectionChanged += new SelectionChangedEventHandler(comboBoxFilterInitialVersion_SelectionChanged);

			comboBoxFilterInitialVersion.SelectedIndex = WindowSelectLayout.filterInitialVersion;
			comboBoxFilterResponsive.SelectedIndex = WindowSelectLayout.filterResponsive;
			comboBoxFilterType.SelectedIndex = WindowSelectLayout.filterType;
		}

		/// <summary>
		/// The cast needs SelectedValue to be the string key of the chosen entry, as built in
		/// WriteToControls.
		/// </summary>
		void comboBoxFilterInitialVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			layoutStylePicker.ShowLayoutInitialVersion = (string)comboBoxFilterInitialVersion.SelectedValue;
		}

		void comboBoxFilterResponsive_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The cast needs SelectedValue to be the FilterLayoutResponsive key of the chosen
			// entry.
			layoutStylePicker.ShowLayoutResponsive = (FilterLayoutResponsive)comboBoxFilterResponsive.SelectedValue;
		}

		void comboBoxFilterType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			layoutStylePicker.ShowLayoutType = (FilterLayoutType)comboBoxFilterType.SelectedValue;
		}

		/// <summary>
		/// Copies the picker's three ids straight into the controller's settings object.
		/// </summary>
		private void ReadFromControls()
		{
			Session.LayoutStyleController.Settings.LayoutStyleId = layoutStylePicker.SelectedStyleId;
			Session.LayoutStyleController.Settings.LayoutSubStyleId = layoutStylePicker.SelectedSubstyleId;
			Session.LayoutStyleController.Settings.PaletteId = layoutStylePicker.SelectedPaletteId;
		}

		private bool Validate()
		{
			return true;
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Raised by the picker. Selecting index 0 in each combo box fires the handlers, so the
		/// picker gets the first entry of every list: All for responsive and type, and the first
		/// version key.
		/// </summary>
		private void layoutStylePicker_ResetFilter(object sender, RoutedEventArgs e)
		{
			comboBoxFilterInitialVersion.SelectedIndex = 0;
			comboBoxFilterResponsive.SelectedIndex = 0;
			comboBoxFilterType.SelectedIndex = 0;
		}
	}
}
