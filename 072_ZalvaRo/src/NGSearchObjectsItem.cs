/*
 * A search hit prepared for display binding. It holds the object's identity, class and icon, plus
 * flags for which fields matched. Caption, Name, Summary and NameDisplay raise PropertyChanged
 * when their value changes; the auto-properties raise nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace ZalvaRo
{
  public class NGSearchObjectsItem : INotifyPropertyChanged
  {
    private const string ValueCaption = "caption";
    private const string ValueSummary = "summary";
    private const string ValueName = "name";
    private const string ValueId = "id";
    private const string ValueFulltext = "fulltext";


    public String ObjectUID { get; set; } = "";
    public BitmapSource Icon { get; set; }
    public string ObjectClassDisplay { get; set; } = "";
    public string FoundInDisplay { get; set; } = "";
    public bool FoundInCaption { get; set; }
    public bool FoundInSummary { get; set; }
    public bool FoundInName { get; set; }
    public bool FoundInId { get; set; }
    public bool FoundInFulltext { get; set; }
    public ObjectClasses ObjectClass { get; set; } = ObjectClasses.NGTopic;
    public string Pluginname { get; set; } = "";
    public string Id { get; set; } = "";

    private string caption = "";
    public string Caption
    {
      get { return caption; }
      set { if (caption != value) { caption = value; this.OnPropertyChanged("Caption"); this.OnPropertyChanged("DisplayCaption"); } }
    }

    /// <summary>
    /// Falls back in order: Caption if non-empty, else Name, else the fixed text "(unbenannt)".
    /// Because the value depends on both, the Caption and Name setters also raise DisplayCaption.
    /// </summary>
    public string DisplayCaption
    {
      get
      {
        if (Caption != "") { return Caption; }
        if (Name != "") { return name; }
        return "(unbenannt)";
      }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); };
    }


    private string name = "";
    public string Name
    {
      get { return name; }
      set { if (name != value) { name = value; this.OnPropertyChanged("Name"); this.OnPropertyChanged("DisplayCaption"); } }
    }

    private string summary = "";
    public string Summary
    {
      get { return summary; }
      set { if (summary != value) { summary= value; this.OnPropertyChanged("Summary"); } }
    }

    private string nameDisplay = "";
    public string NameDisplay
    {
      get { return nameDisplay; }
      set { if (nameDisplay != value) { nameDisplay = value; this.OnPropertyChanged("NameDisplay"); } }
    }

    /// <summary>
    /// Splits on commas and sets the flag for each exactly matching, case-sensitive token. Unknown
    /// tokens are ignored and no flag is ever cleared, so repeated calls accumulate. Example:
    /// "caption,fulltext" sets FoundInCaption and FoundInFulltext, while "caption, name" misses
    /// Name because of the space.
    /// </summary>
    internal void ParseFoundIn(string value)
    {
      foreach (string item in value.Split(','))
      {
        if (item == ValueCaption) { FoundInCaption = true; }
        if (item == ValueName) { FoundInName = true; }
        if (item == ValueSummary) { FoundInSummary = true; }
        if (item == ValueId) { FoundInId = true; }
        if (item == ValueFulltext) { FoundInFulltext = true; }
      }

    }

    public enum ObjectClasses
    {
      NGUnknown,
      NGPluginPage,
      NGPluginParagraph,
      NGTopic,
      NGPicture,
      NGDownload,
      NGProduct,
    }

  }
}
