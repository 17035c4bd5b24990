/*
 * Holds the data model of a form paragraph. NGFormOption is a small change-notifying value holder
 * with four text and flag properties and copy helpers. NGPluginParagraphForm carries the form
 * settings and item lists as attribute-mapped properties, all in the "paragraphform" domain. Its
 * constructor fills defaults, taking localized texts from PluginResources. CreatePreview binds a
 * Preview control to the PreviewData text that the editor writes. PurgePluginData sends a purge
 * request through a plugin callback, identified by InstanceUID.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using ZalvaRo;

namespace NGPluginParagraphFormNS
{
  /// <summary>
  /// Option holder whose setters raise PropertyChanged only when the new value differs from the
  /// current one, which suits WPF data binding.
  /// </summary>
  public class NGFormOption : System.ComponentModel.INotifyPropertyChanged
  {
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    // Create the OnPropertyChanged method to raise the event   
    public void OnPropertyChanged(string propertyName)
    {
      // PropertyChanged is null while no handler is attached, so nothing is raised then.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// String fields start as "" so the getters return empty text rather than null before any
    /// assignment.
    /// </summary>
    private string caption = "";
    private bool isDefault;
    private string pageSuccess = "";
    private string sendTo = "";

    public string Caption
    {
      get
      {
        return caption;
      }
      set
      {
        // Strings compare by value here: setting Caption from "" to "" raises no event, while
        // changing it to "Yes" raises one for "Caption".
        if (value != caption)
        {
          caption = value;
          OnPropertyChanged("Caption");
        }
      }
    }
    public bool IsDefault
    {
      get
      {
        return isDefault;
      }
      set
      {
        if (value != isDefault)
        {
          isDefault = value;
          OnPropertyChanged("IsDefault");
        }
      }
    }
    public string PageSuccess
    {
      get
      {
        return pageSuccess;
      }
      set
      {
        if (value != pageSuccess)
        {
          pageSuccess = value;
          OnPropertyChanged("PageSuccess");
        }
      }
    }
    public string SendTo
    {
      get
      {
        return sendTo;
      }
      set
      {
        if (value != sendTo)
        {
          sendTo = value;
          OnPropertyChanged("SendTo");
        }
      }
    }

    /// <summary>
    /// Copies through the target's setters, so the target raises PropertyChanged once for each of
    /// the four properties whose value actually changes.
    /// </summary>
    public void CloneTo(NGFormOption option)
    {
      option.Caption = Caption;
      option.IsDefault = IsDefault;
      option.PageSuccess = PageSuccess;
      option.SendTo = SendTo;
    }
    public NGFormOption Clone()
    {
      // The new instance starts with no PropertyChanged subscribers; only the four values are
      // carried over.
      NGFormOption clone = new NGFormOption();
      CloneTo(clone);
      return clone;
    }
  }

  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphForm : NGPluginParagraph
  {
    /// <summary>
    /// Used as the Domain of every mapped property below, so all form settings share one domain.
    /// </summary>
    public const String DomainParagraphForm = "paragraphform";
    /// <summary>
    /// Passed as the method name in PurgePluginData.
    /// </summary>
    private const String MethodPurge = "purge";

    /// <summary>
    /// Sets every property to a defined starting value. Columns = 1 means the editor hides the
    /// right list and saves it empty. AlwaysSendTo is the only flag that starts as true.
    /// </summary>
    public NGPluginParagraphForm()
    {
      PluginName = "NGPluginParagraphForm";
      ItemsLeft = new List<String>();
      ItemsRight = new List<String>();
      ReCaptchaPublic = "";
      ReCaptchaPrivate = "";
      Store = false;
      Send = false;
      SendTo = "";
      AlwaysSendTo = true;
      Columns = 1;
      From = "";
      // Each constructed instance gets its own InstanceUID from NG.CreateRandomUID(32), unless the
      // value is overwritten later.
      InstanceUID = NG.CreateRandomUID(32);
      SendCopy = false;
      CopyFrom = "";
      CopyFromName = "";
      CopySubject = "";
      SubmitCaption = "";
      // A new dictionary is loaded here rather than the shared Instance. For a key missing from
      // the dictionary, the indexer returns null, so Feedback would become "<p></p>".
      PluginResources pr = new PluginResources();
      Feedback = "<p>" + (String)pr["resourceFeedback"] + "</p>";
      FromName = (String)pr["resourceFormService"];
      Subject = (String)pr["resourceSubject"];
      PageSuccess = "";
    }

    /// <summary>
    /// Each attribute gives the stored property name and value type; properties without Localized =
    /// true hold one value regardless of language.
    /// </summary>
    [NGObjectMappedProperty("recaptchapublic", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String ReCaptchaPublic
    {
      get;
      set;
    }
    [NGObjectMappedProperty("recaptchaprivate", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String ReCaptchaPrivate
    {
      get;
      set;
    }
    [NGObjectMappedProperty("store", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphForm)]
    public bool Store
    {
      get;
      set;
    }
    [NGObjectMappedProperty("send", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphForm)]
    public bool Send
    {
      get;
      set;
    }
    [NGObjectMappedProperty("instanceuid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String InstanceUID
    {
      get;
      set;
    }
    [NGObjectMappedProperty("sendto", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String SendTo
    {
      get;
      set;
    }
    [NGObjectMappedProperty("alwayssendto", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphForm)]
    public bool AlwaysSendTo
    {
      get;
      set;
    }
    [NGObjectMappedProperty("from", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String From
    {
      get;
      set;
    }
    [NGObjectMappedProperty("fromname", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String FromName
    {
      get;
      set;
    }
    [NGObjectMappedProperty("subject", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String Subject
    {
      get;
      set;
    }
    [NGObjectMappedProperty("sendcopy", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphForm)]
    public bool SendCopy
    {
      get;
      set;
    }
    [NGObjectMappedProperty("copyfrom", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String CopyFrom
    {
      get;
      set;
    }
    [NGObjectMappedProperty("copyfromname", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String CopyFromName
    {
      get;
      set;
    }
    [NGObjectMappedProperty("copysubject", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphForm)]
    public String CopySubject
    {
      get;
      set;
    }
    /// <summary>
    /// Feedback, SubmitCaption and both item lists are the only properties marked Localized, and
    /// all four are typed as text.
    /// </summary>
    [NGObjectMappedProperty("feedback", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphForm, Localized = true)]
    public String Feedback
    {
      get;
      set;
    }
    [NGObjectMappedProperty("submitcaption", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphForm, Localized = true)]
    public String SubmitCaption
    {
      get;
      set;
    }
    /// <summary>
    /// The editor treats 2 as two columns and every other value as one.
    /// </summary>
    [NGObjectMappedProperty("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphForm)]
    public int Columns
    {
      get;
      set;
    }
    /// <summary>
    /// Each entry is the ToString() text of one NGFormItem, and the editor turns it back into an
    /// item with NGFormItem.CreateFromXMLString.
    /// </summary>
    [NGObjectMappedProperty("itemsleft", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainParagraphForm, Localized = true)]
    public List<String> ItemsLeft
    {
      get;
      set;
    }
    [NGObjectMappedProperty("itemsright", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainParagraphForm, Localized = true)]
    public List<String> ItemsRight
    {
      get;
      set;
    }
    /// <summary>
    /// Mapped with the UID type and empty by default.
    /// </summary>
    [NGObjectMappedProperty("pagesuccess", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphForm)]
    public String PageSuccess
    {
      get;
      set;
    }

    /// <summary>
    /// Erzeugt eine exakte Kopie als neues Objekt
    /// </summary>
    /// <returns>Das erzeugte Objekt</returns>
    public override NGObjectMapped Clone()
    {
      // Neues Objekt
      NGPluginParagraphForm clone = new NGPluginParagraphForm();
      // An dieses Objekt die Werte dieses Objekts zuweisen
      CloneTo(clone);
      return clone;
    }

    /// <summary>
    /// WpfPreview erzeugen
    /// </summary>
    /// <returns>UserControl aus WpfControls mit einer Annotation des Datenmodells</returns>
    public override FrameworkElement CreatePreview()
    {
      // The binding's source is this paragraph and its path is PreviewData, so the preview shows
      // the count text such as "3,0" set by ReadFromControls.
      Preview preview = new Preview();
      System.Windows.Data.Binding bind = new System.Windows.Data.Binding("PreviewData");
      bind.Source = this;
      preview.SetBinding(Preview.PreviewDataProperty, bind);
      return preview;
    }

    /// <summary>
    /// Löschung aller dynamisch vom Kunden erfassten Daten bei Rückbau.
    /// </summary>
    public bool PurgePluginData(NGSession session)
    {
      // A new callback object is built for each call, tied to the given session.
      NGRestPluginCallback caller = new NGRestPluginCallback { Session = session };
      // Sends the paragraph mapping name, the plugin name, "purge" and this InstanceUID, passes
      // the string reply to NG.StringToBool and returns that value.
      return NG.StringToBool(caller.PluginCallback("NGPluginParagraph", PluginName, MethodPurge, InstanceUID));
    }
  }
}
