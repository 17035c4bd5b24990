using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginLayoutConfigPaletteNS;

/// <summary>
/// Interaction logic for ConfigControl.xaml
/// </summary>
public partial class ConfigControl : LayoutConfigControl
{

	/// <summary>
	/// The palette entries, whose colors can be edited
	/// </summary>
	public List<NGPaletteEntry> PaletteEntries { get; set; }

	/// <summary>
	/// Constructor for XAML support
	/// </summary>
	public ConfigControl()
	{
		PaletteEntries = [];
		InitializeComponent();
	}

	/// <summary>
	/// Constructor for C# support
	/// </summary>
	/// <param name="session">The current session instance</param>
	/// <param name="id">The ID of this config</param>
	public ConfigControl(NGSession session, string id) : this()
	{
		Session = session;
		Id = id;
		// Binding to itself lets the ListBox read PaletteEntries; the parameterless constructor
		// leaves DataContext unset.
		DataContext = this;
	}

	#region Abstract members

	/// <summary>
	/// Append this control's config items to a dictionary
	/// </summary>
	/// <param name="configDictionary">The dictionary to write to</param>
	public override void AppendToSettings(Dictionary<string, string> configDictionary)
	{
		foreach (NGPaletteEntry entry in PaletteEntries) {
			// Every entry is written, so slots never loaded from settings are saved as black.
			string id = Id + "." + entry.Id; // combine used ID and color ID specified by the technical implementation, e.g., paletteForms.backgroundColor
			configDictionary[id] = NGColor.ConvertRGBToWebColor(entry.SelectedColor);
		}
	}

	/// <summary>
	/// Take a dictionary with config items, and read them into the UI
	/// </summary>
	/// <param name="configDictionary">The dictionary to read from</param>
	public override void ReadFromSettings(Dictionary<string, string> configDictionary)
	{
		foreach (NGPaletteEntry entry in PaletteEntries) {
			string id = Id + "." + entry.Id; // combine used ID and color ID specified by the technical implementation, e.g., paletteForms.backgroundColor
            // Missing keys leave the current color, black unless set earlier, unchanged.
            if (configDictionary.ContainsKey(id)) {
				// A string that cannot be parsed falls back to black.
				entry.SelectedColor = NGColor.ConvertWebColorToRGB(configDictionary[id], Colors.Black);
			}
		}
	}
    #endregion

    #region Event handlers

    /// <summary>
    /// Double-clicking with no item selected does nothing, because EditSelectedColor checks the
    /// selection.
    /// </summary>
    private void listBoxColors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        EditSelectedColor();
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Edit the color of the selected palette entry
    /// </summary>
    private void EditSelectedColor()
	{
		if (listBoxColors.SelectedItem is NGPaletteEntry selectedEntry) {
			// Session is asserted non-null here, so this only works on a control built with the
			// session constructor.
			var newColor = WindowEditColor.Show(Session!, selectedEntry.SelectedColor);
			// Transparent is treated as a cancelled picker, which means transparent itself can
			// never be chosen as a slot color.
			if (newColor != Colors.Transparent) {
				selectedEntry.SelectedColor = newColor;
            }
        }
	}

    #endregion
}
