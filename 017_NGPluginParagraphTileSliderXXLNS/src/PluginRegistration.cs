/*
 * Registers the tile slider paragraph with the host and defines the data it stores. The factory
 * supplies the editor, the help file path, captions from the resource dictionary, preview image
 * URIs and a drag-over score. The paragraph keeps its layout values as mapped properties in one
 * domain. Enum and Color values are persisted through string "Verbose" wrappers that convert them
 * and fall back to a default when a string cannot be parsed. Pictures come in through
 * ApplyDraggedData and go out through GetRelatedData under the "NGPictureBouquet" format, which
 * HandleDragOver also accepts.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Security.Cryptography;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileSliderXXLNS
{
	/// <summary>
	/// PluginFactory for the plugin NGPluginParagraphTileSliderXXL
	/// </summary>
	public class NGPluginParagraphFactoryTileSliderXXL: NGPluginFactoryParagraph<NGPluginParagraphTileSliderXXL>
	{
		/// <summary>
		/// Each factory instance loads its own resource dictionary; Caption, Summary and
		/// CategoryCaption look up its keys and cast the results to string.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();

		/// <summary>
		/// The editor gets this factory so it can read ShowDragSource.
		/// </summary>
		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(Session, this);
		}	

		public override string HelpFile
		{
			get{ return HelpFileHelper;}
		}		

		/// <summary>
		/// Builds the help path from the executing assembly: the same directory and assembly name
		/// with a ".chm" extension, so NGPluginParagraphTileSliderXXL.dll in folder D gives
		/// D\NGPluginParagraphTileSliderXXL.chm.
		/// </summary>
		public static string HelpFileHelper
		{
			get
			{
				string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string assemblyname = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(directory, assemblyname+".chm");
			}
		}	

		public override string InitialVersion
		{
			get{ return "8.0"; }
		}			

		public override string Caption
		{
			get{return (string)pluginResources["factoryCaption"];}
		}

		public override string Summary
		{
			get{return (string)pluginResources["factorySummary"];}
		}

		public override string Name
		{
			get{return "NGPluginParagraphTileSliderXXL";}
		}

		public override string CategoryCaption
		{
			get{return (string)pluginResources["factoryCategoryCaption"];}
		}	

		/// <summary>
		/// Pack URIs that point at image resources compiled into the NGPluginParagraphTileSliderXXL
		/// assembly.
		/// </summary>
		protected override string ImageRessourceURL
		{
			get
			{
				return @"pack://application:,,,/NGPluginParagraphTileSliderXXL;component/Images/PluginPreview/PluginPreview.png";
			}
		}	

		protected override string PreviewRessourceURL
		{
			get
			{
				return @"pack://application:,,,/NGPluginParagraphTileSliderXXL;component/Images/PluginPreview/BigPreview.png";
			}
		}		

		public override string Author
		{
			get{ return "Example Software GmbH & Co. KG";}
		}	
		
		/// <summary>
		/// shows or hides the drag drop source button in the EditorControlDefault
		/// </summary>
		internal bool ShowDragSource = true;				
		
		/// <summary>
		/// Returns 100 to accept a drag and -1 to refuse it. For multi-object data, only NGPicture
		/// objects are counted and 2 to 6 of them are needed: 3 pictures plus 1 other object gives
		/// 3 and is accepted, while 1 or 7 pictures give -1. A null object also gives -1.
		/// </summary>
		public override int HandleDragOver(System.Windows.IDataObject draggedObject)
		{
			if(draggedObject != null)
			{
				DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				if(dragData != null)
				{
					// Pictures are recognised by comparing each object's ObjectClass with the
					// mapped class name of NGPicture.
					string nGPictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
					int count = 0;
					foreach(NGObject nGObject in dragData.MovedObjects)
					{
						if(nGObject.ObjectClass == nGPictureClass) count++;
					}
					if(count >=2 && count <=6)
					{
						return 100;
					}
				}
				else if(draggedObject.GetDataPresent("NGPictureBouquet"))
				{
					return 100;
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// Main class for the plugin NGPluginParagraphTileSliderXXL.
	/// </summary>
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphTileSliderXXL : NGPluginParagraph
	{
		/// <summary>
		/// These defaults apply to new paragraphs and are the starting values for Clone. Where a
		/// Verbose setter falls back on unparseable input, it uses the same value for the ratios,
		/// colours and link position.
		/// </summary>
		public NGPluginParagraphTileSliderXXL(): base()
		{
			PluginName = "NGPluginParagraphTileSliderXXL";
			ItemsSource = NGBouquet.ItemSources.ChildPictures;
			SortMode = NGBouquet.SortModes.NameAsc;
			ItemsParentUID = "";
			Items = "";
			TileShadow = 0;
			TileGutter = 30;
			TileZoom = true;
			TilePadding = 15;
			TileRoundedCorners = 15;
			TileRoundedCornersNav = 30;
			TileBorderNav = 4;
			TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio16by9;
			TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio4by3;
			TileBackgroundColor = Color.FromRgb(31, 73, 125);
			TileLinkColor = Colors.White;
			TileBackgroundColorSelected = Color.FromRgb(53, 121, 205);
			TileLinkColorSelected = Colors.White;
			TileZoom = true;
			TileLinkSize = 15;
			TileLinkBold = false;
			TileLinkUppercase = false;
			TileHideCaptionsMobile = true;
			LinksPosition = LinksPositions.After;
			Panorama = false;
			UseLightbox = false;
			// Sets PreviewData from the default link position so a new paragraph's preview matches
			// its layout.
			PreviewData = NG.EnumToString(LinksPosition);
		}

		/// <summary>
		/// Every mapped property of this paragraph is stored under this domain.
		/// </summary>
		public const string DomainParagraphTileSliderXXL = "paragraphtilesliderxxl";
			
		[NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TileShadow {get; set;}

		[NGObjectMappedProperty("tilegutter", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TileGutter {get; set;}
		
		[NGObjectMappedProperty("tilepadding", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TilePadding {get; set;}

		[NGObjectMappedProperty("tilezoom", NGProperty.PropertyTypes.TypeBool, Domain=DomainParagraphTileSliderXXL)]
		public Boolean TileZoom {get; set;}
	
		[NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TileRoundedCorners {get; set;}

		[NGObjectMappedProperty("tileroundedcornersnav", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TileRoundedCornersNav {get; set;}
		
		[NGObjectMappedProperty("tilebordernav", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TileBorderNav {get; set;}		

		[NGObjectMappedProperty("tilelinksize", NGProperty.PropertyTypes.TypeInt, Domain=DomainParagraphTileSliderXXL)]
		public int TileLinkSize {get; set;}

		[NGObjectMappedProperty("tilelinkbold", NGProperty.PropertyTypes.TypeBool, Domain=DomainParagraphTileSliderXXL)]
		public Boolean TileLinkBold {get; set;}

		[NGObjectMappedProperty("tilelinkuppercase", NGProperty.PropertyTypes.TypeBool, Domain=DomainParagraphTileSliderXXL)]
		public Boolean TileLinkUppercase {get; set;}

		[NGObjectMappedProperty("tilehidecaptionsmobile", NGProperty.PropertyTypes.TypeBool, Domain=DomainParagraphTileSliderXXL)]
		public Boolean TileHideCaptionsMobile {get; set;}	

		[NGObjectMappedProperty("uselightbox", NGProperty.PropertyTypes.TypeBool, Domain=DomainParagraphTileSliderXXL)]
		public Boolean UseLightbox {get; set;}	

		/// <summary>
		/// A plain field that is persisted only through TileRatioDesktopVerbose; an unrecognised
		/// string becomes Ratio16by9.
		/// </summary>
		public NGPicture.CropSetting.CropRatios TileRatioDesktop;

		[NGObjectMappedProperty("tileratiodesktop", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String TileRatioDesktopVerbose
		{
			get{return NG.EnumToString(TileRatioDesktop);}
			set{TileRatioDesktop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio16by9);}
		}		

		/// <summary>
		/// Persisted through TileRatioMobileVerbose; an unrecognised string becomes Ratio4by3.
		/// </summary>
		public NGPicture.CropSetting.CropRatios TileRatioMobile;

		[NGObjectMappedProperty("tileratiomobile", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String TileRatioMobileVerbose
		{
			get{return NG.EnumToString(TileRatioMobile);}
			set{TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio4by3);}
		}

		/// <summary>
		/// Colours are stored as web colour strings through the matching Verbose property; a string
		/// that cannot be converted gives the constructor's default colour.
		/// </summary>
		public Color TileBackgroundColor {get; set;}

		[NGObjectMappedProperty("tilebackgroundcolor", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String TileBackgroundColorVerbose
		{
			get{return NGColor.ConvertRGBToWebColor(TileBackgroundColor);}
			set{TileBackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(31, 73, 125));}
		}

		public Color TileLinkColor {get; set;}

		[NGObjectMappedProperty("tilelinkcolor", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String TileLinkColorVerbose
		{
			get{return NGColor.ConvertRGBToWebColor(TileLinkColor);}
			set{TileLinkColor = NGColor.ConvertWebColorToRGB(value, Colors.White);}
		}	
		
		public Color TileBackgroundColorSelected {get; set;}

		[NGObjectMappedProperty("tilebackgroundcolorselected", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String TileBackgroundColorSelectedVerbose
		{
			get{return NGColor.ConvertRGBToWebColor(TileBackgroundColorSelected);}
			set{TileBackgroundColorSelected = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(53, 121, 205));}
		}

		public Color TileLinkColorSelected {get; set;}

		[NGObjectMappedProperty("tilelinkcolorselected", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String TileLinkColorSelectedVerbose
		{
			get{return NGColor.ConvertRGBToWebColor(TileLinkColorSelected);}
			set{TileLinkColorSelected = NGColor.ConvertWebColorToRGB(value, Colors.White);}
		}

		/// <summary>
		/// Persisted through LinksPositionVerbose, with After as the fallback. PreviewData is
		/// derived from this value but is not refreshed by this setter.
		/// </summary>
		public LinksPositions LinksPosition;

		[NGObjectMappedProperty("linksposition", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String LinksPositionVerbose
		{
			get{return NG.EnumToString(LinksPosition);}
			set{LinksPosition = NG.StringToEnum<LinksPositions>(value, LinksPositions.After);}
		}	

		[NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain=DomainParagraphTileSliderXXL)]
		public Boolean Panorama {get; set;}

		[NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String ItemsSourceVerbose
		{
			get{return NG.EnumToString(ItemsSource);}
			// An unknown name falls back to Manual, which differs from the constructor
			// default ChildPictures.
			set{ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual);}
		}			

		public NGBouquet.ItemSources ItemsSource;
		
		[NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphTileSliderXXL)]
		public String SortModeVerbose
		{
			get{return NG.EnumToString(SortMode);}
			// An unknown name falls back to Natural, which differs from the constructor default NameAsc.
			set{SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural);}
		}

		public NGBouquet.SortModes SortMode;

		/// <summary>
		/// Holds the UID of the item whose child pictures are used, stored with the UID property
		/// type.
		/// </summary>
		[NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain=DomainParagraphTileSliderXXL)]
		public String ItemsParentUID {get; set;}

		/// <summary>
		/// Holds the bouquet's item list as XML text, as produced by NGBouquet.ItemsXML.
		/// </summary>
		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain=DomainParagraphTileSliderXXL)]
		public String Items {get; set;}		

		/// <summary>
		/// The copy starts with constructor defaults, and CloneTo then copies this paragraph's data
		/// over them.
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGPluginParagraphTileSliderXXL newPlugin = new NGPluginParagraphTileSliderXXL();
			CloneTo(newPlugin);
			return newPlugin;
		}

		/// <summary>
		/// The preview is bound to this paragraph's PreviewData, so its layout follows the links
		/// position written by the editor.
		/// </summary>
		public override FrameworkElement CreatePreview()
		{
			Preview preview = new Preview();
			preview.SetBinding(Preview.PreviewDataProperty, new Binding("PreviewData") {Source = this});
			return preview;
		}

		/// <summary>
		/// The dragged object is used without a null check and the picture count is not checked
		/// again here. Multi-object data is turned into a bouquet built from the moved objects.
		/// </summary>
		public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
		{
			DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if(dragData != null)
			{
				NGBouquet bouquet = new NGBouquet(dragData.MovedObjects);
				ItemsSource = bouquet.ItemSource;
				SortMode = bouquet.SortMode;
				ItemsParentUID = bouquet.ParentUID;
				Items = bouquet.ItemsXML;
			}
			// This check runs even when multi-object data was applied, so if both formats are
			// present the "NGPictureBouquet" values win.
			NGBouquet bouquet2 = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
			if(bouquet2 != null)
			{
				Items = bouquet2.ItemsXML;
				ItemsSource = bouquet2.ItemSource;
				SortMode = bouquet2.SortMode;
				ItemsParentUID = bouquet2.ParentUID;
			}
		}

		/// <summary>
		/// Packs the current selection as an NGBouquet under "NGPictureBouquet", the format that
		/// HandleDragOver accepts and ApplyDraggedData reads.
		/// </summary>
		public override System.Windows.IDataObject GetRelatedData()
		{
			DataObject dataObject = new DataObject();
			NGBouquet bouquet = new NGBouquet();
			bouquet.ItemsXML = Items;
			bouquet.ItemSource = ItemsSource;
			bouquet.SortMode = SortMode;
			bouquet.ParentUID = ItemsParentUID;
			dataObject.SetData("NGPictureBouquet", bouquet);
			return dataObject;
		}		

		/// <summary>
		/// The place of the links can be defined by the user
		/// This leads a different layout of all components in the slider
		/// </summary>		
		public enum LinksPositions
		{
			After,
			Before,
			Over,
		}
	
	}
}
