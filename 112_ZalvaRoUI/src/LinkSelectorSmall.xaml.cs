/*
 * A WPF user control that shows one selected link as a caption and lets the user pick, clear or
 * drop a link. Setting Session or SelectedLink runs Load. Load either takes the caption straight
 * from the link or queues a lookup through one of the session's controllers. The LoadState setter
 * then decides which of five child elements is visible. Changes made by the user through the
 * Select and Delete commands or by dropping an object raise the bubbling SelectedLinkChanged
 * event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
  public partial class LinkSelectorSmall : UserControl
  {
    /// <summary>
    /// Bubbling routed event raised after SelectLink, DeleteLink or a drop that matched an object
    /// kind. It carries no payload beyond the source control, so handlers read SelectedLink
    /// themselves.
    /// </summary>
    public static readonly RoutedEvent SelectedLinkChangedEvent = EventManager.RegisterRoutedEvent("SelectedLinkChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LinkSelectorSmall));
    public event RoutedEventHandler SelectedLinkChanged
    {
      add { AddHandler(SelectedLinkChangedEvent, value); }
      remove { RemoveHandler(SelectedLinkChangedEvent, value); }
    }

    /// <summary>
    /// Load returns at once while either Session or SelectedLink is null. Either can therefore be
    /// set first, and the second assignment performs the real load.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(LinkSelectorSmall), new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) =>
      {
        ((LinkSelectorSmall)s).Load();
      })));
    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// Replacing the link reloads the caption. SelectLink, DeleteLink and Border_Drop each assign a
    /// new NGLink instance instead of changing the current one.
    /// </summary>
    public static readonly DependencyProperty SelectedLinkProperty = DependencyProperty.Register("SelectedLink", typeof(NGLink), typeof(LinkSelectorSmall), new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) =>
      {
        ((LinkSelectorSmall)s).Load();
      })));
    public NGLink SelectedLink
    {
      get { return (NGLink)GetValue(SelectedLinkProperty); }
      set { SetValue(SelectedLinkProperty, value); }
    }

    /// <summary>
    /// Caption text for the link, written only by Load and its load callbacks. It defaults to an
    /// empty string.
    /// </summary>
    public static readonly DependencyProperty LinkCaptionProperty = DependencyProperty.Register("LinkCaption", typeof(string), typeof(LinkSelectorSmall), new UIPropertyMetadata(""));
    public string LinkCaption
    {
      get { return (string)GetValue(LinkCaptionProperty); }
      set { SetValue(LinkCaptionProperty, value); }
    }

    public LinkSelectorSmall()
    {
      // Must run before anything else, because the LoadState setter below reads the named child
      // elements (gridLink, waitLabel and others) that this call creates.
      InitializeComponent();

      // Session is still null here, so the Load triggered by this assignment does nothing. The
      // explicit NotInitialized state on the next line sets up the initial view.
      SelectedLink = new NGLink();
      LoadState = NGObject.LoadStates.NotInitialized;
    }

    NGObject.LoadStates loadState;
    /// <summary>
    /// The setter shows exactly one of the five child elements for each known state. A value
    /// outside these five cases leaves visibility as it was.
    /// </summary>
    NGObject.LoadStates LoadState
    {
      get { return loadState; }
      set
      {
        loadState = value;

        switch (loadState)
        {
          case NGObject.LoadStates.NotInitialized:
            gridLink.Visibility = Visibility.Hidden;
            textBlockNotInitialized.Visibility = Visibility.Visible;
            waitLabel.Visibility = Visibility.Hidden;
            labelNotFound.Visibility = Visibility.Hidden;
            labelError.Visibility = Visibility.Hidden;
            break;
          case NGObject.LoadStates.Normal:
            gridLink.Visibility = Visibility.Visible;
            textBlockNotInitialized.Visibility = Visibility.Hidden;
            waitLabel.Visibility = Visibility.Hidden;
            labelNotFound.Visibility = Visibility.Hidden;
            labelError.Visibility = Visibility.Hidden;
            break;
          case NGObject.LoadStates.Loading:
            gridLink.Visibility = Visibility.Hidden;
            textBlockNotInitialized.Visibility = Visibility.Hidden;
            waitLabel.Visibility = Visibility.Visible;
            labelNotFound.Visibility = Visibility.Hidden;
            labelError.Visibility = Visibility.Hidden;
            break;
          case NGObject.LoadStates.NotFound:
            gridLink.Visibility = Visibility.Hidden;
            textBlockNotInitialized.Visibility = Visibility.Hidden;
            waitLabel.Visibility = Visibility.Hidden;
            labelNotFound.Visibility = Visibility.Visible;
            labelError.Visibility = Visibility.Hidden;
            break;
          case NGObject.LoadStates.Error:
            gridLink.Visibility = Visibility.Hidden;
            textBlockNotInitialized.Visibility = Visibility.Hidden;
            waitLabel.Visibility = Visibility.Hidden;
            labelNotFound.Visibility = Visibility.Hidden;
            labelError.Visibility = Visibility.Visible;
            break;
        }

        // Makes WPF re-query CanExecute, so the Delete command's enabled state is refreshed after
        // every state change.
        CommandManager.InvalidateRequerySuggested();
      }
    }

    /// <summary>
    /// Called from the load callbacks. A not-found exception from the controllers shows the
    /// NotFound label, and any other exception shows the Error label.
    /// </summary>
    void HandleError(Exception loadException)
    {
      if (loadException is NGRestNotFoundException)
      {
        LoadState = NGObject.LoadStates.NotFound;
        return;
      }

      LoadState = NGObject.LoadStates.Error;
    }

    /// <summary>
    /// E-mail, phone and web address links are shown straight from the link. Stored objects are
    /// looked up through the session's controllers, and the callback fills in the caption; a
    /// callback whose UID is no longer the selected link's is ignored. A link type not listed
    /// here, including Undefined, falls back to the "No link selected" view.
    /// </summary>
    void Load()
    {
      // With no session or no link, nothing changes and the previous view stays on screen.
      if ((Session != null) && (SelectedLink != null))
      {
        switch (SelectedLink.LinkType)
        {
          case NGLink.LinkTypes.UriMailTo:
            LinkCaption= SelectedLink.EMailAdress;
            LoadState = NGObject.LoadStates.Normal;
            break;
          case NGLink.LinkTypes.UriTel:
            LinkCaption = SelectedLink.TelephoneNumber;
            LoadState = NGObject.LoadStates.Normal;
            break;
          case NGLink.LinkTypes.UriWWW:
            // Web links display their full URL text as the caption.
            LinkCaption = SelectedLink.Url.ToString();
            LoadState = NGObject.LoadStates.Normal;
            break;
          case NGLink.LinkTypes.Page:
          case NGLink.LinkTypes.PagePopup:
            // The old caption is cleared and the wait label shown before the lookup is queued, so
            // a previous object's name does not appear while loading.
            LinkCaption = "";
            LoadState = NGObject.LoadStates.Loading;
            // The UID is copied to a local so the callbacks can compare it with whatever link is
            // selected when they run. For example, if page A is selected and then page B before
            // A's result arrives, A's callback sees B's UID and returns without touching the
            // caption.
            string pageUID = SelectedLink.ObjectUID;
            Session.PageController.QueueLoadAncestorsAndItem(pageUID, (result) =>
            {
              if (SelectedLink == null || SelectedLink.ObjectUID != pageUID) return;
              LinkCaption = result.Item.DisplayName;
              LoadState = NGObject.LoadStates.Normal;
            }, (x) => { if (SelectedLink != null && SelectedLink.ObjectUID == pageUID) HandleError(x); });
            break;
          case NGLink.LinkTypes.Paragraph:
            LinkCaption = "";
            LoadState = NGObject.LoadStates.Loading;
            string paragraphUID = SelectedLink.ObjectUID;
            Session.ParagraphController.QueueLoadAncestorsAndItem(paragraphUID, (result) =>
            {
              if (SelectedLink == null || SelectedLink.ObjectUID != paragraphUID) return;
              // A paragraph with an empty display name gets the control's "unnamed" resource
              // string as its caption instead of a blank one.
              LinkCaption = (result.Item.DisplayName == "") ? (string)this.Resources["unnamed"] : result.Item.DisplayName;
              LoadState = NGObject.LoadStates.Normal;
            }, (x) => { if (SelectedLink != null && SelectedLink.ObjectUID == paragraphUID) HandleError(x); });
            break;
          case NGLink.LinkTypes.Topic:
          case NGLink.LinkTypes.TopicPopup:
            LinkCaption = "";
            LoadState = NGObject.LoadStates.Loading;
            // Only the folder's ancestors are queued; the folder itself is then read from the
            // controller by the UID captured here. A load whose link is no longer selected when it
            // completes is ignored.
            string folderUID = SelectedLink.ObjectUID;
            Session.FolderController.QueueLoadAncestors(folderUID, (result) =>
            {
              if (SelectedLink == null || SelectedLink.ObjectUID != folderUID) return;
              LinkCaption = Session.FolderController.GetFolder(folderUID).DisplayName;
              LoadState = NGObject.LoadStates.Normal;
            }, (x) => { if (SelectedLink != null && SelectedLink.ObjectUID == folderUID) HandleError(x); });
            break;
          case NGLink.LinkTypes.Download:
            LinkCaption = "";
            LoadState = NGObject.LoadStates.Loading;
            string downloadUID = SelectedLink.ObjectUID;
            Session.DownloadController.QueueLoadAncestorsAndItem(downloadUID, (result) =>
            {
              if (SelectedLink == null || SelectedLink.ObjectUID != downloadUID) return;
              LinkCaption = result.Item.DisplayName;
              LoadState = NGObject.LoadStates.Normal;
            }, (x) => { if (SelectedLink != null && SelectedLink.ObjectUID == downloadUID) HandleError(x); });
            break;
          case NGLink.LinkTypes.Picture:
            LinkCaption = "";
            LoadState = NGObject.LoadStates.Loading;
            string pictureUID = SelectedLink.ObjectUID;
            Session.PictureController.QueueLoadAncestorsAndItem(pictureUID, (result) =>
            {
              if (SelectedLink == null || SelectedLink.ObjectUID != pictureUID) return;
              // State is set before the caption here, unlike the page and download branches. Both
              // assignments run in the same callback, so the result is the same.
              LoadState = NGObject.LoadStates.Normal;
              LinkCaption= result.Item.DisplayName;
            }, (x) => { if (SelectedLink != null && SelectedLink.ObjectUID == pictureUID) HandleError(x); });
            break;
          case NGLink.LinkTypes.Product:
            LinkCaption = "";
            LoadState = NGObject.LoadStates.Loading;
            string productUID = SelectedLink.ObjectUID;
            Session.ProductController.QueueLoadAncestorsAndItem(productUID, (result) =>
            {
              if (SelectedLink == null || SelectedLink.ObjectUID != productUID) return;
              LoadState = NGObject.LoadStates.Normal;
              LinkCaption = result.Item.DisplayName;
            }, (x) => { if (SelectedLink != null && SelectedLink.ObjectUID == productUID) HandleError(x); });
            break;
          default:
            LoadState = NGObject.LoadStates.NotInitialized;
            break;
        }
      }
    }

    /// <summary>
    /// Opens the selection window with the current session and link. Returns true only when the
    /// window returned a link, and it stores a clone of that link. SelectedLinkChanged is raised
    /// whether or not a link was chosen.
    /// </summary>
    public bool SelectLink()
    {
      NGLink selectedLink = WindowSelectLink.SelectLink(Session, SelectedLink);
      if (selectedLink != null)
      {
        // The assignment goes through the dependency property, so the property callback reloads
        // the caption for the new link.
        SelectedLink = selectedLink.Clone();
      }
      RaiseEvent(new RoutedEventArgs(SelectedLinkChangedEvent, this));

      return (selectedLink != null);
    }
    /// <summary>
    /// Clears the selection by setting a fresh empty link rather than null. SelectedLink stays
    /// non-null, so the Delete command's CanExecute reaches its link-type check.
    /// </summary>
    private void DeleteLink()
    {
      SelectedLink = new NGLink();
      RaiseEvent(new RoutedEventArgs(SelectedLinkChangedEvent, this));
    }



    /// <summary>
    /// Refuses the drag by default and offers the Link effect only when the data holds a
    /// DragDataLink. Border_Drop acts only on downloads, pictures and plugin pages, so other linked
    /// objects are offered but leave the selection unchanged when dropped.
    /// </summary>
    private void Border_DragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      e.Effects = DragDropEffects.None;

      if (e.Data.GetData(typeof(DragDataLink)) is DragDataLink s)
      {
        // Link ist in jedem Fall zulässig
        e.Effects = DragDropEffects.Link;
      }
    }
    private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      SelectLink();
    }
    private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DeleteLink();
    }
    /// <summary>
    /// Each recognised object kind is turned into a new link of the matching type, using the
    /// dropped object's UID. Assigning SelectedLink reloads the caption before the change event is
    /// raised.
    /// </summary>
    private void Border_Drop(object sender, DragEventArgs e)
    {
      e.Handled = true;
      e.Effects = DragDropEffects.None;

      if (e.Data.GetData(typeof(DragDataLink)) is DragDataLink s)
      {
        if (s.LinkedObject is NGDownload)
        {
          SelectedLink = new NGLink(NGLink.LinkTypes.Download, s.LinkedObject.ObjectUID);
          RaiseEvent(new RoutedEventArgs(SelectedLinkChangedEvent, this));
        }

        if (s.LinkedObject is NGPicture)
        {
          SelectedLink = new NGLink(NGLink.LinkTypes.Picture, s.LinkedObject.ObjectUID);
          RaiseEvent(new RoutedEventArgs(SelectedLinkChangedEvent, this));
        }

        if (s.LinkedObject is NGPluginPage)
        {
          // A dropped plugin page becomes a Page link, which Load resolves through the session's
          // PageController.
          SelectedLink = new NGLink(NGLink.LinkTypes.Page, s.LinkedObject.ObjectUID);
          RaiseEvent(new RoutedEventArgs(SelectedLinkChangedEvent, this));
        }
      }
    }

    /// <summary>
    /// Delete is enabled only when a link exists and its type is not Undefined. WPF calls this
    /// again after each LoadState change because of InvalidateRequerySuggested.
    /// </summary>
    private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;

      // Wenn das Link Objekt nicht initialisiert ist, kann nicht gelöscht werden
      if (SelectedLink == null)
      {
        return;
      }

      // Wenn der Linktype Undefined ist, wurde auch noch kein Element ausgewählt. Daher auch hier nicht löschen
      if (SelectedLink.LinkType == NGLink.LinkTypes.Undefined)
      {
        return;
      }

      e.CanExecute = true;
    }
  }


  /// <summary>
  /// Routed commands for picking and clearing the link. In this control their Executed handlers
  /// call SelectLink and DeleteLink.
  /// </summary>
  public static class LinkSelectorSmallCommands
  {
    public static readonly RoutedUICommand Select = new RoutedUICommand("Select", "Select", typeof(LinkSelectorSmallCommands));
    public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(LinkSelectorSmallCommands));
  }
}
