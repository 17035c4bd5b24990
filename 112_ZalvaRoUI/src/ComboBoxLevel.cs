/*
 * A combo box that offers heading levels 1 to 6 through the dataTemplateLevel template.
 * SelectedLevel converts between the 1-based level and the 0-based index.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class ComboBoxLevel : ComboBox
	{
		#region Constructor

		public ComboBoxLevel()
		{
			ItemTemplate = (System.Windows.DataTemplate)FindResource("dataTemplateLevel");
			ItemsSource  = new List<ComboBoxLevelItem>() { new ComboBoxLevelItem(1), new ComboBoxLevelItem(2), new ComboBoxLevelItem(3), new ComboBoxLevelItem(4), new ComboBoxLevelItem(5), new ComboBoxLevelItem(6) };
			SelectedIndex = 0;
		}

		#endregion
		#region Properties

		public int SelectedLevel
		{
			// With no selection (index -1), this returns 0.
			get { return this.SelectedIndex + 1; }
			// For example, setting 3 selects index 2, which is the ComboBoxLevelItem for level 3.
			set { this.SelectedIndex = value-1; }
		}

		#endregion
	}

	public class ComboBoxLevelItem
	{
		#region Properties

		public int Level
		{
			get; set;
		}

		public string Caption
		{
			// The heading resource is a format string, and its {0} receives the level number.
			get { return string.Format((string)LanguageResources.Instance["heading"], Level); }
		}

		public string LevelVerbose
		{
			// For example, level 2 gives "<H2>".
			get { return string.Format("<H{0}>", Level); }
		}

		#endregion
		#region Constructor

		public ComboBoxLevelItem(int level)
		{
			Level = level;
		}

		#endregion
	}
}
