/*
 * Represents one calendar door as an observable object, so bound list entries refresh when a field
 * changes. A setter raises PropertyChanged only when the value actually differs. Each door
 * serializes to an item element and parses back from one. ParseXml assigns through the setters, so
 * loading data notifies the bindings. Day is fixed by the constructor and is not written to XML.
 */
using System.ComponentModel;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginParagraphXmasCalendarNS;

public class ListItemDay : INotifyPropertyChanged
{
 private string pictureUID = "";
 private string caption = "";
 private string summary = "";
 private string link = "";
 private string linkCaption = "";
 private string mp3 = "";
 private string ogg = "";

 public string PictureUID
 {
  get
  {
   return pictureUID;
  }
  set
  {
   if (pictureUID != value)
   {
    pictureUID = value;
    OnPropertyChanged("PictureUID");
   }
  }
 }
 public string Link
 {
  get
  {
   return link;
  }
  set
  {
   if (link != value)
   {
    link = value;
    OnPropertyChanged("Link");
   }
  }
 }
 public string LinkCaption
 {
  get
  {
   return linkCaption;
  }
  set
  {
   if (linkCaption != value)
   {
    linkCaption = value;
    OnPropertyChanged("LinkCaption");
   }
  }
 }
 public string Caption
 {
  get
  {
   return caption;
  }
  set
  {
   if (caption != value)
   {
    caption = value;
    OnPropertyChanged("Caption");
   }
  }
 }
 public string Summary
 {
  get
  {
   return summary;
  }
  set
  {
   if (summary != value)
   {
    summary = value;
    OnPropertyChanged("Summary");
   }
  }
 }
 public string MP3
 {
  get
  {
   return mp3;
  }
  set
  {
   if (mp3 != value)
   {
    mp3 = value;
    OnPropertyChanged("MP3");
    // HasSound is derived from MP3 and Ogg, so it is notified whenever either of them changes.
    OnPropertyChanged("HasSound");
   }
  }
 }
 public string Ogg
 {
  get
  {
   return ogg;
  }
  set
  {
   if (ogg != value)
   {
    ogg = value;
    OnPropertyChanged("Ogg");
    OnPropertyChanged("HasSound");
   }
  }
 }
 public bool HasSound
 {
  get
  {
   // The fields start as "" and ParseXml falls back to "", so an item is soundless when both are
   // empty.
   return Ogg != "" || MP3 != "";
  }
 }
 private int position;
 public int Position
 {
  get
  {
   return position;
  }
  set
  {
   if (position != value)
   {
    position = value;
    OnPropertyChanged("Position");
   }
  }
 }

 // readonly
 private int day;
 /// <summary>
 /// Day is written only by the constructor and is left out of ToXml. After a reload, the list
 /// supplies each number from its item order.
 /// </summary>
 public int Day
 {
  get
  {
   return day;
  }
 }

 public event PropertyChangedEventHandler PropertyChanged;

 public ListItemDay(int day)
 {
  this.day = day;
 }

 private void OnPropertyChanged(string propertyName)
 {
  PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
 }

 /// <summary>
 /// Child element names here must match those read in ParseXml.
 /// </summary>
 public XElement ToXml()
 {
  return new XElement("item",
   new XElement("picture", PictureUID),
   new XElement("link", Link),
   new XElement("linkcaption", LinkCaption),
   new XElement("caption", Caption),
   new XElement("summary", Summary),
   new XElement("mp3", MP3),
   new XElement("ogg", Ogg),
   new XElement("position", NG.IntToString(Position))
  );
 }

 public override string ToString()
 {
  return ToXml().ToString(SaveOptions.DisableFormatting);
 }

 /// <summary>
 /// Each field is read with the fallback passed to SafeValue, "" for text and 0 for position.
 /// </summary>
 public void ParseXml(XElement node)
 {
  PictureUID = node.Element("picture").SafeValue("");
  Link = node.Element("link").SafeValue("");
  LinkCaption = node.Element("linkcaption").SafeValue("");
  Caption = node.Element("caption").SafeValue("");
  Summary = node.Element("summary").SafeValue("");
  MP3 = node.Element("mp3").SafeValue("");
  Ogg = node.Element("ogg").SafeValue("");
  Position = node.Element("position").SafeValue(0);
 }

 public void ParseString(string data)
 {
  // XElement.Parse throws on malformed XML, and this method does not catch it.
  ParseXml(XElement.Parse(data));
 }
}
