/*
 * Holds the ordered list of calendar doors and converts the whole list to and from an items XML
 * element. An empty stored string produces a default calendar of 24 doors with shuffled positions.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginParagraphXmasCalendarNS;

public class ListItemsDay : List<ListItemDay>
{
 public void Init()
 {
  // create 24 days of christmas, add to items
  for (var i = 0; i < 24; i++)
  {
   var item = new ListItemDay(i + 1);
   item.Position = i + 1;
   Add(item);
  }
  ShufflePositions();
 }

 public void ShufflePositions()
 {
  // shuffle positions to get a random order
  var r = new System.Random();
  // The loop makes Count-1 swaps of random pairs, and a pair may be the same item. Values are only
  // exchanged, so positions remain a permutation of 1 to 24.
  for (var i = 1; i < Count; i++)
  {
   var ri = r.Next(0, Count);
   var rj = r.Next(0, Count);
   var tmp = this[ri].Position;
   this[ri].Position = this[rj].Position;
   this[rj].Position = tmp;
  }
 }

 public XElement ToXml()
 {
  var xml = new XElement("items");
  foreach (var i in this)
  {
   xml.Add(i.ToXml());
  }
  return xml;
 }

 public override string ToString()
 {
  return ToXml().ToString(SaveOptions.DisableFormatting);
 }

 public void ParseString(string data)
 {
  Clear();
  if (data != "")
  {
   var V = XElement.Parse(data);
   ParseXml(V);
  }
  else
  {
   Init();
  }
 }

 public void ParseXml(XElement root)
 {
  Clear();
  foreach (var V in root.Elements("item"))
  {
   // Day numbers come from document order, so the third item element becomes Day 3.
   var item = new ListItemDay(Count + 1);
   item.ParseXml(V);
   Add(item);
  }
 }
}
