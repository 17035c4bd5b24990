using System.ComponentModel;
using System.Windows.Media;

namespace NGPluginLayoutConfigPaletteNS;

/// <summary>
/// Represents a list entry, which can be assigned a color
/// </summary>
public class NGPaletteEntry(string id, string caption) : INotifyPropertyChanged
{
    /// <summary>
    /// Every entry starts as black, so a slot with no saved value is shown and saved as black.
    /// </summary>
    private Color selectedColor = Colors.Black;

    #region Implementation of INotifyPropertyChanged

    /// <summary>
    /// Event for notifying about a change of a property
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion

    /// <summary>
    /// The name of the palette entry (defined in the source code, not editable by the user)
    /// </summary>
    public string Id { get; set; } = id;

    /// <summary>
    /// The caption of the palette entry (defined in the source code, not editable by the user)
    /// </summary>
    public string Caption { get; set; } = caption;

    /// <summary>
    /// The selected color for this palette entry
    /// </summary>
    public Color SelectedColor {
        get => selectedColor;
        set {
            // Raising the event only on a real change stops redundant redraws of the bound swatch
            // in the list.
            if (selectedColor != value) {
                selectedColor = value;
                OnPropertyChanged(nameof(SelectedColor));
            }
        }
    }

    /// <summary>
    /// Called when a property changed
    /// </summary>
    /// <param name="propertyName">Name of the changed property</param>
    public void OnPropertyChanged(string propertyName)
    {
        // The XAML swatch binds to SelectedColor, so this event is what repaints it after the
        // picker or a settings load.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
