/*
 * Provides the WPF editor for a calendar paragraph. WriteToControls parses the paragraph's stored
 * day XML into the bound day list and copies its options into a Settings object. The user then
 * edits single days, copies and pastes them through the clipboard, or edits the settings in a
 * dialog. ReadFromControls writes the serialized list and every setting back to the paragraph.
 * Both fields are shared by all handlers, and settings stays null until WriteToControls has run,
 * so ReadFromControls and EditSettings depend on that call coming first.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphXmasCalendarNS;

/// <summary>
/// Interaction logic for EditorControlDefault.xaml
/// </summary>
public partial class EditorControlDefault : NGPluginParagraphEditorControl
{
 /// <summary>
 /// This one instance is set as the list box source in the constructor and refilled in place by
 /// ParseString, so the binding is never replaced.
 /// </summary>
 ListItemsDay items;
 /// <summary>
 /// This is built in WriteToControls and handed by reference to the settings dialog, so the values
 /// ReadFromControls copies back are whatever that dialog left in this object.
 /// </summary>
 NGPluginParagraphXmasCalendar.Settings settings;

 public EditorControlDefault(NGSession session)
 {
  InitializeComponent();
  Session = session;
  items = new ListItemsDay();
  listBoxItems.ItemsSource = items;
 }

 public override void ReadFromControls(NGPluginParagraph paragraph)
 {
  // The base call comes first; each cast after it assumes the paragraph is an
  // NGPluginParagraphXmasCalendar. Items is stored as the list's unformatted XML string.
  base.ReadFromControls(paragraph);
  (paragraph as NGPluginParagraphXmasCalendar).Items = items.ToString();
  (paragraph as NGPluginParagraphXmasCalendar).BackgroundColor = settings.BackgroundColor;
  (paragraph as NGPluginParagraphXmasCalendar).BackgroundPicture = settings.BackgroundPicture;
  (paragraph as NGPluginParagraphXmasCalendar).Orientation = settings.Orientation;
  (paragraph as NGPluginParagraphXmasCalendar).ColorMode = settings.ColorMode;
  (paragraph as NGPluginParagraphXmasCalendar).TestMode = settings.TestMode;
  (paragraph as NGPluginParagraphXmasCalendar).Zoom = settings.Zoom;
  (paragraph as NGPluginParagraphXmasCalendar).EmphasizeXmasEve = settings.EmphasizeXmasEve;
  (paragraph as NGPluginParagraphXmasCalendar).DayPosition = settings.DayPosition;
  (paragraph as NGPluginParagraphXmasCalendar).SaveDays = settings.SaveDays;
 }

 public override void WriteToControls(NGPluginParagraph paragraph)
 {
  base.WriteToControls(paragraph);
  NGPluginParagraphXmasCalendar p = paragraph as NGPluginParagraphXmasCalendar;
  // An empty Items string makes ParseString build 24 new days with shuffled positions, so a new
  // paragraph opens with a full calendar.
  items.ParseString(p.Items);
  settings = new NGPluginParagraphXmasCalendar.Settings
  {
   BackgroundColor = p.BackgroundColor,
   BackgroundPicture = p.BackgroundPicture,
   Orientation = p.Orientation,
   ColorMode = p.ColorMode,
   TestMode = p.TestMode,
   Zoom = p.Zoom,
   EmphasizeXmasEve = p.EmphasizeXmasEve,
   DayPosition = p.DayPosition,
   SaveDays = p.SaveDays
  };
  // The test-mode banner is refreshed here and after the settings dialog, the two places where
  // TestMode can change.
  UpdateTestModeWarning();
 }

 private void UpdateTestModeWarning()
 {
  borderTestMode.Visibility = settings.TestMode ? Visibility.Visible : Visibility.Collapsed;
 }

 void ListBoxItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
 {
  DependencyObject originalSource = e.OriginalSource as DependencyObject;
  // The editor only opens when the double click lands inside a list box item. A click on empty
  // space or the scrollbar yields no parent item and is ignored.
  ListBoxItem item = NGUI.GetParent<ListBoxItem>(originalSource);
  if (item == null)
  {
   return;
  }

  EditItem();
 }

 private void EditItem()
 {
  ListItemDay obj = listBoxItems.SelectedItem as ListItemDay;
  if (obj != null)
  {
   // The live list entry is passed rather than a copy.
   WindowEditItem.Show(obj, Session, this);
  }
 }

 private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
 {
  e.CanExecute = listBoxItems.SelectedItem != null;
  e.Handled = true;
 }

 private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
 {
  EditItem();
 }

 private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
 {
  e.CanExecute = listBoxItems.SelectedItem != null;
  e.Handled = true;
 }

 private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
 {
  CopyItem();
 }

 private void CopyItem()
 {
  // The day's XML is stored under a private clipboard format. CanExecute has already checked that
  // an item is selected.
  Clipboard.SetData("NGXmasCalendar", (listBoxItems.SelectedItem as ListItemDay).ToString());
 }

 private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
 {
  e.CanExecute = Clipboard.ContainsData("NGXmasCalendar");
  e.Handled = true;
 }

 private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
 {
  PasteItem();
 }

 private void PasteItem()
 {
  string data = Clipboard.GetData("NGXmasCalendar") as string;
  ListItemDay selectedItem = listBoxItems.SelectedItem as ListItemDay;
  if (selectedItem == null || data == null)
  {
   return;
  }
  // A scratch item carrying the target's Day number receives the parsed data, so the target is
  // touched only by the five assignments below. Position, MP3 and Ogg of the target keep their
  // values. For example, pasting door 5 onto door 12 copies its texts, link and picture, while
  // door 12 keeps its own position.
  ListItemDay itemToPaste = new ListItemDay(selectedItem.Day);
  itemToPaste.ParseString(data);
  selectedItem.Caption = itemToPaste.Caption;
  selectedItem.Summary = itemToPaste.Summary;
  selectedItem.Link = itemToPaste.Link;
  selectedItem.LinkCaption = itemToPaste.LinkCaption;
  selectedItem.PictureUID = itemToPaste.PictureUID;
 }

 private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
 {
  EditSettings();
 }

 private void EditSettings()
 {
  // The dialog receives the shared settings object, and the banner is refreshed after Show
  // returns.
  WindowEditSettings.Show(settings, Session, this);
  UpdateTestModeWarning();
 }
}

/// <summary>
/// Defines routed commands with this class as owner type; the control's command bindings route them
/// to the edit and settings handlers.
/// </summary>
public static class EditorControlCommands
{
 public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(EditorControlCommands));

 public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(EditorControlCommands));
}
