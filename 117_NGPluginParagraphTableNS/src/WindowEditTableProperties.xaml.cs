/*
 * Modal dialog that edits a FlexTable's size, header flags, alternation mode, pivot flag, and
 * bullet and sort styles. The static EditTableProperties overloads build the window and return
 * whether ShowDialog ended with true. On load, WriteToControls copies the table into the controls
 * and starts an asynchronous load of the language resource list, with the buttons disabled. On OK,
 * Validate runs, ReadFromControls writes the controls back into the table, and the language
 * resources are saved. Only the save success handler closes the dialog with a true result.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace NGPluginParagraphTableNS
{
    /// <summary>
    /// Interaction logic for WindowEditTableProperties.xaml
    /// </summary>
    public partial class WindowEditTableProperties : Window
    {
        /// <summary>
        /// Session is taken from the edited table in the constructor and passed to both style
        /// controllers and the language resource list.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditTableProperties), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        public static readonly DependencyProperty StyleControllerSortProperty = DependencyProperty.Register("StyleControllerSort", typeof(NGStyleController), typeof(WindowEditTableProperties), new UIPropertyMetadata(null));
        public NGStyleController StyleControllerSort
        {
            get
            {
                return (NGStyleController)GetValue(StyleControllerSortProperty);
            }
            set
            {
                SetValue(StyleControllerSortProperty, value);
            }
        }

        public static readonly DependencyProperty StyleControllerBulletProperty = DependencyProperty.Register("StyleControllerBullet", typeof(NGStyleController), typeof(WindowEditTableProperties), new UIPropertyMetadata(null));
        public NGStyleController StyleControllerBullet
        {
            get
            {
                return (NGStyleController)GetValue(StyleControllerBulletProperty);
            }
            set
            {
                SetValue(StyleControllerBulletProperty, value);
            }
        }

        /// <summary>
        /// ReadFromControls modifies this table in place, and this class keeps no copy of its
        /// previous values.
        /// </summary>
        private FlexTable table;
        /// <summary>
        /// When true, Validate skips the warning about shrinking rows or columns.
        /// </summary>
        private bool newTable;

        /// <summary>
        /// Busy is derived from the OK button's enabled state and toggles OK and Cancel together.
        /// Both buttons therefore stay disabled while the language resources are loading or saving.
        /// </summary>
        private bool Busy
        {
            get
            {
                return !buttonOK.IsEnabled;
            }
            set
            {
                buttonOK.IsEnabled = !value;
                buttonCancel.IsEnabled = !value;
            }
        }

        public WindowEditTableProperties(FlexTable table, bool newTable)
        {
            this.table = table;
            this.newTable = newTable;

            // set style
            this.Session = table.Session;
            // Both style controllers are assigned before InitializeComponent, so they already hold
            // values when the window's markup is loaded.
            this.StyleControllerSort = new NGStyleController(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphtable/styles/sort/");
            this.StyleControllerBullet = new NGStyleController(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphtable/styles/bullet/");

            InitializeComponent();
        }

        public static bool EditTableProperties(FlexTable table, bool newTable)
        {
            WindowEditTableProperties window = new WindowEditTableProperties(table, newTable);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, and comparing it with true maps both false and
            // null to false.
            return window.ShowDialog() == true;
        }

        public static bool EditTableProperties(FlexTable table, bool newTable, Window owner)
        {
            WindowEditTableProperties window = new WindowEditTableProperties(table, newTable);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool EditTableProperties(FlexTable table, bool newTable, Control owner)
        {
            // Resolves the control's parent window and delegates to the owner overload, which
            // centres the dialog on that window.
            return EditTableProperties(table, newTable, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Returns false in every case, so buttonOK_Click never sets DialogResult itself; the
        /// dialog closes only when the asynchronous save reports success in HandleSaveSuccess. Busy
        /// is set after ReadFromControls, so the buttons stay disabled until one of the save
        /// handlers runs.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                Busy = true;
                listBoxLanguageResources.Save(HandleSaveSuccess, HandleSaveError);
            }
            return false;
        }

        private void WriteToControls()
        {
            // main
            upDownIntTextBoxColumns.Value = table.ColumnCount;
            upDownIntTextBoxRows.Value = table.RowCount;
            checkBoxColumnHeaders.IsChecked = table.ColumnHeaders;
            checkBoxRowHeaders.IsChecked = table.RowHeaders;

            // alt
            switch (table.AltMode)
            {
                // Any AltMode other than Row or Column, including None, selects the None radio
                // button.
                case NGPluginParagraphTable.AltModes.Row:
                    radioRows.IsChecked = true;
                    break;
                case NGPluginParagraphTable.AltModes.Column:
                    radioColumns.IsChecked = true;
                    break;
                default:
                    radioNone.IsChecked = true;
                    break;
            }

            // pivot
            if (table.Pivot)
            {
                radioPivotOn.IsChecked = true;
            }
            else
            {
                radioPivotOff.IsChecked = true;
            }
            // Runs after the pivot radio is restored, so a table lacking either header shows pivot
            // forced off whatever table.Pivot says.
            UpdatePivot();

            // style
            listBoxBulletStyle.SelectedUID = table.BulletStyle;
            colorSelectorBulletColor.SelectedColor = table.BulletColor;
            listBoxSortStyle.SelectedUID = table.SortStyle;

            // focus
            upDownIntTextBoxColumns.FocusEx();

            // language
            Busy = true;
            // The buttons stay disabled until HandleLoadSuccess or HandleLoadError runs, so OK
            // cannot start a save while the list is still loading.
            this.listBoxLanguageResources.Session = Session;
            this.listBoxLanguageResources.ShowGroupCategoriesSwitch = false;
            this.listBoxLanguageResources.GroupCategories = false;
            this.listBoxLanguageResources.Load("classes/plugins/ngpluginparagraph/ngpluginparagraphtable/language/langtable.xml", HandleLoadSuccess, HandleLoadError);
        }

        /// <summary>
        /// Dereferences both up-down values with .Value, so it must run only after Validate has
        /// confirmed that neither is null.
        /// </summary>
        private void ReadFromControls()
        {
            // main
            table.SetTableDimensions(upDownIntTextBoxColumns.Value.Value, upDownIntTextBoxRows.Value.Value);
            table.ColumnHeaders = checkBoxColumnHeaders.IsChecked == true;
            table.RowHeaders = checkBoxRowHeaders.IsChecked == true;

            // alt
            if (radioNone.IsChecked == true)
            {
                // Each radio button is tested separately, so if none is checked, AltMode keeps its
                // previous value.
                table.AltMode = NGPluginParagraphTable.AltModes.None;
            }
            if (radioRows.IsChecked == true)
            {
                table.AltMode = NGPluginParagraphTable.AltModes.Row;
            }
            if (radioColumns.IsChecked == true)
            {
                table.AltMode = NGPluginParagraphTable.AltModes.Column;
            }

            // style
            table.BulletStyle = listBoxBulletStyle.SelectedUID;
            table.BulletColor = colorSelectorBulletColor.SelectedColor;
            table.SortStyle = listBoxSortStyle.SelectedUID;

            // pivot
            table.Pivot = radioPivotOn.IsChecked == true;
        }

        /// <summary>
        /// Each failure first switches to the main tab, so the offending field is visible when the
        /// message box appears and focus moves to it.
        /// </summary>
        private bool Validate()
        {
            // validate column count
            if (upDownIntTextBoxColumns.Value == null)
            {
                tabControl.SelectedItem = tabItemMain;
                MessageBox.Show((string)FindResource("IllegalColumnCount"), Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                upDownIntTextBoxColumns.Focus();
                return false;
            }

            // validate row count
            if (upDownIntTextBoxRows.Value == null)
            {
                tabControl.SelectedItem = tabItemMain;
                MessageBox.Show((string)FindResource("IllegalRowCount"), Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                upDownIntTextBoxRows.Focus();
                return false;
            }

            // validate cell loss

            if (newTable == false)
            {
                // These are nullable comparisons, and both values are known to be non-null here.
                // For example, resizing a 5-row table to 3 rows shows the warning: Cancel aborts
                // the accept, and OK lets it proceed.
                if (table.RowCount > upDownIntTextBoxRows.Value || table.ColumnCount > upDownIntTextBoxColumns.Value)
                {
                    if (MessageBox.Show((string)FindResource("WarningShrink"), Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Pivot is selectable only when both the column and row header checkboxes are checked;
        /// otherwise both radios are disabled and Off is checked.
        /// </summary>
        private void UpdatePivot()
        {
            if (checkBoxColumnHeaders.IsChecked == true && checkBoxRowHeaders.IsChecked == true)
            {
                radioPivotOff.IsEnabled = true;
                radioPivotOn.IsEnabled = true;
            }
            else
            {
                radioPivotOff.IsEnabled = false;
                radioPivotOn.IsEnabled = false;
                radioPivotOff.IsChecked = true;
            }
        }

        private void HandleLoadSuccess (NGLanguageResourceDictionary result)
        {
            Busy = false;
        }

        /// <summary>
        /// The exception is not reported; only the buttons are re-enabled.
        /// </summary>
        private void HandleLoadError(Exception ex)
        {
            Busy = false;
        }

        private void HandleSaveSuccess(List<NGLanguageResourceDictionary> result)
        {
            Busy = false;
            // This is where DialogResult becomes true in practice, which closes the modal dialog
            // and makes EditTableProperties return true.
            this.DialogResult = true;
        }

        private void HandleSaveError(Exception ex)
        {
            // The dialog stays open after a failed save, while the table already holds the values
            // written by ReadFromControls.
            Busy = false;
            NGUI.HandleException(ex);
        }

        /// <summary>
        /// Both header checkboxes re-run UpdatePivot on click, so the pivot radios follow the
        /// header state immediately.
        /// </summary>
        private void checkBoxColumnHeaders_Click(object sender, RoutedEventArgs e)
        {
            UpdatePivot();
        }

        private void checkBoxRowHeaders_Click(object sender, RoutedEventArgs e)
        {
            UpdatePivot();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTable.HelpFileHelper, this);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// The controls are filled on Loaded, after InitializeComponent has created them in the
        /// constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // write data
            WriteToControls();
        }
    }
}
