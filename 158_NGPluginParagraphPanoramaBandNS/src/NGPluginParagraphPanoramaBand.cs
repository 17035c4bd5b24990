/*
 * Defines a paragraph plugin that holds a set of pictures along with a crop ratio and caption and
 * link flags. It also defines the factory that describes the plugin and judges drops, and the
 * editor control for the paragraph. The factory's HandleDragOver accepts either two to six dragged
 * pictures or an "NGPictureBouquet" data object. ApplyDraggedData then copies the item source,
 * sort mode, parent UID and item XML from that data into the paragraph. The same four values move
 * through an NGBouquet in three places: out of the paragraph in GetRelatedData, into the editor in
 * WriteToControls, and back into the paragraph in ReadFromControls. Each editor receives its
 * factory, so the factory's ShowDragSource flag carries the editor's drag-source setting from one
 * edit to the next.
 */
namespace NGPluginParagraphPanoramaBandNS
{
  
  public class NGPluginParagraphFactoryPanoramaBand : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphPanoramaBand>
  {
    public NGPluginParagraphFactoryPanoramaBand()
    {
      
    }

    public override string Caption => (string)pluginResources[@"factoryCaption"];

    PluginResources pluginResources = new PluginResources();

    public override string Summary => (string)pluginResources[@"factorySummary"];
    
    /// <summary>
    /// Starts true; WriteToControls copies it into the editor and ReadFromControls writes the
    /// editor's current value back.
    /// </summary>
    internal bool ShowDragSource = true;

    public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
    {
      // Passes the factory itself so the editor can read and update ShowDragSource.
      return new EditorControlDefault(this.Session, this);
    }

    /// <summary>
    /// Returns the ZalvaRo object name
    /// </summary>
    public override string Name => @"NGPluginParagraphPanoramaBand";

    public override string CategoryCaption => (string)pluginResources[@"factoryCategoryCaption"];

    /// <summary>
    /// Returns the URL to the image displayed in the toolbox in ZalvaRo
    /// </summary>
    protected override string ImageRessourceURL => @"pack://application:,,,/NGPluginParagraphPanoramaBand;component/Images/PluginPreview/PluginPreview.png";

    /// <summary>
    /// Returns the URL to the preview image shown when the plugin is dragged onto a ZalvaRo bulletin
    /// </summary>
    protected override string PreviewRessourceURL => @"pack://application:,,,/NGPluginParagraphPanoramaBand;component/Images/PluginPreview/BigPreview.png";

    public override string Author => @"Example Software Ltd.";

    /// <summary>
    /// Builds the path from the directory and name of the executing assembly, so an assembly named
    /// Foo in folder D gives D\Foo.chm.
    /// </summary>
    public override string HelpFile
    {
      get
      {
        string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        string pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        return System.IO.Path.Combine(path, pluginName + @".chm");
      }
    }

    /// <summary>
    /// Static copy of HelpFile's logic, usable without a factory instance.
    /// </summary>
    public static string HelpFileHelper
    {
      get
      {
        string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        string pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        return System.IO.Path.Combine(path, pluginName + ".chm");
      }
    }

    public override string InitialVersion
    {
      get
      {
        return "2.0";
      }
    }

    /// <summary>
    /// Returns 100 to accept the drag and -1 to reject it.
    /// </summary>
    public override int HandleDragOver(System.Windows.IDataObject draggedObject)
    {
      if (draggedObject is null)
      {
        return -1;
      }

      // The as-cast gives null when the data is not a DragDataMovableMulti, which sends control to
      // the bouquet check below.
      ZalvaRo.UI.DragDataMovableMulti draggedElementObject = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

      string classNameNGPicture = ZalvaRo.NGPicture.GetObjectClass(typeof(ZalvaRo.NGPicture));

      int pictureObjectsAmount = 0;

      // When moved objects are present, their picture count alone decides the result and the
      // bouquet format is never checked.
      if (draggedElementObject is object)
      {
        foreach (ZalvaRo.NGObjectNamed objNG in draggedElementObject.MovedObjects)
        {
          if (objNG.ObjectClass == classNameNGPicture)
          {
            pictureObjectsAmount += 1;
          }
        }

        // Only pictures are counted and other moved objects are ignored: three pictures plus one
        // text object counts 3 and is accepted, while one or seven pictures are rejected.
        if (pictureObjectsAmount >= 2 && pictureObjectsAmount <= 6)
        {
          return 100;
        }

        return -1;
      }
      else if (draggedObject.GetDataPresent("NGPictureBouquet"))
      {
        return 100;
      }

      return -1;
    }
  }

