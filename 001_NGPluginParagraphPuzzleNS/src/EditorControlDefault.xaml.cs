/*
 * Provides the editor panel for a puzzle paragraph. It copies every setting between the panel's
 * controls and an NGPluginParagraphPuzzle: WriteToControls loads a paragraph into the controls,
 * and ReadFromControls saves the controls back into it. The crop ratio chosen in the combo box is
 * passed on to both picture selectors. Two sound combo boxes can preview their selected sound
 * through the Play command handlers, which stream an mp3 from the session's server.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using Microsoft.Win32;
using ZalvaRo.UI;

namespace NGPluginParagraphPuzzleNS
{
  /// <summary>
  /// Interaction logic for EditorControlDefault.xaml
  /// </summary>
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {
    /// <summary>
    /// Created on the first Play and then reused, so each new preview stops the sound that is still
    /// playing.
    /// </summary>
    private MediaPlayer mediaPlayer;

    /// <summary>
    /// Both sound lists map a stored sound key to its caption from the control's resources. The
    /// empty key is the "none" entry, and the Play command is disabled when it is selected.
    /// </summary>
    public EditorControlDefault(NGSession session)
    {
      InitializeComponent();

      this.Session = session;

      this.comboBoxSoundMove.ItemsSource = new Dictionary<string, string>
        {
          { "", (string)this.Resources["none"] },
          { "doubleclick", (string)this.Resources["doubleclick"] },
          { "hang", (string)this.Resources["hang"] },
          { "snap", (string)this.Resources["snap"] },
          { "subtile", (string)this.Resources["subtile"] },
          { "sweep", (string)this.Resources["sweep"] },
          { "wrench", (string)this.Resources["wrench"] },
          { "zishy", (string)this.Resources["zishy"] },
          { "click", (string)this.Resources["click"] },
          { "woosh", (string)this.Resources["woosh"] },
          { "scratch", (string)this.Resources["scratch"] },
        };
      this.comboBoxSoundWin.ItemsSource = new Dictionary<string, string>
        {
          { "", (string)this.Resources["none"] },
          { "arpeggio", (string)this.Resources["arpeggio"] },
          { "fanfare", (string)this.Resources["fanfare"] },
          { "jazz", (string)this.Resources["jazz"] },
          { "basta", (string)this.Resources["basta"] },
          { "quantizer", (string)this.Resources["quantizer"] },
          { "droplets", (string)this.Resources["droplets"] },
          { "pluck", (string)this.Resources["pluck"] },
          { "magic", (string)this.Resources["magic"] },
          { "noir", (string)this.Resources["noir"] },
          { "count", (string)this.Resources["count"] },
        };
    }

    /// <summary>
    /// Saves the controls into the paragraph after the base class has saved its own part; the
    /// paragraph is expected to be an NGPluginParagraphPuzzle.
    /// </summary>
    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);
      NGPluginParagraphPuzzle pluginParagraph = paragraph as NGPluginParagraphPuzzle;
      pluginParagraph.PicturePuzzle = this.pictureSelectorPuzzle.PictureUID;
      pluginParagraph.CropRatio = this.comboBoxCropRatio.SelectedRatio;
      pluginParagraph.PictureWin = this.pictureSelectorWin.PictureUID;
      pluginParagraph.LinkWin = this.linkSelectorWin.SelectedLink.ToString();
      // Each checked size button assigns its size. If no button is checked, PuzzleSize keeps its
      // previous value.
      if (this.radioPuzzleSize2.IsChecked.Value)
      {
        pluginParagraph.PuzzleSize = 2;
      }
      if (this.radioPuzzleSize3.IsChecked.Value)
      {
        pluginParagraph.PuzzleSize = 3;
      }
      if (this.radioPuzzleSize4.IsChecked.Value)
      {
        pluginParagraph.PuzzleSize = 4;
      }
      if (this.radioPuzzleSize5.IsChecked.Value)
      {
        pluginParagraph.PuzzleSize = 5;
      }
      if (this.radioPuzzleSize6.IsChecked.Value)
      {
        pluginParagraph.PuzzleSize = 6;
      }
      // The slider values are truncated to whole numbers, so 2.7 is stored as 2.
      pluginParagraph.PuzzleGutter = (int)this.sliderGutter.Value;
      pluginParagraph.PuzzleBorderRadius = (int)this.sliderBorderRadius.Value;
      pluginParagraph.Shuffle = (int)this.sliderShuffle.Value;
      pluginParagraph.ColorBackground = this.colorSelectorPuzzleBackground.SelectedColor;
      pluginParagraph.ShowMoves = this.checkBoxShowMoves.IsChecked.Value;
      pluginParagraph.ShowTime = this.checkBoxShowTime.IsChecked.Value;
      pluginParagraph.SoundMove = (string)this.comboBoxSoundMove.SelectedValue;
      pluginParagraph.SoundWin = (string)this.comboBoxSoundWin.SelectedValue;
      // Set last, from the size just stored: a size of 4 gives "4", and the Preview bound to
      // PreviewData redraws as a 4 by 4 grid.
      pluginParagraph.PreviewData = pluginParagraph.PuzzleSize.ToString();
    }

    /// <summary>
    /// Loads the paragraph into the controls, mirroring ReadFromControls field by field.
    /// </summary>
    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);
      NGPluginParagraphPuzzle pluginParagraph = paragraph as NGPluginParagraphPuzzle;
      this.pictureSelectorPuzzle.PictureUID = pluginParagraph.PicturePuzzle;
      this.comboBoxCropRatio.SelectedRatio = pluginParagraph.CropRatio;
      this.pictureSelectorWin.PictureUID = pluginParagraph.PictureWin;
      this.linkSelectorWin.SelectedLink = new NGLink(pluginParagraph.LinkWin);
      // Only sizes 2 to 6 have a button. Any other value checks no button and leaves the earlier
      // selection in place.
      if (pluginParagraph.PuzzleSize == 2)
      {
        this.radioPuzzleSize2.IsChecked = true;
      }
      if (pluginParagraph.PuzzleSize == 3)
      {
        this.radioPuzzleSize3.IsChecked = true;
      }
      if (pluginParagraph.PuzzleSize == 4)
      {
        this.radioPuzzleSize4.IsChecked = true;
      }
      if (pluginParagraph.PuzzleSize == 5)
      {
        this.radioPuzzleSize5.IsChecked = true;
      }
      if (pluginParagraph.PuzzleSize == 6)
      {
        this.radioPuzzleSize6.IsChecked = true;
      }
      this.sliderGutter.Value = pluginParagraph.PuzzleGutter;
      this.sliderBorderRadius.Value = pluginParagraph.PuzzleBorderRadius;
      this.sliderShuffle.Value = pluginParagraph.Shuffle;
      this.colorSelectorPuzzleBackground.SelectedColor = pluginParagraph.ColorBackground;
      this.checkBoxShowMoves.IsChecked = pluginParagraph.ShowMoves;
      this.checkBoxShowTime.IsChecked = pluginParagraph.ShowTime;
      this.comboBoxSoundMove.SelectedValue = pluginParagraph.SoundMove;
      this.comboBoxSoundWin.SelectedValue = pluginParagraph.SoundWin;

      // Makes the same assignments as ComboBoxCropRatio_SelectionChanged right after loading, so
      // both picture selectors use the loaded ratio.
      this.pictureSelectorPuzzle.CropRatio = this.comboBoxCropRatio.SelectedRatio;
      this.pictureSelectorWin.CropRatio = this.comboBoxCropRatio.SelectedRatio;
    }

    private void ComboBoxCropRatio_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.pictureSelectorPuzzle.CropRatio = this.comboBoxCropRatio.SelectedRatio;
      this.pictureSelectorWin.CropRatio = this.comboBoxCropRatio.SelectedRatio;
    }

    /// <summary>
    /// Plays the sound selected in the combo box passed as the command parameter. The key becomes a
    /// file name on the server, so "snap" loads ".../ngpluginparagraphpuzzle/snd/snap.mp3" under
    /// ServerURL. Any exception from stopping, opening or playing is caught and ignored.
    /// </summary>
    private void CommandBindingPlay_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      if (e.Parameter is ComboBox box)
      {
        if (this.mediaPlayer == null)
        {
          this.mediaPlayer = new MediaPlayer();
        }

        try
        {
          this.mediaPlayer.Stop();
          this.mediaPlayer.Open(new System.Uri(NG.CombinePathsUnix(this.Session.ServerURL, "/classes/plugins/ngpluginparagraph/ngpluginparagraphpuzzle/snd/" + box.SelectedValue + ".mp3")));
          this.mediaPlayer.Play();
        }
        catch
        {

        }
      }
    }

    /// <summary>
    /// Enables Play only when the parameter combo box has a non-empty selection, so the "none"
    /// entry cannot be played.
    /// </summary>
    private void CommandBindingPlay_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      if (e.Parameter is ComboBox box)
      {
        e.CanExecute = (string)box.SelectedValue != "";
        e.Handled = true;

      }
    }
  }
}
