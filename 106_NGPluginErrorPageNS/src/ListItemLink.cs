/*
 * Holds one link entry, a caption and a link UID, which both start as empty strings rather than
 * null. PropertyChanged is raised only when a setter receives a different value, so bound WPF
 * views refresh without redundant notifications.
 */
using System.ComponentModel;

namespace NGPluginErrorPageNS
{
  public class ListItemLink : INotifyPropertyChanged
  {
    string caption;
    string linkUid;

    public event PropertyChangedEventHandler PropertyChanged;

    public string Caption
    {
      get { return this.caption; }
      set
      {
        if (this.caption != value)
        {
          this.caption = value;
          OnPropertyChanged("Caption");
        }
      }
    }

    public string LinkUid
    {
      get { return this.linkUid; }
      set
      {
        if (this.linkUid != value)
        {
          this.linkUid = value;
          OnPropertyChanged("LinkUid");
        }
      }
    }

    public ListItemLink()
    {
      this.caption = "";
      this.linkUid = "";
    }

    void OnPropertyChanged(string propertyName)
    {
      // Copying the delegate to a local first means the null check and the call see the same
      // handlers even if one unsubscribes in between.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
