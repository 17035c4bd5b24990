using System.Windows.Input;

namespace NGPluginParagraphPuzzleNS
{
  /// <summary>
  /// Parameters of this command are a <see cref="System.Windows.Controls.ComboBox"/>.
  /// The parameter <see cref="System.Windows.Controls.ComboBox.SelectedValue"/> must contains the name of the file to play.
  /// </summary>
  public static class PlaySoundCommands
  {
    /// <summary>
    /// Routed command handled by the editor's CommandBinding; the button's parameter is the combo
    /// box to play from.
    /// </summary>
    public static readonly RoutedUICommand Play = new RoutedUICommand("Play", "Play", typeof(PlaySoundCommands));
  }
}