  [ZalvaRo.NGObjectMappedAttribute(@"NGPluginParagraph")]
  public class NGPluginParagraphPanoramaBand : ZalvaRo.NGPluginParagraph
  {
    /// <summary>
    /// A new paragraph reads child pictures, newest first, cropped to 16:9, with captions and links
    /// hidden and no explicit items.
    /// </summary>
    public NGPluginParagraphPanoramaBand()
    {
      this.PluginName = @"NGPluginParagraphPanoramaBand";

      ItemsSource = ZalvaRo.NGBouquet.ItemSources.ChildPictures;

      SortMode = ZalvaRo.NGBouquet.SortModes.CreationDateDesc;

      this.ItemsParentUID = @"";

      this.Items = @"";

      ShowCaptions = false;

      ShowLinks = false;

      Crop = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9;
    }

    /// <summary>
    /// Every mapped property below is stored under this domain.
    /// </summary>
    public const string DomainParagraphPanoramaBand = @"paragraphpanoramaband";

    [ZalvaRo.NGObjectMappedPropertyAttribute(@"showcaptions", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPanoramaBand)]
    public bool ShowCaptions { get; set; }

    [ZalvaRo.NGObjectMappedPropertyAttribute(@"showlinks", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPanoramaBand)]
    public bool ShowLinks { get; set; }

    /// <summary>
    /// Not mapped itself; it is persisted as text through ItemsSourceVerbose.
    /// </summary>
    public ZalvaRo.NGBouquet.ItemSources ItemsSource;

    [ZalvaRo.NGObjectMappedPropertyAttribute(@"itemssource", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaBand)]
    public string ItemsSourceVerbose
    {
      get
      {
        return ZalvaRo.NG.EnumToString(ItemsSource);
      }
      set
      {
        // An unrecognised or missing stored value falls back to ChildPictures.
        ItemsSource = ZalvaRo.NG.StringToEnum(value, ZalvaRo.NGBouquet.ItemSources.ChildPictures);
      }
    }

    /// <summary>
    /// Persisted as text through CropVerbose.
    /// </summary>
    public ZalvaRo.NGPicture.CropSetting.CropRatios Crop;

    [ZalvaRo.NGObjectMappedPropertyAttribute(@"crop", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaBand)]
    public string CropVerbose
    {
      get
      {
        return ZalvaRo.NG.EnumToString(Crop);
      }
      set
      {
        // A stored value that cannot be parsed falls back to Ratio4by3, not to the constructor's
        // Ratio16by9.
        Crop = ZalvaRo.NG.StringToEnum(value, ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3);
      }
    }

    /// <summary>
    /// Persisted as text through SortModeVerbose.
    /// </summary>
    public ZalvaRo.NGBouquet.SortModes SortMode;

    [ZalvaRo.NGObjectMappedPropertyAttribute(@"sortmode", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaBand)]
    public string SortModeVerbose
    {
      get
      {
        return ZalvaRo.NG.EnumToString(SortMode);
      }
      set
      {
        // An unrecognised stored value falls back to CreationDateDesc.
        SortMode = ZalvaRo.NG.StringToEnum(value, ZalvaRo.NGBouquet.SortModes.CreationDateDesc);
      }
    }

    [ZalvaRo.NGObjectMappedPropertyAttribute(@"itemsparentuid", ZalvaRo.NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphPanoramaBand)]
    public string ItemsParentUID { get; set; }

    /// <summary>
    /// Holds the item list as XML text, exchanged with NGBouquet.ItemsXML.
    /// </summary>
    [ZalvaRo.NGObjectMappedPropertyAttribute(@"items", ZalvaRo.NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPanoramaBand)]
    public string Items { get; set; }

    /// <summary>
    /// Implements the copy constructor for this plugin instance
    /// </summary>
    public override ZalvaRo.NGObjectMapped Clone()
    {
      // A fresh instance supplies the constructor defaults, and the base CloneTo then copies this
      // instance's state into it.
      NGPluginParagraphPanoramaBand PluginClone = new NGPluginParagraphPanoramaBand();

      this.CloneTo(PluginClone);

      return PluginClone;
    }

    public override System.Windows.FrameworkElement CreatePreview()
    {
      return new Preview();
    }

    /// <summary>
    /// Packs the four bouquet values under the "NGPictureBouquet" format, the same one
    /// HandleDragOver accepts and ApplyDraggedData reads, so the paragraph's picture set can be
    /// dragged elsewhere.
    /// </summary>
    public override System.Windows.IDataObject GetRelatedData()
    {
      System.Windows.DataObject dO = new();

      ZalvaRo.NGBouquet bouquet = new()
      {
        ItemsXML = Items,
        ItemSource = ItemsSource,
        SortMode = SortMode,
        ParentUID = ItemsParentUID
      };

      dO.SetData("NGPictureBouquet", bouquet);

      return dO;
    }

