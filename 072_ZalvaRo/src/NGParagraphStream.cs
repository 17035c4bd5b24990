/*
 * Keeps a layout of paragraphs: a flat top-level list in Items whose entries are either paragraphs
 * or containers (tab, FAQ, accordion and column sets), where each container holds child containers
 * that in turn hold paragraphs. The layout is stored as the XML string SortManual.
 * ApplySortManualToItems parses that string into Items, and ReadSortManualFromItems writes Items
 * back into it. Both methods depend on AllParagraphs, which resolves paragraph UIDs and supplies
 * every paragraph the XML does not place. Assigning AllParagraphs rebuilds Items from the stored
 * string and subscribes to the list's changes, so paragraphs added, removed or replaced there are
 * patched into Items without reparsing. Once AllParagraphs is set, reading SortManual first
 * reserializes Items, so the string follows the current layout.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Collections.ObjectModel;

using ZalvaRo;

namespace ZalvaRo
{
  /// <summary>
  /// The mapped name equals ObjectClassParagraphStream. SortManual is the only property declared
  /// here with a mapping attribute, so the layout string is what this class adds to persistence.
  /// Items and AllParagraphs are runtime state that is rebuilt from that string.
  /// </summary>
  [NGObjectMapped("NGParagraphStream")]
  public class NGParagraphStream : NGObjectNamed
  {     
    //------------------------------------
    #region Node wise xml constants (needed for the serialization as the object is a component instance)

    // nodes
    private const string NodeSortManual = "sortmanual";
    /// <summary>
    /// These are element names of the layout XML. The text of a paragraph element is a paragraph
    /// UID. Tab, faq, column and accordion elements are top-level containers, and their item
    /// elements are child containers that hold paragraph elements. Caption is used only as an
    /// attribute.
    /// </summary>
    private const string NodeParagraph = "paragraph";
    private const string NodeTab = "tab";
    private const string NodeFAQ = "faq";
    private const string NodeItem = "item";
    private const string NodeCaption = "caption";
    private const string NodeColumn = "column";
    private const string NodeAccordion = "accordion";

    // style settings
    private const string NodeColorBackground = "colorbackground";
    /// <summary>
    /// These are attribute names for a container's local style settings. When reading, one
    /// attribute per container kind serves as the marker that local settings exist: colorbackground
    /// for tabs, colorborder for FAQs, animate for accordions and separatorcolor for columns. The
    /// writer always emits that marker whenever UseLocalSettings is true.
    /// </summary>
    private const string NodeColorBackgroundActive = "colorbackgroundactive";
    private const string NodeColorBackgroundHover = "colorbackgroundhover";

    private const string NodeColorText = "colortext";
    private const string NodeColorTextActive = "colortextactive";
    private const string NodeColorTextHover = "colortexthover";

    private const string NodeColorBorder = "colorborder";
    private const string NodeColorBorderActive = "colorborderactive";
    private const string NodeColorBorderHover = "colorborderhover";

    /// <summary>
    /// Rounded corners and tab border are tab-only settings. They are parsed with NG.StringToInt
    /// and NG.StringToBool, and written back with NG.IntToString and NG.BoolToString.
    /// </summary>
    private const string NodeRoundedCorners = "roundedcorners";
    private const string NodeTabBorder = "tabborder";
    /// <summary>
    /// Style UID and animate are accordion settings; animate also acts as the accordion's
    /// local-settings marker.
    /// </summary>
    private const string NodeStyleUID = "styleuid";
    private const string NodeStyleFilename = "stylefilename";
    private const string NodeAnimate = "animate";     

    /// <summary>
    /// Separator colour and width are column settings; separatorcolor also marks that local column
    /// settings are present.
    /// </summary>
    private const string NodeSeparatorColor = "separatorcolor";
    private const string NodeSeparatorWidth = "separatorwidth";

    /// <summary>
    /// Open flags an accordion child shown open at startup and is written only when true. A uid is
    /// written on every container and every child container. Gutter is a column setting.
    /// </summary>
    private const string NodeOpen = "open";
    private const string NodeUID = "uid";
    private const string NodeGutter = "gutter";

    /// <summary>
    /// The column background is stored as the string from NGPanoramicBackground's ToString and
    /// turned back into an object with NGPanoramicBackground.CreateFromString.
    /// </summary>
    private const string NodePanoramicBackground = "panoramicbackground";

    /// <summary>
    /// Level, captioncolor and captionalign are read only when the same container also has a
    /// caption attribute. They are written only when the caption is non-empty.
    /// </summary>
    private const string NodeLevel = "level";
    /// <summary>
    /// Line colour, icon colour and line width are accordion-only settings, read only inside the
    /// accordion's local-settings group.
    /// </summary>
    private const string NodeLineColor = "linecolor";
    private const string NodeIconColor = "iconcolor";
    private const string NodeLineWidth = "linewidth";

    /// <summary>
    /// Vertical and horizontal padding belong to the tab and FAQ settings. The bottom margin is
    /// written for all four container kinds whenever they use local settings.
    /// </summary>
    private const string NodePaddingVertical = "paddingvertical";
    private const string NodePaddingHorizontal = "paddinghorizontal";
    private const string NodeMarginBottom = "marginbottom";

    private const string NodeCaptionColor = "captioncolor";
    private const string NodeCaptionAlign = "captionalign";

    /// <summary>
    /// Hide is written only when true. Visiblefrom and visibleto are written only when they differ
    /// from DateTime.MinValue, which the writer treats as not set.
    /// </summary>
    private const string NodeHide = "hide";
    private const string NodeVisibleFrom = "visiblefrom";
    private const string NodeVisibleTo = "visibleto";

    #endregion

    //---------------------------
    #region Constants
    public const string ObjectClassParagraphStream = "NGParagraphStream";
    #endregion

    //---------------------------
    #region Domain properties
    public const string DomainParagraphStream = "paragraphstream";
    #endregion

    //---------------------------
    #region Member variables
    private string sortManual;
    /// <summary>
    /// This is the top-level layout in display order; each entry is an NGPluginParagraph or one of
    /// the four container types. ApplySortManualToItems clears and refills this same collection
    /// instead of replacing it, so its listeners receive Clear and Add events.
    /// </summary>
    private ObservableCollection<object> items;
    /// <summary>
    /// This is the source of all paragraphs. It stays null until assigned, and while it is null the
    /// SortManual property neither rebuilds nor reserializes Items.
    /// </summary>
    private NGItemList<NGPluginParagraph> allParagraphs = null;   
    #endregion

    //-------------------
    #region Constructor
    public NGParagraphStream()
    {
      // This goes through the property while allParagraphs is still null, so no rebuild runs; a
      // rebuild would call items.Clear before items exists on the next line. The field starts as
      // null, so this assignment counts as a change and raises SortManual.
      SortManual = string.Empty;
      items = new ObservableCollection<object>();
    }
    #endregion

    //--------------------------
    #region Public properties

    [NGObjectMappedProperty(NodeSortManual, NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphStream)]
    public string SortManual
    {
      // Every read overwrites sortManual from the current Items, so the returned string is
      // normalised. For example, if the set string names paragraphs A and C but AllParagraphs
      // holds A, B and C, the string read back ends with a paragraph element for B. Elements with
      // unknown names or unknown UIDs are gone. This refresh raises no change notification.
      get
      {
        // sync sort manual from items
        if (allParagraphs != null)
          ReadSortManualFromItems();
        return sortManual;
      }

      // Assigning the same string again is a no-op. A different string rebuilds the items from it,
      // discarding the current item list, and then raises the change.
      set
      {
        string oldValue = this.sortManual;
        this.sortManual = value;
        // The comparison uses the stored field, which holds whatever was last set or produced by a
        // read. It is not compared against a fresh serialization of Items.
        if (this.sortManual != oldValue)
        {
          // sync items from sort manual
          if (allParagraphs != null)
            ApplySortManualToItems();

          // Raised after the items are rebuilt, so a listener reading SortManual or Items sees the
          // new layout and the getter cannot serialize the old items over the new string.
          OnPropertyChanged("SortManual");
        }
      }
    }

    public ObservableCollection<object> Items
    {
      get { return items; }
      // A collection assigned here is what the next SortManual read serializes and what the change
      // handlers edit. The string itself is not rebuilt from it.
      set
      {        
        items = value;
        OnPropertyChanged("Items");
      }
    }

    /// <summary>
    /// Links the stream to its paragraph list, which is the lookup table for UIDs in the XML and
    /// the event source for keeping Items in step.
    /// </summary>
    public NGItemList<NGPluginParagraph> AllParagraphs
    {
      get { return allParagraphs; }

      set
      {
        NGItemList<NGPluginParagraph> oldValue = allParagraphs;
        allParagraphs = value;
        // The handler is always detached from the old list first. Reassigning the same list
        // therefore detaches and reattaches it, and the handler stays attached once rather than
        // twice.
        if (oldValue != null)
          oldValue.Items.CollectionChanged -= new NotifyCollectionChangedEventHandler(HandleItemsChanged);
        // Only a different list raises the change and rebuilds Items from the stored string.
        // Assigning null raises the change but leaves Items as they were.
        if (allParagraphs != oldValue)
        {
          OnPropertyChanged("AllParagraphs");           
          if (allParagraphs != null)
            ApplySortManualToItems();
        }
        // Every non-null list ends up subscribed, whether or not it differs from the previous one.
        if (allParagraphs != null)
          allParagraphs.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(HandleItemsChanged);
      }
    }
    #endregion

    //--------------------------
    #region Callbacks

    private void HandleItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Each action is routed to a handler that patches Items in place without reparsing the
      // string. Move is not among the handled actions, so reordering AllParagraphs leaves the
      // layout order as it was.
      if (e.Action == NotifyCollectionChangedAction.Remove)
        HandleItemsRemoved(e.OldItems);
      if (e.Action == NotifyCollectionChangedAction.Add)
        HandleItemsAdded(e.NewItems);
      if (e.Action == NotifyCollectionChangedAction.Replace)
        HandleItemsReplaced(e.OldItems, e.NewItems);
      // A reset empties Items entirely, containers and their child containers included.
      if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        Items.Clear();
        return;
      }
    }

    /// <summary>
    /// Each newly added paragraph is appended at the end of the top level, so it appears loose
    /// until it is moved into a container. A paragraph already on the top level is skipped, and
    /// entries that are not NGPluginParagraph are ignored.
    /// </summary>
    private void HandleItemsAdded(IList untrashedItems)
    {
      foreach (object item in untrashedItems)
      {
        NGPluginParagraph paragraph = item as NGPluginParagraph;
        if ((paragraph != null) && (!items.Contains(paragraph)))
        {
          foreach (object innerItem in this.items)
          {            
            NGParagraphContainerContainer parentItem = innerItem as NGParagraphContainerContainer;
            if (parentItem != null)
            {
              foreach (NGParagraphContainer childItem in parentItem.Items)
              {
                childItem.Items.Contains(paragraph);
              }
            }
          }
          items.Add(paragraph);
        }
      }
    }

    /// <summary>
    /// Each deleted paragraph is removed from the top level and from every child container of every
    /// top-level container, so no reference to it stays at either depth. Remove takes out only the
    /// first occurrence in each collection, and a collection that lacks the paragraph is left
    /// unchanged.
    /// </summary>
    private void HandleItemsRemoved(IList deletedItems)
    {
      foreach (object item in deletedItems)
      {
        NGPluginParagraph paragraph = item as NGPluginParagraph;
        if (paragraph != null)
        {
          items.Remove(paragraph);

          foreach (object innerItem in this.items)
          {
            NGParagraphContainerContainer parentItem = innerItem as NGParagraphContainerContainer;
            if (parentItem != null)
            {
              foreach (NGParagraphContainer childItem in parentItem.Items)
              {
                childItem.Items.Remove(paragraph);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Old and new items are paired by index, so oldItems[i] is swapped for newItems[i]. This
    /// assumes newItems has at least as many entries as oldItems. Each old paragraph is replaced at
    /// the same position on the top level and in each child container, so its layout slot is kept.
    /// </summary>
    private void HandleItemsReplaced(IList oldItems, IList newItems)
    {
      int index;
      for (int i = 0; i < oldItems.Count; ++i)
      {
        NGPluginParagraph item = oldItems[i] as NGPluginParagraph;
        NGPluginParagraph newItem = newItems[i] as NGPluginParagraph;
        if ((item != null) && (newItems != null))
        {          
          // IndexOf finds only the first occurrence, so a paragraph listed twice in one collection
          // has only its first slot replaced.
          index = this.items.IndexOf(item);
          if (index != -1)
            items[index] = newItem;

          foreach (object innerItem in this.items)
          {
            NGParagraphContainerContainer parentItem = innerItem as NGParagraphContainerContainer;
            if (parentItem != null)
            {
              foreach (NGParagraphContainer childItem in parentItem.Items)
              {
                index = childItem.Items.IndexOf(item);
                if (index != -1)
                  childItem.Items[index] = newItem;
              }
            }
          }
        }
      }              
    }
    #endregion

    //--------------------------
    #region Persistence

    internal void ApplySortManualToItems()
    {
      // The rebuild starts from an empty Items. It requires AllParagraphs to be set, which both
      // callers in this class check first; otherwise reading AllParagraphs.Items below fails.
      items.Clear();

      // Every paragraph starts out as loose and is struck off as the XML places it; the rest are
      // appended at the end in list order. For example, with AllParagraphs A, B, C and a string
      // holding paragraph C followed by a tab whose item holds A, Items becomes C, the tab (with A
      // inside), then B.
      List<NGPluginParagraph> looseItems = new List<NGPluginParagraph>();
      foreach (NGPluginParagraph paragraph in AllParagraphs.Items)
        looseItems.Add(paragraph);
                                                                                
      // An empty string means no layout, so every paragraph ends up on the top level in list
      // order.
      if (sortManual != string.Empty)
      {
        // Parse throws on malformed XML, and by that point Items has already been cleared. Each
        // child node of the root is cast to XElement by the loop below, so the root may contain
        // only elements; a comment or text node there throws InvalidCastException.
        XDocument doc = XDocument.Parse(sortManual);
        XElement root = doc.Root;

        // Top-level elements are handled in document order, which becomes the order of Items.
        // Elements with other names match no branch and are skipped.
        foreach (XElement node in root.Nodes())
        {
          if (node.Name == NodeParagraph)
          {
            // The element text is looked up as a UID. An unknown UID is skipped, so a layout that
            // still names a paragraph no longer in the list loads without it.
            NGPluginParagraph paragraph = AllParagraphs.FindItemByUID(node.Value);
            if (paragraph != null)
            {              
              items.Add(paragraph);
              // The paragraph is struck off the loose list so it is not appended a second time at
              // the end.
              looseItems.Remove(paragraph);
            }
          }

          // The tab container is fully built, including its child containers and their paragraphs,
          // before it is added to Items.
          if (node.Name == NodeTab) // a tab container
          {
            NGParagraphContainerContainerTab tabContainer = new NGParagraphContainerContainerTab();
            if (node.Attribute(NodeUID) != null)            
              tabContainer.UID = node.Attribute(NodeUID).Value; 
                      
            // Colorbackground is the marker for local tab settings. It restores UseLocalSettings,
            // and each remaining style attribute is then applied only if present, so a missing one
            // keeps the value the new container was constructed with.
            if (node.Attribute(NodeColorBackground) != null)
            {
              tabContainer.UseLocalSettings = true;
              if (node.Attribute(NodeColorBackground) != null)
                tabContainer.Settings.ColorValueBackground = node.Attribute(NodeColorBackground).Value;            
              if (node.Attribute(NodeColorBackgroundActive) != null)
                tabContainer.Settings.ColorValueBackgroundActive = node.Attribute(NodeColorBackgroundActive).Value;
              if (node.Attribute(NodeColorBackgroundHover) != null)
                tabContainer.Settings.ColorValueBackgroundHover = node.Attribute(NodeColorBackgroundHover).Value;
              if (node.Attribute(NodeColorText) != null)
                tabContainer.Settings.ColorValueText = node.Attribute(NodeColorText).Value;
              if (node.Attribute(NodeColorTextActive) != null)
                tabContainer.Settings.ColorValueTextActive = node.Attribute(NodeColorTextActive).Value;
              if (node.Attribute(NodeColorTextHover) != null)
                tabContainer.Settings.ColorValueTextHover = node.Attribute(NodeColorTextHover).Value;
              if (node.Attribute(NodeColorBorder) != null)
                tabContainer.Settings.ColorValueBorder = node.Attribute(NodeColorBorder).Value;
              if (node.Attribute(NodeColorBorderActive) != null)
                tabContainer.Settings.ColorValueBorderActive = node.Attribute(NodeColorBorderActive).Value;
              if (node.Attribute(NodeColorBorderHover) != null)
                tabContainer.Settings.ColorValueBorderHover = node.Attribute(NodeColorBorderHover).Value;
              if (node.Attribute(NodeRoundedCorners) != null)
                tabContainer.Settings.RoundedCorners = NG.StringToInt(node.Attribute(NodeRoundedCorners).Value);
              if (node.Attribute(NodeTabBorder) != null)
                tabContainer.Settings.TabBorder = NG.StringToBool(node.Attribute(NodeTabBorder).Value);             
              if (node.Attribute(NodePaddingVertical) != null)
                tabContainer.Settings.PaddingVertical = NG.StringToInt(node.Attribute(NodePaddingVertical).Value);
              if (node.Attribute(NodePaddingHorizontal) != null)
                tabContainer.Settings.PaddingHorizontal = NG.StringToInt(node.Attribute(NodePaddingHorizontal).Value);             
              if (node.Attribute(NodeMarginBottom) != null)
                tabContainer.Settings.MarginBottom = NG.StringToInt(node.Attribute(NodeMarginBottom).Value);                               
            }

            // The caption attribute gates the whole caption group, so level, colour and alignment
            // on a container without a caption are ignored. This matches the writer, which emits
            // them only alongside a non-empty caption.
            if (node.Attribute(NodeCaption) != null) // a caption
            {
              if (node.Attribute(NodeCaption) != null)
                tabContainer.Caption = node.Attribute(NodeCaption).Value;
              if (node.Attribute(NodeLevel) != null)
                tabContainer.Level = NG.StringToInt(node.Attribute(NodeLevel).Value);
              if (node.Attribute(NodeCaptionColor) != null)
                tabContainer.CaptionColor = NGColor.ConvertWebColorToRGB(node.Attribute(NodeCaptionColor).Value, Colors.Transparent);
              if (node.Attribute(NodeCaptionAlign) != null)
                tabContainer.CaptionAlign = NG.StringToEnum<NGPluginParagraph.CaptionAligns>(node.Attribute(NodeCaptionAlign).Value, NGPluginParagraph.CaptionAligns.Default);              
            }
            // At container level Hide is only ever switched on here. A false or absent hide
            // attribute leaves Hide as constructed.
            if ((node.Attribute(NodeHide) != null) && (NG.StringToBool(node.Attribute(NodeHide).Value) == true))
              tabContainer.Hide = true;            
            if (node.Attribute(NodeVisibleFrom) != null)
              tabContainer.VisibleFrom = NG.StringToDateTime(node.Attribute(NodeVisibleFrom).Value);
            if (node.Attribute(NodeVisibleTo) != null)
              tabContainer.VisibleTo = NG.StringToDateTime(node.Attribute(NodeVisibleTo).Value);

            // Only item children become child containers. Each is added to the tab container
            // before CreateParagraphs fills it, and each takes its paragraphs out of looseItems,
            // so a paragraph placed in a tab is never appended at the end.
            foreach (XElement tabNode in node.Nodes()) // here we search for certain items
            {
              if (tabNode.Name == NodeItem)
              {
                NGParagraphContainerTab tab = new NGParagraphContainerTab();

                XAttribute caption = tabNode.Attribute(NodeCaption);
                if (caption != null)
                  tab.Caption = caption.Value;

                XAttribute uid = tabNode.Attribute(NodeUID);
                if (uid != null)
                  tab.UID = uid.Value;

                XAttribute hide = tabNode.Attribute(NodeHide);
                // Unlike the container-level check, a child's hide attribute is assigned as
                // parsed, so false is stored too.
                if (hide != null)
                  tab.Hide = NG.StringToBool(hide.Value);

                XAttribute visibleFrom = tabNode.Attribute(NodeVisibleFrom);
                if (visibleFrom != null)
                  tab.VisibleFrom = NG.StringToDateTime(visibleFrom.Value);                

                XAttribute visibleTo = tabNode.Attribute(NodeVisibleTo);
                if (visibleTo != null)
                  tab.VisibleTo = NG.StringToDateTime(visibleTo.Value);                
                
                tabContainer.Items.Add(tab);

                CreateParagraphs(looseItems, tabNode, tab);
              }
            }
            items.Add(tabContainer);
          }

          // This follows the same steps as the tab branch but with FAQ settings. Colorborder is
          // the marker here, and FAQ settings carry no background, rounded-corner or tab-border
          // values.
          if (node.Name == NodeFAQ) // a faq container
          {
            NGParagraphContainerContainerFAQ faqContainer = new NGParagraphContainerContainerFAQ();

            if (node.Attribute(NodeUID) != null)
              faqContainer.UID = node.Attribute(NodeUID).Value;
            // Because colorborder is the marker, a FAQ node that has text colours but no
            // colorborder keeps UseLocalSettings off and ignores those colours.
            if (node.Attribute(NodeColorBorder) != null)
            {              
              faqContainer.UseLocalSettings = true;             
              if (node.Attribute(NodeColorText) != null)
                faqContainer.Settings.ColorValueText = node.Attribute(NodeColorText).Value;
              if (node.Attribute(NodeColorTextActive) != null)
                faqContainer.Settings.ColorValueTextActive = node.Attribute(NodeColorTextActive).Value;
              if (node.Attribute(NodeColorTextHover) != null)
                faqContainer.Settings.ColorValueTextHover = node.Attribute(NodeColorTextHover).Value;
              if (node.Attribute(NodeColorBorder) != null)
                faqContainer.Settings.ColorValueBorder = node.Attribute(NodeColorBorder).Value;
              if (node.Attribute(NodeColorBorderActive) != null)
                faqContainer.Settings.ColorValueBorderActive = node.Attribute(NodeColorBorderActive).Value;
              if (node.Attribute(NodeColorBorderHover) != null)
                faqContainer.Settings.ColorValueBorderHover = node.Attribute(NodeColorBorderHover).Value;
              
              if (node.Attribute(NodePaddingVertical) != null)
                faqContainer.Settings.PaddingVertical = NG.StringToInt(node.Attribute(NodePaddingVertical).Value);
              if (node.Attribute(NodePaddingHorizontal) != null)
                faqContainer.Settings.PaddingHorizontal = NG.StringToInt(node.Attribute(NodePaddingHorizontal).Value);             
              if (node.Attribute(NodeMarginBottom) != null)
                faqContainer.Settings.MarginBottom = NG.StringToInt(node.Attribute(NodeMarginBottom).Value);                               
            }            

            if (node.Attribute(NodeCaption) != null) // a caption
            {              
              if (node.Attribute(NodeCaption) != null)
                faqContainer.Caption = node.Attribute(NodeCaption).Value;
              if (node.Attribute(NodeLevel) != null)
                faqContainer.Level = NG.StringToInt(node.Attribute(NodeLevel).Value);              
              if (node.Attribute(NodeCaptionColor) != null)
                faqContainer.CaptionColor = NGColor.ConvertWebColorToRGB(node.Attribute(NodeCaptionColor).Value, Colors.Transparent);
              if (node.Attribute(NodeCaptionAlign) != null)
                faqContainer.CaptionAlign = NG.StringToEnum<NGPluginParagraph.CaptionAligns>(node.Attribute(NodeCaptionAlign).Value, NGPluginParagraph.CaptionAligns.Default);
            }
            if ((node.Attribute(NodeHide) != null) && (NG.StringToBool(node.Attribute(NodeHide).Value) == true))
              faqContainer.Hide = true;            
            if (node.Attribute(NodeVisibleFrom) != null)
              faqContainer.VisibleFrom = NG.StringToDateTime(node.Attribute(NodeVisibleFrom).Value);
            if (node.Attribute(NodeVisibleTo) != null)
              faqContainer.VisibleTo = NG.StringToDateTime(node.Attribute(NodeVisibleTo).Value);

            // FAQ children are built the same way as tab children, with caption, uid, hide and
            // visibility attributes, and are filled by CreateParagraphs.
            foreach (XElement faqNode in node.Nodes()) // here we search for certain items
            {
              if (faqNode.Name == NodeItem)
              {
                NGParagraphContainerFAQ faq = new NGParagraphContainerFAQ();

                XAttribute caption = faqNode.Attribute(NodeCaption);
                if (caption != null)
                  faq.Caption = caption.Value;

                XAttribute uid = faqNode.Attribute(NodeUID);
                if (uid != null)
                  faq.UID = uid.Value;

                XAttribute hide = faqNode.Attribute(NodeHide);
                if (hide != null)
                  faq.Hide = NG.StringToBool(hide.Value);

                XAttribute visibleFrom = faqNode.Attribute(NodeVisibleFrom);
                if (visibleFrom != null)
                  faq.VisibleFrom = NG.StringToDateTime(visibleFrom.Value);

                XAttribute visibleTo = faqNode.Attribute(NodeVisibleTo);
                if (visibleTo != null)
                  faq.VisibleTo = NG.StringToDateTime(visibleTo.Value);         
                
                faqContainer.Items.Add(faq);

                CreateParagraphs(looseItems, faqNode, faq);
              }
            }
            items.Add(faqContainer);
          }   

          // Animate is the marker for local accordion settings. Style UID, line colour, icon
          // colour and line width are read only inside this group.
          if (node.Name == NodeAccordion) // an accordion container
          {
            NGParagraphContainerContainerAccordion accordionContainer = new NGParagraphContainerContainerAccordion();
            if (node.Attribute(NodeUID) != null)
              accordionContainer.UID = node.Attribute(NodeUID).Value;
            if (node.Attribute(NodeAnimate) != null)
            {              
              accordionContainer.UseLocalSettings = true;
                       
              if (node.Attribute(NodeAnimate) != null)
                accordionContainer.Settings.Animate = NG.StringToBool(node.Attribute(NodeAnimate).Value);
              if (node.Attribute(NodeStyleUID) != null)
                accordionContainer.Settings.StyleUID = node.Attribute(NodeStyleUID).Value;
              if (node.Attribute(NodeLineColor) != null)
                accordionContainer.Settings.ColorValueLine = node.Attribute(NodeLineColor).Value;
              if (node.Attribute(NodeIconColor) != null)
                accordionContainer.Settings.ColorValueIcon = node.Attribute(NodeIconColor).Value;              
              if (node.Attribute(NodeLineWidth) != null)
                accordionContainer.Settings.WidthLine = NG.StringToInt(node.Attribute(NodeLineWidth).Value);              
              if (node.Attribute(NodeMarginBottom) != null)
                accordionContainer.Settings.MarginBottom = NG.StringToInt(node.Attribute(NodeMarginBottom).Value);                                                
            }

            if (node.Attribute(NodeCaption) != null) // a caption
            {
              if (node.Attribute(NodeCaption) != null)
                accordionContainer.Caption = node.Attribute(NodeCaption).Value;
              if (node.Attribute(NodeLevel) != null)
                accordionContainer.Level = NG.StringToInt(node.Attribute(NodeLevel).Value);
              if (node.Attribute(NodeCaptionColor) != null)
                accordionContainer.CaptionColor = NGColor.ConvertWebColorToRGB(node.Attribute(NodeCaptionColor).Value, Colors.Transparent);
              if (node.Attribute(NodeCaptionAlign) != null)
                accordionContainer.CaptionAlign = NG.StringToEnum<NGPluginParagraph.CaptionAligns>(node.Attribute(NodeCaptionAlign).Value, NGPluginParagraph.CaptionAligns.Default);              
            }
            if ((node.Attribute(NodeHide) != null) && (NG.StringToBool(node.Attribute(NodeHide).Value) == true))
              accordionContainer.Hide = true;                        
            if (node.Attribute(NodeVisibleFrom) != null)
              accordionContainer.VisibleFrom = NG.StringToDateTime(node.Attribute(NodeVisibleFrom).Value);            
            if (node.Attribute(NodeVisibleTo) != null)
              accordionContainer.VisibleTo = NG.StringToDateTime(node.Attribute(NodeVisibleTo).Value);                        

            foreach (XElement accordionNode in node.Nodes()) // here we search for certain items
            {
              if (accordionNode.Name == NodeItem)
              {
                NGParagraphContainerAccordion accordion = new NGParagraphContainerAccordion();

                XAttribute caption = accordionNode.Attribute(NodeCaption);
                if (caption != null)
                  accordion.Caption = caption.Value;

                // Open sets OpenOnStartup. The writer emits this attribute only when the flag is
                // true, so its absence means closed.
                XAttribute open = accordionNode.Attribute(NodeOpen);
                if (open != null)
                  accordion.OpenOnStartup = NG.StringToBool(open.Value);

                XAttribute uid = accordionNode.Attribute(NodeUID);
                if (uid != null)
                  accordion.UID = uid.Value;

                XAttribute hide = accordionNode.Attribute(NodeHide);
                if (hide != null)
                  accordion.Hide = NG.StringToBool(hide.Value);

                XAttribute visibleFrom = accordionNode.Attribute(NodeVisibleFrom);
                if (visibleFrom != null)
                  accordion.VisibleFrom = NG.StringToDateTime(visibleFrom.Value);

                XAttribute visibleTo = accordionNode.Attribute(NodeVisibleTo);
                if (visibleTo != null)
                  accordion.VisibleTo = NG.StringToDateTime(visibleTo.Value);         
                
                accordionContainer.Items.Add(accordion);

                CreateParagraphs(looseItems, accordionNode, accordion);
              }
            }
            items.Add(accordionContainer);
          }

          // Separatorcolor is the marker for local column settings. Column children carry no
          // caption, so none is read for them below.
          if (node.Name == NodeColumn) // a column container
          {
            NGParagraphContainerContainerColumn columnsContainer = new NGParagraphContainerContainerColumn();

            if (node.Attribute(NodeUID) != null)
              columnsContainer.UID = node.Attribute(NodeUID).Value;
            if (node.Attribute(NodeSeparatorColor) != null)
            {              
              columnsContainer.UseLocalSettings = true;
                       
              if (node.Attribute(NodeSeparatorColor) != null)
                columnsContainer.Settings.ColorValueSeparator = node.Attribute(NodeSeparatorColor).Value;
              if (node.Attribute(NodeSeparatorWidth) != null)
                columnsContainer.Settings.WidthSeparator = NG.StringToInt(node.Attribute(NodeSeparatorWidth).Value);
              if (node.Attribute(NodeGutter) != null)
                columnsContainer.Settings.Gutter = NG.StringToInt(node.Attribute(NodeGutter).Value);              
              if (node.Attribute(NodeMarginBottom) != null)
                columnsContainer.Settings.MarginBottom = NG.StringToInt(node.Attribute(NodeMarginBottom).Value);    
              // The panoramic background arrives as a string and is turned into an object here.
              if (node.Attribute(NodePanoramicBackground) != null)
                columnsContainer.Settings.PanoramicBackground = NGPanoramicBackground.CreateFromString(node.Attribute(NodePanoramicBackground).Value);                                                  
            }            

            if (node.Attribute(NodeCaption) != null) // a caption
            {
              if (node.Attribute(NodeCaption) != null)
                columnsContainer.Caption = node.Attribute(NodeCaption).Value;
              if (node.Attribute(NodeLevel) != null)
                columnsContainer.Level = NG.StringToInt(node.Attribute(NodeLevel).Value);
              if (node.Attribute(NodeCaptionColor) != null)
                columnsContainer.CaptionColor = NGColor.ConvertWebColorToRGB(node.Attribute(NodeCaptionColor).Value, Colors.Transparent);
              if (node.Attribute(NodeCaptionAlign) != null)
                columnsContainer.CaptionAlign = NG.StringToEnum<NGPluginParagraph.CaptionAligns>(node.Attribute(NodeCaptionAlign).Value, NGPluginParagraph.CaptionAligns.Default);              
            }

            if ((node.Attribute(NodeHide) != null) && (NG.StringToBool(node.Attribute(NodeHide).Value) == true))
              columnsContainer.Hide = true;
            if (node.Attribute(NodeVisibleFrom) != null)
              columnsContainer.VisibleFrom = NG.StringToDateTime(node.Attribute(NodeVisibleFrom).Value);            
            if (node.Attribute(NodeVisibleTo) != null)
              columnsContainer.VisibleTo = NG.StringToDateTime(node.Attribute(NodeVisibleTo).Value);    

            foreach (XElement columnNode in node.Nodes()) // here we search for certain items
            {
              // Each item element becomes one column, filled with its paragraphs by
              // CreateParagraphs.
              if (columnNode.Name == NodeItem)
              {
                NGParagraphContainerColumn column = new NGParagraphContainerColumn();

                XAttribute uid = columnNode.Attribute(NodeUID);                
                if (uid != null)
                  column.UID = uid.Value;

                XAttribute hide = columnNode.Attribute(NodeHide);
                if (hide != null)
                  column.Hide = NG.StringToBool(hide.Value);

                XAttribute visibleFrom = columnNode.Attribute(NodeVisibleFrom);
                if (visibleFrom != null)
                  column.VisibleFrom = NG.StringToDateTime(visibleFrom.Value);

                XAttribute visibleTo = columnNode.Attribute(NodeVisibleTo);
                if (visibleTo != null)
                  column.VisibleTo = NG.StringToDateTime(visibleTo.Value);                                    

                columnsContainer.Items.Add(column);

                CreateParagraphs(looseItems, columnNode, column);
              }
            }
            items.Add(columnsContainer);
          }

        }
      }

      // add loose items
      foreach (NGPluginParagraph paragraph in looseItems)                                  
        items.Add(paragraph);      
    }

    /// <summary>
    /// This is the inverse of ApplySortManualToItems. Top-level order becomes element order, and
    /// each container writes its own attributes and its uid, then one item element per child
    /// container holding that child's paragraph UIDs. The field is assigned directly, so no change
    /// is raised and the setter's rebuild does not run.
    /// </summary>
    private void ReadSortManualFromItems()
    {
      XDocument doc = new XDocument();
      XElement root = new XElement(NodeSortManual);
      doc.Add(root);
      
      foreach (object item in items)
      {
        // Every entry is tried against all five types. An entry that matches none of them is left
        // out of the string and will not come back on the next rebuild.
        NGPluginParagraph paragraph = item as NGPluginParagraph;
        NGParagraphContainerContainerTab tabContainer = item as NGParagraphContainerContainerTab;
        NGParagraphContainerContainerFAQ faqContainer = item as NGParagraphContainerContainerFAQ;
        NGParagraphContainerContainerAccordion accordionContainer = item as NGParagraphContainerContainerAccordion;
        NGParagraphContainerContainerColumn columnsContainer = item as NGParagraphContainerContainerColumn;

        if (paragraph != null)
          root.Add(new XElement(NodeParagraph, paragraph.ObjectUID));

        if (tabContainer != null)
        {
          XElement tabNode = new XElement(NodeTab);

          // An empty caption writes no caption group. A non-empty caption always brings its level,
          // while colour and alignment are written only when they differ from Transparent and
          // Default.
          if (tabContainer.Caption != "")
          {
            tabNode.Add(new XAttribute(NodeCaption, tabContainer.Caption));            
            tabNode.Add(new XAttribute(NodeLevel, NG.IntToString(tabContainer.Level)));
            if (tabContainer.CaptionColor != Colors.Transparent)
              tabNode.Add(new XAttribute(NodeCaptionColor, NGColor.ConvertRGBToWebColor(tabContainer.CaptionColor)));
            if (tabContainer.CaptionAlign != NGPluginParagraph.CaptionAligns.Default)
              tabNode.Add(new XAttribute(NodeCaptionAlign, NG.EnumToString(tabContainer.CaptionAlign)));            
          }

          if (tabContainer.Hide)
            tabNode.Add(new XAttribute(NodeHide, NG.BoolToString(tabContainer.Hide)));
          // A visibility bound equal to DateTime.MinValue is omitted, so reading the string back
          // leaves that property as constructed.
          if (tabContainer.VisibleFrom != DateTime.MinValue)
            tabNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(tabContainer.VisibleFrom, true)));          
          if (tabContainer.VisibleTo != DateTime.MinValue)
            tabNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(tabContainer.VisibleTo, true)));                    
          
          // With local settings, every tab style value is written, including the colorbackground
          // marker that the reader uses to set UseLocalSettings again.
          if (tabContainer.UseLocalSettings == true)
          {
            tabNode.Add(new XAttribute(NodeColorBackground, tabContainer.Settings.ColorValueBackground));
            tabNode.Add(new XAttribute(NodeColorBackgroundActive, tabContainer.Settings.ColorValueBackgroundActive));
            tabNode.Add(new XAttribute(NodeColorBackgroundHover, tabContainer.Settings.ColorValueBackgroundHover));

            tabNode.Add(new XAttribute(NodeColorText, tabContainer.Settings.ColorValueText));
            tabNode.Add(new XAttribute(NodeColorTextActive, tabContainer.Settings.ColorValueTextActive));
            tabNode.Add(new XAttribute(NodeColorTextHover, tabContainer.Settings.ColorValueTextHover));

            tabNode.Add(new XAttribute(NodeColorBorder, tabContainer.Settings.ColorValueBorder));
            tabNode.Add(new XAttribute(NodeColorBorderActive, tabContainer.Settings.ColorValueBorderActive));
            tabNode.Add(new XAttribute(NodeColorBorderHover, tabContainer.Settings.ColorValueBorderHover));

            tabNode.Add(new XAttribute(NodeRoundedCorners, NG.IntToString(tabContainer.Settings.RoundedCorners)));
            tabNode.Add(new XAttribute(NodeTabBorder, NG.BoolToString(tabContainer.Settings.TabBorder)));

            tabNode.Add(new XAttribute(NodePaddingHorizontal, NG.IntToString(tabContainer.Settings.PaddingHorizontal)));
            tabNode.Add(new XAttribute(NodePaddingVertical, NG.IntToString(tabContainer.Settings.PaddingVertical)));

            tabNode.Add(new XAttribute(NodeMarginBottom, NG.IntToString(tabContainer.Settings.MarginBottom)));            
          }                                

          // The uid is written on every container, so the UID assigned on reading survives a round
          // trip.
          tabNode.Add(new XAttribute(NodeUID, tabContainer.UID));

          foreach (NGParagraphContainerTab innerItem in tabContainer.Items)
          {
            XElement innerItemNode = new XElement(NodeItem);
            // Tab children always get caption and uid attributes, even when the caption is empty.
            innerItemNode.Add(new XAttribute(NodeCaption, innerItem.Caption));            
            innerItemNode.Add(new XAttribute(NodeUID, innerItem.UID));

            if (innerItem.Hide)
              innerItemNode.Add(new XAttribute(NodeHide, NG.BoolToString(innerItem.Hide)));
            if (innerItem.VisibleTo != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(innerItem.VisibleTo, true)));
            if (innerItem.VisibleFrom != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(innerItem.VisibleFrom, true)));
            
            // The paragraph elements go inside the item element, which is the shape
            // CreateParagraphs reads back.
            AppendParagraphs(innerItem, innerItemNode);
           
            tabNode.Add(innerItemNode);
          }
          
          root.Add(tabNode);
        }

        // The FAQ container is written like the tab, with FAQ settings in place of tab settings.
        if (faqContainer != null)
        {
          XElement faqNode = new XElement(NodeFAQ);

          if (faqContainer.Caption != "")
          {
            faqNode.Add(new XAttribute(NodeCaption, faqContainer.Caption));
            faqNode.Add(new XAttribute(NodeLevel, NG.IntToString(faqContainer.Level)));
            if (faqContainer.CaptionColor != Colors.Transparent)
              faqNode.Add(new XAttribute(NodeCaptionColor, NGColor.ConvertRGBToWebColor(faqContainer.CaptionColor)));
            if (faqContainer.CaptionAlign != NGPluginParagraph.CaptionAligns.Default)
              faqNode.Add(new XAttribute(NodeCaptionAlign, NG.EnumToString(faqContainer.CaptionAlign)));
          }

          if (faqContainer.Hide)
            faqNode.Add(new XAttribute(NodeHide, NG.BoolToString(faqContainer.Hide)));

          if (faqContainer.VisibleFrom != DateTime.MinValue)
            faqNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(faqContainer.VisibleFrom, true)));                      
          if (faqContainer.VisibleTo != DateTime.MinValue)
            faqNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(faqContainer.VisibleTo, true)));                      
         
          // The colorborder written here is the marker the reader needs before it applies any of
          // these FAQ values.
          if (faqContainer.UseLocalSettings == true)
          {            
            faqNode.Add(new XAttribute(NodeColorText, faqContainer.Settings.ColorValueText));
            faqNode.Add(new XAttribute(NodeColorTextActive, faqContainer.Settings.ColorValueTextActive));
            faqNode.Add(new XAttribute(NodeColorTextHover, faqContainer.Settings.ColorValueTextHover));

            faqNode.Add(new XAttribute(NodeColorBorder, faqContainer.Settings.ColorValueBorder));
            faqNode.Add(new XAttribute(NodeColorBorderActive, faqContainer.Settings.ColorValueBorderActive));
            faqNode.Add(new XAttribute(NodeColorBorderHover, faqContainer.Settings.ColorValueBorderHover));

            faqNode.Add(new XAttribute(NodePaddingVertical, NG.IntToString(faqContainer.Settings.PaddingVertical)));
            faqNode.Add(new XAttribute(NodePaddingHorizontal, NG.IntToString(faqContainer.Settings.PaddingHorizontal)));

            faqNode.Add(new XAttribute(NodeMarginBottom, NG.IntToString(faqContainer.Settings.MarginBottom)));
          }     

          faqNode.Add(new XAttribute(NodeUID, faqContainer.UID));
          foreach (NGParagraphContainerFAQ innerItem in faqContainer.Items)
          {
            XElement innerItemNode = new XElement(NodeItem);
            innerItemNode.Add(new XAttribute(NodeCaption, innerItem.Caption));            
            innerItemNode.Add(new XAttribute(NodeUID, innerItem.UID));

            if (innerItem.Hide)
              innerItemNode.Add(new XAttribute(NodeHide, NG.BoolToString(innerItem.Hide)));
            if (innerItem.VisibleTo != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(innerItem.VisibleTo, true)));
            if (innerItem.VisibleFrom != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(innerItem.VisibleFrom, true)));
            
            AppendParagraphs(innerItem, innerItemNode);

            faqNode.Add(innerItemNode);
          }
          
          root.Add(faqNode);
        }

        // The column container is written like the others; its children are written without a
        // caption.
        if (columnsContainer != null)
        {
          XElement columnsNode = new XElement(NodeColumn);

          if (columnsContainer.Caption != "")
          {
            columnsNode.Add(new XAttribute(NodeCaption, columnsContainer.Caption));
            columnsNode.Add(new XAttribute(NodeLevel, NG.IntToString(columnsContainer.Level)));
            if (columnsContainer.CaptionColor != Colors.Transparent)
              columnsNode.Add(new XAttribute(NodeCaptionColor, NGColor.ConvertRGBToWebColor(columnsContainer.CaptionColor)));
            if (columnsContainer.CaptionAlign != NGPluginParagraph.CaptionAligns.Default)
              columnsNode.Add(new XAttribute(NodeCaptionAlign, NG.EnumToString(columnsContainer.CaptionAlign)));
          }

          if (columnsContainer.Hide)
            columnsNode.Add(new XAttribute(NodeHide, NG.BoolToString(columnsContainer.Hide)));
          if (columnsContainer.VisibleFrom != DateTime.MinValue)
            columnsNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(columnsContainer.VisibleFrom, true)));          
          if (columnsContainer.VisibleTo != DateTime.MinValue)
            columnsNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(columnsContainer.VisibleTo, true)));

          if (columnsContainer.UseLocalSettings == true)
          {
            columnsNode.Add(new XAttribute(NodeSeparatorColor, columnsContainer.Settings.ColorValueSeparator));
            columnsNode.Add(new XAttribute(NodeSeparatorWidth, NG.IntToString(columnsContainer.Settings.WidthSeparator)));
            columnsNode.Add(new XAttribute(NodeGutter, NG.IntToString(columnsContainer.Settings.Gutter)));
            columnsNode.Add(new XAttribute(NodeMarginBottom, NG.IntToString(columnsContainer.Settings.MarginBottom)));                        
            // The background is written with ToString and parsed back with
            // NGPanoramicBackground.CreateFromString.
            columnsNode.Add(new XAttribute(NodePanoramicBackground, columnsContainer.Settings.PanoramicBackground.ToString()));
          }     

          columnsNode.Add(new XAttribute(NodeUID, columnsContainer.UID));
          foreach (NGParagraphContainerColumn innerItem in columnsContainer.Items)
          {
            XElement innerItemNode = new XElement(NodeItem);            

            if (innerItem.Hide)
              innerItemNode.Add(new XAttribute(NodeHide, NG.BoolToString(innerItem.Hide)));
            if (innerItem.VisibleTo != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(innerItem.VisibleTo, true)));            
            if (innerItem.VisibleFrom != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(innerItem.VisibleFrom, true)));            
            
            AppendParagraphs(innerItem, innerItemNode);

            // The uid is added after the paragraph elements. XML keeps attributes separate from
            // child elements, so the reader finds it either way.
            innerItemNode.Add(new XAttribute(NodeUID, innerItem.UID));
            
            columnsNode.Add(innerItemNode);
          }
          
          root.Add(columnsNode);
        }

        // The accordion container is written like the others; its children additionally record
        // OpenOnStartup.
        if (accordionContainer != null)
        {
          XElement accordionNode = new XElement(NodeAccordion);

          if (accordionContainer.Caption != "")
          {
            accordionNode.Add(new XAttribute(NodeCaption, accordionContainer.Caption));
            accordionNode.Add(new XAttribute(NodeLevel, NG.IntToString(accordionContainer.Level)));
            if (accordionContainer.CaptionColor != Colors.Transparent)
              accordionNode.Add(new XAttribute(NodeCaptionColor, NGColor.ConvertRGBToWebColor(accordionContainer.CaptionColor)));
            if (accordionContainer.CaptionAlign != NGPluginParagraph.CaptionAligns.Default)
              accordionNode.Add(new XAttribute(NodeCaptionAlign, NG.EnumToString(accordionContainer.CaptionAlign)));
          }

          if (accordionContainer.Hide)
            accordionNode.Add(new XAttribute(NodeHide, NG.BoolToString(accordionContainer.Hide)));
          if (accordionContainer.VisibleFrom != DateTime.MinValue)
            accordionNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(accordionContainer.VisibleFrom, true)));
          if (accordionContainer.VisibleTo != DateTime.MinValue)
            accordionNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(accordionContainer.VisibleTo, true)));          

          if (accordionContainer.UseLocalSettings == true)
          {
            accordionNode.Add(new XAttribute(NodeStyleUID, accordionContainer.Settings.StyleUID));
            accordionNode.Add(new XAttribute(NodeAnimate, NG.BoolToString(accordionContainer.Settings.Animate)));            
            accordionNode.Add(new XAttribute(NodeLineColor, accordionContainer.Settings.ColorValueLine));
            accordionNode.Add(new XAttribute(NodeIconColor, accordionContainer.Settings.ColorValueIcon));            
            accordionNode.Add(new XAttribute(NodeLineWidth, NG.IntToString(accordionContainer.Settings.WidthLine)));            
            accordionNode.Add(new XAttribute(NodeMarginBottom, NG.IntToString(accordionContainer.Settings.MarginBottom)));            
          }     

          accordionNode.Add(new XAttribute(NodeUID, accordionContainer.UID));
          
          foreach (NGParagraphContainerAccordion innerItem in accordionContainer.Items)
          {
            XElement innerItemNode = new XElement(NodeItem);
            innerItemNode.Add(new XAttribute(NodeCaption, innerItem.Caption));            
            innerItemNode.Add(new XAttribute(NodeUID, innerItem.UID));

            // Open is written only when true, matching the reader, where an absent attribute
            // leaves OpenOnStartup unset.
            if (innerItem.OpenOnStartup)
              innerItemNode.Add(new XAttribute(NodeOpen, NG.BoolToString(true)));
            if (innerItem.Hide)
              innerItemNode.Add(new XAttribute(NodeHide, NG.BoolToString(innerItem.Hide)));
            if (innerItem.VisibleTo != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleTo, NG.DateTimeToString(innerItem.VisibleTo, true)));
            if (innerItem.VisibleFrom != DateTime.MinValue)
              innerItemNode.Add(new XAttribute(NodeVisibleFrom, NG.DateTimeToString(innerItem.VisibleFrom, true)));            
            
            AppendParagraphs(innerItem, innerItemNode);            

            accordionNode.Add(innerItemNode);
          }
          
          root.Add(accordionNode);
        }
      }

      // DisableFormatting yields the XML on one line without indentation. For a single loose
      // paragraph whose ObjectUID is A, the result is
      // <sortmanual><paragraph>A</paragraph></sortmanual>.
      sortManual = doc.ToString(SaveOptions.DisableFormatting);
      return;
    }

    /// <summary>
    /// Fills one child container from the paragraph elements of its item element, in document
    /// order. Unknown UIDs and other element names are skipped, and each found paragraph is struck
    /// off looseItems. It uses AllParagraphs, so it shares ApplySortManualToItems' precondition
    /// that the list is set, and it casts every child node to XElement in the same way.
    /// </summary>
    private void CreateParagraphs(List<NGPluginParagraph> looseItems, XElement containerNode, NGParagraphContainer container)
    {
      foreach (XElement paragraphNode in containerNode.Nodes())
      {
        if (paragraphNode.Name == NodeParagraph)
        {
          NGPluginParagraph paragraph = AllParagraphs.FindItemByUID(paragraphNode.Value);
          if (paragraph != null)
          {
            container.Items.Add(paragraph);
            looseItems.Remove(paragraph);
          }
        }
      }
    }

    /// <summary>
    /// Writes one paragraph element per paragraph of a child container, in the container's order;
    /// this is the inverse of CreateParagraphs. It is static because it reads no stream state.
    /// </summary>
    private static void AppendParagraphs(NGParagraphContainer container, XElement nodeContainer)
    {
      foreach (NGPluginParagraph childParagraph in container.Items)
      {
        nodeContainer.Add(new XElement(NodeParagraph, childParagraph.ObjectUID));
      }
    }
    #endregion
    

    //-----------------------
    #region Clone

    public override NGObjectMapped Clone()
    {
      // A new stream starts with an empty SortManual, an empty Items and no AllParagraphs. CloneTo
      // is then given this new instance before it is returned.
      NGParagraphStream clone = new NGParagraphStream();
      CloneTo(clone);
      return clone;
    }

    #endregion
  }
}
