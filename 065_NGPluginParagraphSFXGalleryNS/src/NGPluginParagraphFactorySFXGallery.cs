/*
 * Defines a picture gallery paragraph plugin. The factory supplies captions, preview images, the
 * help file path and the editor control, and decides whether a drag may drop onto it. The
 * paragraph holds a picture set (item source, sort mode, parent UID, items XML), a zoom and a fade
 * color, and persists its enum and color fields through string properties that convert on get and
 * set. Pictures arrive and leave via drag data: GetRelatedData packs the set into a bouquet under
 * "NGPictureBouquet", and ApplyDraggedData accepts either moved picture objects or such a bouquet.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphSFXGalleryNS
{
	public class NGPluginParagraphFactorySFXGallery : NGPluginFactoryParagraph<NGPluginParagraphSFXGallery>
	{
		/// <summary>
		/// Caption, summary and category caption are looked up in these resources by key and cast
		/// to string.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();

		public override string Caption
		{
			get { return (string)pluginResources["factoryCaption"]; }
		}
		public override string Summary
		{
			get { return (string)pluginResources["factorySummary"]; }
		}
		public override string Name
		{
            get { return "NGPluginParagraphSFXGallery"; }
		}

		public override string CategoryCaption
		{
			get { return (string)pluginResources["factoryCategoryCaption"]; }
		}
		protected override string ImageRessourceURL
		{
            get { return "pack://application:,,,/NGPluginParagraphSFXGallery;component/Images/PluginPreview/PluginPreview.png"; }
		}
		protected override string PreviewRessourceURL
		{
            get { return "pack://application:,,,/NGPluginParagraphSFXGallery;component/Images/PluginPreview/BigPreview.png"; }
		}
		public override string Author
		{
			get { return "Example Publisher"; }
		}

		public NGPluginParagraphFactorySFXGallery()
		{
		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
            return new EditorControlDefault(Session);
		}

		public override string HelpFile
		{
			get
			{
				// The help file sits next to the plugin assembly and takes its name, e.g. folder
				// Plugins and assembly NGPluginParagraphSFXGallery give
				// Plugins\NGPluginParagraphSFXGallery.chm.
				string pluginFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(pluginFolder, assemblyName + ".chm");
			}
		}
		public override string InitialVersion
		{
			get
			{
				return "5.0";
			}
		}

		/// <summary>
		/// Returns 100 to accept the drag and -1 to refuse it.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
            if (draggedObject != null)
                {
    			// Drop von Bildern abfangen
    			DragDataMovableMulti dataMovableMulti =
    				draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

    			// Ist ein Bild von der Arbeitsfläche / Liste gedraggt?
    			if (dataMovableMulti != null)
    			{
                    string pictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
    
    				int pictureCount = 0;
    
                    // Alle gedraggten Objekte durchgehen
                    foreach (NGObjectNamed item in dataMovableMulti.MovedObjects)
    				{
                        // Only objects of the picture class are counted; other dragged objects are
                        // ignored rather than causing a refusal.
                        if (item.ObjectClass == pictureClass)
    					{
    						pictureCount++;
    					}
    				}
    
    				// Ist es nun auch wirklich ein Bild?
    				if (pictureCount >= 2 && pictureCount <= 15)
    				{
    					// Accepts 2 to 15 pictures inclusive: 1 or 16 pictures give -1, while 3
    					// pictures dragged together with a non-picture object still give 100.
    					return 100;
    				}
                    else
                        return -1;
                }
    
                // Reached only when no moved-object data is present, because that branch returns
                // either way; a bouquet is accepted whatever its size.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
    				{
    					return 100;
    				}
    
                }

			return -1;
		}
	}

	[NGObjectMappedAttribute("NGPluginParagraph")]
	public class NGPluginParagraphSFXGallery : NGPluginParagraph
    {
        
		/// <summary>
		/// Domain attached to every mapped property of this paragraph.
		/// </summary>
		public const string DomainParagraphSFXGallery = "paragraphsfxgallery";

        public NGPluginParagraphSFXGallery() : base()
        {
			PluginName = "NGPluginParagraphSFXGallery";

            // Defaults for a new paragraph: manual item source, natural sort, no parent or items,
            // zoom 20, black fade.
            this.ItemsSource = NGBouquet.ItemSources.Manual;
            this.SortMode = NGBouquet.SortModes.Natural;
            this.ItemsParentUID = "";
            this.Items = "";
            this.Zoom = 20;
            this.FadeColor = Colors.Black;
        }

        /// <summary>
        /// Not mapped directly; it is persisted through ItemsSourceVerbose as its name.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;

		/// <summary>
		/// The enum is stored by its name; an unknown or empty stored value falls back to Manual.
		/// </summary>
		[NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphSFXGallery)]
		public string ItemsSourceVerbose
		{
			get { return NG.EnumToString(ItemsSource); }
			set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual); }
		}

        

        /// <summary>
        /// Persisted through SortModeVerbose as its name.
        /// </summary>
        public NGBouquet.SortModes SortMode;

		[NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphSFXGallery)]
		public string SortModeVerbose
		{
			get { return NG.EnumToString(SortMode); }
			// An unreadable stored value falls back to Natural, the same as the
			// constructor default.
			set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural); }
		}

		[NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain=DomainParagraphSFXGallery)]
        public string ItemsParentUID { get; set; }

		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain=DomainParagraphSFXGallery)]
        public string Items { get; set; }

		/// <summary>
		/// Stored as an integer; the editor fills it from the slider truncated to whole numbers.
		/// </summary>
		[NGObjectMappedProperty("zoom", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphSFXGallery)]
        public int Zoom { get; set; }

        // Color FadeColor
        public Color FadeColor { get; set; }
        /// <summary>
        /// The color is stored as a web color string; an unreadable value falls back to black,
        /// matching the constructor default.
        /// </summary>
        [NGObjectMappedProperty("fadecolor", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphSFXGallery)]
		public string FadeColorVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(FadeColor); }
			set { FadeColor = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
		}

		public override NGObjectMapped Clone()
		{
            NGPluginParagraphSFXGallery returnParagraph = new NGPluginParagraphSFXGallery();

			// Generische Paragraphen-Eigenschaften klonen
			CloneTo(returnParagraph);

			return returnParagraph;
		}

		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}

        public override IDataObject GetRelatedData()
        {
            DataObject dataObject = new DataObject();

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;

            // Uses the same format name that HandleDragOver and ApplyDraggedData check for, so a
            // gallery's picture set can be dropped onto another gallery.
            dataObject.SetData("NGPictureBouquet", bouquet);

            return dataObject;
        }
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
			DragDataMovableMulti dataMovableMulti =
				draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if (dataMovableMulti != null)
			{
				// The bouquet derives all four picture-set fields from the moved objects,
				// replacing the paragraph's current set.
				NGBouquet bouquet = new NGBouquet(dataMovableMulti.MovedObjects);

                this.ItemsSource = bouquet.ItemSource;
                this.SortMode = bouquet.SortMode;
                this.ItemsParentUID = bouquet.ParentUID;
                this.Items = bouquet.ItemsXML;
			}

                // Checked after the moved objects, so when both kinds of data are present the
                // bouquet's values overwrite those taken from the moved objects.
                NGBouquet droppedBouquet = (draggedObject.GetData("NGPictureBouquet") as NGBouquet);
                if (droppedBouquet != null)
                {
                    this.Items = droppedBouquet.ItemsXML;
                    this.ItemsSource = droppedBouquet.ItemSource; 
                    this.SortMode = droppedBouquet.SortMode;
                    this.ItemsParentUID = droppedBouquet.ParentUID;
                }

        }

    }
}
