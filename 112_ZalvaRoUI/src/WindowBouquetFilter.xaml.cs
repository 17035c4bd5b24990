/*
 * Lets the user edit the skip and maximum item counts of a BouquetFilter in a modal dialog,
 * changing the passed filter in place. On load, the two combo boxes are set from the filter. OK
 * runs Accept, which copies the combo box values back only when Validate passes, and then closes
 * the dialog with DialogResult true. Show returns true only in that case. The filter is written
 * only in ReadFromControls, so it stays untouched if the dialog is closed any other way.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  /// <summary>
  /// WindowBouquetFilter.xaml 的交互逻辑
  /// </summary>
  public partial class WindowBouquetFilter : Window
  {
    private ButtonBouquetFilter.BouquetFilter filter;

    public WindowBouquetFilter(ButtonBouquetFilter.BouquetFilter filter)
    {
      this.filter = filter;
      InitializeComponent();
    }

    static public bool Show(ButtonBouquetFilter.BouquetFilter filter)
    {
      WindowBouquetFilter window = new WindowBouquetFilter(filter);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      return window.ShowDialog() == true;
    }

    static public bool Show(ButtonBouquetFilter.BouquetFilter filter, Window owner)
    {
      WindowBouquetFilter window = new WindowBouquetFilter(filter);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }

    static public bool Show(ButtonBouquetFilter.BouquetFilter filter, Control owner)
    {
      return Show(filter, NGUI.GetParentWindow(owner));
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

    private void WriteToControls()
    {
      comboBoxSkip.SelectedValue = filter.SkipItems;
      comboBoxMax.SelectedValue = filter.MaxItems;
    }

    private void ReadFromControls()
    {
      filter.SkipItems = comboBoxSkip.SelectedValue;
      filter.MaxItems = comboBoxMax.SelectedValue;
    }

    private bool Validate()
    {
      return true;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // When Accept fails, the dialog stays open so the values can be corrected.
      if (Accept())
      {
        DialogResult = true;
      }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      WriteToControls();
    }
  }
}
