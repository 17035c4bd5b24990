using System;

namespace ZalvaRo
{

  public class NGLink
  {
    public string ObjectUID { get; set; }
    public LinkTypes LinkType { get; set;  }
    public LinkProperties Properties { get; set; }

    private Uri url;
    /// <summary>
    /// For the eight ng link types the result is built fresh from LinkType and ObjectUID, so
    /// changing either one changes Url. UriWWW, UriMailTo, UriTel and Undefined return the stored
    /// field instead.
    /// </summary>
    public Uri Url
    {
      get
      {
          switch (LinkType)
          {
            case LinkTypes.Page: 
              return BuildNGUri(TypePage, ObjectUID);
            case LinkTypes.PagePopup:
              return BuildNGUri(TypePagePopup, ObjectUID);
            case LinkTypes.Topic:
              return BuildNGUri(TypeTopic, ObjectUID);
            case LinkTypes.TopicPopup:
              return BuildNGUri(TypeTopicPopup, ObjectUID);
            case LinkTypes.Picture:
              return BuildNGUri(TypePicture, ObjectUID);
            case LinkTypes.Download:
              return BuildNGUri(TypeDownload, ObjectUID);
            case LinkTypes.Paragraph:
              return BuildNGUri(TypeParagraph, ObjectUID);
            case LinkTypes.Product:
              return BuildNGUri(TypeProduct, ObjectUID);
            default: 
              return url;
          }
      }
      set
      {
        // ParseURL resets LinkType and ObjectUID before inspecting the URI, so assigning null
        // leaves an Undefined link with an empty ObjectUID.
        ParseURL(value);
        url = value;
      }
    }

    public override String ToString()
    {
      if (LinkType == LinkTypes.Undefined)
      {
        return "";
        
      }
      else
      {
        return Url.ToString();
        
      }
      

    }


    public void Parse(string value)
    {
      // An empty string clears the link. Any other text goes through the Uri constructor, which
      // throws UriFormatException for text that is not a valid absolute URI.
      if (value == "")
      {
        Url = null;
        return;
      }

      Url = new Uri(value);
    }


    #region Konstruktoren

    private const string SchemeNG = "ng";
    private const string TypePage = "page";
    private const string TypePagePopup = "pagepopup";
    private const string TypeTopic = "topic";
    private const string TypeTopicPopup = "topicpopup";
    private const string TypePicture = "picture";
    private const string TypeDownload = "download";
    private const string TypeTel = "tel";
    private const string TypeParagraph = "paragraph";
    private const string TypeProduct = "product";


    private Uri BuildNGUri(string type, string objectUID)
    {
      return new Uri("ng://" + type + "/" + objectUID );
    }

    /// <summary>
    /// Returns a value only when the type is UriMailTo and the stored URI uses the mailto scheme;
    /// it rejoins the URI's user-info and host with "@". The setter prefixes "mailto:" and sets the
    /// type directly without ParseURL, so ObjectUID is left unchanged.
    /// </summary>
    public string EMailAdress
    {
      get
      {
        if (LinkType==LinkTypes.UriMailTo && url!=null && url.Scheme == Uri.UriSchemeMailto)
        {
          return url.UserInfo + "@" + url.Host;
        }
        else
        {
          return String.Empty;
        }
      }
      set
      {
        LinkType = LinkTypes.UriMailTo;
        url = new Uri("mailto:" + value);
      }
    }

    /// <summary>
    /// Returns the AbsolutePath of a stored tel URI, which is the text after "tel:". Like the
    /// e-mail setter, the setter bypasses ParseURL and leaves ObjectUID untouched.
    /// </summary>
    public string TelephoneNumber
    {
      get
      {
        if (LinkType == LinkTypes.UriTel && url != null && url.Scheme == TypeTel)
        {
          return url.AbsolutePath;
        }
        else
        {
          return String.Empty;
        }
      }
      set
      {
        LinkType = LinkTypes.UriTel;
        url = new Uri("tel:" + value);
      }
    }

    private bool ParseURL(Uri url)
    {

      LinkType = LinkTypes.Undefined;
      ObjectUID = "";

      if (url == null)
        return false;

      if (url.Scheme == Uri.UriSchemeHttp)
      {
        LinkType = LinkTypes.UriWWW;
        return true;
      }

      if (url.Scheme == Uri.UriSchemeHttps)
      {
        LinkType = LinkTypes.UriWWW;
        return true;
      }

      if (url.Scheme == Uri.UriSchemeMailto)
      {
        LinkType = LinkTypes.UriMailTo;
        return true;
      }

      if (url.Scheme == TypeTel)
      {
        LinkType = LinkTypes.UriTel;
        return true;
      }

      if (url.Scheme == SchemeNG)
      {
        if ( url.Host == TypePage)
        {
          LinkType = LinkTypes.Page;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if ( url.Host == TypeTopic)
        {
          LinkType = LinkTypes.Topic;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if (url.Host == TypeParagraph)
        {
          LinkType = LinkTypes.Paragraph;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if (url.Host == TypePagePopup)
        {
          LinkType = LinkTypes.PagePopup;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if (url.Host == TypeTopicPopup)
        {
          LinkType = LinkTypes.TopicPopup;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if ( url.Host == TypePicture )
        {
          LinkType = LinkTypes.Picture;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if (url.Host == TypeDownload)
        {
          LinkType = LinkTypes.Download;
          ObjectUID = url.LocalPath.Substring(1);
        }
        else if (url.Host == TypeProduct)
        {
          LinkType = LinkTypes.Product;
          ObjectUID = url.LocalPath.Substring(1);
        }

        return true;

      }

      return false;
    }

    public enum LinkTypes
    {
      Undefined,
      UriWWW,
      UriMailTo,
      Page,
      Topic,
      Picture,
      Download,
      PagePopup,
      TopicPopup,
      UriTel,
      Paragraph,
      Product,
    }


    /// <summary>
    /// Properties is created here so that Clone and callers can set Title without checking for
    /// null.
    /// </summary>
    public NGLink()
    {
      
      LinkType = LinkTypes.Undefined;
      Properties = new LinkProperties();
    }

    public NGLink( Uri url)
      : this()
    {
      Url = url;
    }


    public NGLink( string urlstring)
      : this()
    {
      Parse( urlstring);
    }

    /// <summary>
    /// Sets the type and UID without storing a URI. For ng types, Url is then derived from these
    /// two values.
    /// </summary>
    public NGLink(LinkTypes linkType, string objectUID)
      :this()
    {
      LinkType = linkType;
      ObjectUID = objectUID;
    }

    /// <summary>
    /// Copies by re-parsing Url, so the clone's type and UID come out of ParseURL. Of the
    /// properties, only Title is copied.
    /// </summary>
    public NGLink Clone()
    {
      NGLink clone = new NGLink(Url);
      clone.Properties.Title = Properties.Title;
      return clone;
    }

    #endregion

    #region Properties

    public class LinkProperties
    {
      public string Title { get; set; }
      public LinkProperties()
      {
        Title = "";

      }
    }

    #endregion


  }
}
