/*
 * Loads style collections from an XML index on the server once and caches them, with a load state
 * guarding repeated requests. QueueLoadStyleCollectionFromServer starts one background load while
 * the state is NotInitialized. Later calls either answer from the cache or error, or, while
 * loading, queue a second task that checks the state again. LoadFromServer reads the index and
 * merges every listed collection file into one dictionary keyed by collection UID.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;

namespace ZalvaRo
{
  public class NGStyleController
  {
    /// <summary>
    /// Element names are items, item, styles and style; caption, uid and preview are read as
    /// attributes.
    /// </summary>
    private const string NodeItems = "items";
    private const string NodeItem = "item";
    private const string NodeStyles = "styles";
    private const string NodeCaption = "caption";
    private const string NodeUID = "uid";
    private const string NodeStyle = "style";
    private const string NodePreview = "preview";

    private NGObject.LoadStates loadState;
    public NGObject.LoadStates LoadState
    {
      get { return loadState; }
    }

    private Exception loadError;
    public Exception LoadError
    {
      get { return loadError; }
    }
    
    private NGSession session;

    /// <summary>
    /// Gets the style collections (key is the collection UID).
    /// </summary>
    private Dictionary<string, NGStyleCollection> items;
    public Dictionary<string, NGStyleCollection> Items
    {
      get { return items; }
    }

    protected string serverPath;
    public string ServerPath
    {
      get { return serverPath; }
    }

    public NGStyleController(NGSession session, string serverPath)
    {
      this.session = session;
      this.serverPath = serverPath;
    }

    /// <summary>
    /// Queues loading the style collections from the server path. Should be relative to servers site.
    /// </summary>
    public void QueueLoadStyleCollectionFromServer
    (
      NGQueuedTask.SuccessDelegate<Dictionary<string, NGStyleCollection>> success,
      NGQueuedTask.ErrorDelegate error
    )
    {
      // The queued task's callbacks run through the scheduler captured when it is built here, so
      // loadState and items are updated on the calling thread's context.
      switch (loadState)
      {
        case NGObject.LoadStates.NotInitialized:
          // Set before queuing, so a second call made before the load finishes takes the Loading
          // branch instead of starting another download.
          loadState = NGObject.LoadStates.Loading;
          session.TertiaryQueue.Add(new NGQueuedTask<string, Dictionary<string, NGStyleCollection>>(LoadFromServer, serverPath,
            (r)=>
            {
              loadState = NGObject.LoadStates.Normal;
              items = r;
              if (success != null)
                success(r);
            },
            (x)=>
            {
              loadState = NGObject.LoadStates.Error;
              loadError = x;
              if (error != null)
                error(x);                
            }));
          break;
        case NGObject.LoadStates.Normal:
          if (success != null)
            success.Invoke(items);
          break;
        case NGObject.LoadStates.Error:
          if (error != null)
            error.Invoke(loadError);
          break;
        case NGObject.LoadStates.Loading:
          //queue again while the first load is still running.
          session.TertiaryQueue.Add(new NGSimpleQueuedTask<NGQueuedTask.SuccessDelegate<Dictionary<string, NGStyleCollection>>, NGQueuedTask.ErrorDelegate>(ReQueueLoadStyleCollectionFromServer, success, error));
          break;
      }

    }

    private Dictionary<string, NGStyleCollection> LoadFromServer(string path)
    {
      var result = new Dictionary<string, NGStyleCollection>();

      var itemNode = NG.LoadDocumentFromServer(NG.CombinePathsUnix(session.ServerURL, path));
      // If the index root is not items, no collections are loaded and an empty dictionary is
      // returned as a success.
      if (itemNode.Root.Name == NodeItems)
      {
        foreach (var item in itemNode.Root.Descendants(NodeItem))
        {
          // Each item's text is a path relative to the index path; for example, path styles and
          // text a.xml combine to styles/a.xml.
          LoadStyleCollectionFromServer(NG.CombinePathsUnix(path, item.Value), result);
        }
      }

      return result;
    }

    private void ReQueueLoadStyleCollectionFromServer
    (
      NGQueuedTask.SuccessDelegate<Dictionary<string, NGStyleCollection>> success,
      NGQueuedTask.ErrorDelegate error
    )
    {
      switch (loadState)
      {
        case NGObject.LoadStates.Normal:
          if (success != null)
            success(items);
          break;
        case NGObject.LoadStates.Error:
          if (error != null)
            error(loadError);
          break;
        default:
          break;
      }

    }

    /// <summary>
    /// Gets the style collection from node.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns></returns>
    private NGStyleCollection StyleCollectionFromNode(XElement node)
    {
      NGStyleCollection c = new NGStyleCollection();

      if (node.Attribute(NodeCaption) != null)
        c.Caption = node.Attribute(NodeCaption).Value;
      if (node.Attribute(NodeUID) != null)
        c.UID = node.Attribute(NodeUID).Value;

      // Descendants finds style elements at any depth below the collection node, not only its
      // direct children.
      foreach (var sNode in node.Descendants(NodeStyle))
      {
        var style = CreateNewStyle();
        ReadStyleFromNode(style, sNode);
        c.Items.Add(style.UID, style);
      }

      return c;
    }

    /// <summary>
    /// Overridable together with ReadStyleFromNode, so a subclass can create its own style type and
    /// read extra attributes onto it.
    /// </summary>
    protected virtual NGStyle CreateNewStyle()
    {
      return new NGStyle();
    }

    /// <summary>
    /// Missing attributes leave the style's existing values in place.
    /// </summary>
    protected virtual void ReadStyleFromNode(NGStyle style, XElement node)
    {
      if (node.Attribute(NodeCaption) != null)
        style.Caption = node.Attribute(NodeCaption).Value;
      if (node.Attribute(NodePreview) != null)
        style.Preview = node.Attribute(NodePreview).Value;
      if (node.Attribute(NodeUID) != null)
        style.UID = node.Attribute(NodeUID).Value;
    }

    /// <summary>
    /// Loads the style collection from server.
    /// </summary>
    /// <param name="path">The path of the style collection.</param>
    private void LoadStyleCollectionFromServer(string path, Dictionary<string, NGStyleCollection> styleCollections)
    {
      var indexDoc = NG.LoadDocumentFromServer(NG.CombinePathsUnix(session.ServerURL, path));
      if (indexDoc.Root.Name == NodeStyles)
      {
        var result = StyleCollectionFromNode(indexDoc.Root);
        // Files that share a collection UID are merged, and the first style loaded under a given
        // UID wins. For example, collection a with styles x and y, then another file a with y and
        // z, gives x, y and z, keeping the first y.
        if (styleCollections.ContainsKey(result.UID))
        {
          //append missing items to the group...
          var baseCollection = styleCollections[result.UID];
          foreach (var styleItem in result.Items.Values)
          {
            if (!baseCollection.Items.ContainsKey(styleItem.UID))
              baseCollection.Items.Add(styleItem.UID, styleItem);
          }
        }
        else
        {
          styleCollections.Add(result.UID, result);
        }
      }
    }

  }
}
