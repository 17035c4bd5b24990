/*
 * Data holders for translatable text resources. Each resource carries its texts, a UID and a
 * string-keyed map of standard pages. A dictionary groups resources under a caption, a UID and a
 * URL fixed at construction.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
  public class NGLanguageResource
  {
    public string Caption { get; set; }
    public string DefaultValue { get; set; }
    public string Value { get; set; }
    public string Description { get; set; }  
    public string UID { get; set; }
    public Dictionary<string,string> StandardPages { get; private set; }
    public NGLanguageResource()
      : base()
    {
      StandardPages = new Dictionary<string, string>();
    }

  }

  public class NGLanguageResourceDictionary
  {
    public string Caption { get; set; }
    public string UID { get; set; }
    public string URL { get; private set; }
    public List<NGLanguageResource> Items { get; private set; }

    public NGLanguageResourceDictionary( string url):
      base()
    {
      URL = url;
      Items = new List<NGLanguageResource>();
    }

  }
}