    /// <summary>
    /// Both formats are checked in turn, so when the data holds both, the bouquet object is applied
    /// last and its values win.
    /// </summary>
    public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
    {
      ZalvaRo.UI.DragDataMovableMulti draggedElementObject = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

      if (draggedElementObject is object)
      {
        // The NGBouquet built from the moved objects supplies all four values at once.
        ZalvaRo.NGBouquet newBouquet = new(draggedElementObject.MovedObjects);

        ItemsSource = newBouquet.ItemSource;
        SortMode = newBouquet.SortMode;
        ItemsParentUID = newBouquet.ParentUID;
        Items = newBouquet.ItemsXML;
      }

      ZalvaRo.NGBouquet draggedBouquetObject = draggedObject.GetData("NGPictureBouquet") as ZalvaRo.NGBouquet;

      if (draggedBouquetObject is object)
      {
        Items = draggedBouquetObject.ItemsXML;
        ItemsSource = draggedBouquetObject.ItemSource;
        SortMode = draggedBouquetObject.SortMode;
        ItemsParentUID = draggedBouquetObject.ParentUID;
      }
    }
  }

  /// <summary>
  /// Interaction logic for EditorControlDefault.xaml
  /// </summary>
  public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl, System.Windows.Markup.IComponentConnector
  {
    /// <summary>
    /// InitializeComponent runs first so the named controls exist before any other member uses
    /// them.
    /// </summary>
    public EditorControlDefault(ZalvaRo.NGSession session, NGPluginParagraphFactoryPanoramaBand factory)
    {
      InitializeComponent();

      this.Session = session;

      this.factory = factory;
    }

    NGPluginParagraphFactoryPanoramaBand factory;

    /// <summary>
    /// Copies the editor's state into the paragraph, so it assumes the paragraph is a
    /// NGPluginParagraphPanoramaBand.
    /// </summary>
    public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);

      NGPluginParagraphPanoramaBand para = paragraph as NGPluginParagraphPanoramaBand;

      ZalvaRo.NGBouquet bouquet = editorBouqet.Bouquet;

      para.ItemsSource = bouquet.ItemSource;

      para.SortMode = bouquet.SortMode;

      para.ItemsParentUID = bouquet.ParentUID;

      para.Items = bouquet.ItemsXML;

      para.Crop = comboBoxCrop.SelectedRatio;

      // Comparing with true turns an unchecked or indeterminate (null) box into false.
      para.ShowCaptions = checkBoxCaptions.IsChecked == true;

      para.ShowLinks = checkBoxLinks.IsChecked == true;

      // Stores the editor's drag-source setting on the shared factory for the next editor it
      // creates.
      factory.ShowDragSource = editorBouqet.ShowDragSource;
    }

    public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);

      NGPluginParagraphPanoramaBand para = paragraph as NGPluginParagraphPanoramaBand;

      // Rebuilds a bouquet from the paragraph's four stored values for the picture editor.
      ZalvaRo.NGBouquet bouquet = new()
      {
        ItemSource = para.ItemsSource,
        SortMode = para.SortMode,
        ParentUID = para.ItemsParentUID,
        ItemsXML = para.Items
      };

      editorBouqet.ShowDragSource = factory.ShowDragSource;

      comboBoxCrop.SelectedRatio = para.Crop;

      checkBoxCaptions.IsChecked = para.ShowCaptions;

      checkBoxLinks.IsChecked = para.ShowLinks;

      // The bouquet is handed to the editor after the drag-source flag, crop ratio and checkboxes
      // have been set.
      editorBouqet.Bouquet = bouquet;
    }

    private void comboBoxCrop_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      // Guards the handler for the case where editorBouqet has not been assigned yet.
      if (this.editorBouqet is not null)
      {
        // RatioUnknown switches the editor to show all ratios and leaves its previous CropRatio
        // unchanged.
        if (comboBoxCrop.SelectedRatio == ZalvaRo.NGPicture.CropSetting.CropRatios.RatioUnknown)
        {
          // RatioUnknown shows all ratios and leaves the editor's previous CropRatio unchanged.
          editorBouqet.CropShowAllRatios = true;
        }
        else
        {
          // A specific ratio is passed to the editor, which then stops showing all ratios.
          editorBouqet.CropRatio = comboBoxCrop.SelectedRatio;

          editorBouqet.CropShowAllRatios = false;
        }
      }
    }
  }
}
