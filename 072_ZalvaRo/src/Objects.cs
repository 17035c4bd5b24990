/*
 * Defines mapped objects for pictures, topics, users and security principals, plus the generic
 * factory and property-page types for plugin pages. Each mapped class marks its stored members
 * with NGObjectMappedProperty attributes and sets their starting values in its constructor. Each
 * Clone override creates a fresh instance and lets CloneTo fill it. NGPicture keeps one
 * CropSetting per aspect ratio; cropValue turns these into ratio-name keys with comma-separated
 * strings and builds them back from that form. NGPicture also combines progress, load state and
 * errors from its original, web and thumbnail file data. NGPluginFactoryPage hands saving and
 * loading to a typed NGObjectController and converts its typed callbacks into NGPluginPage ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows;
using System.Windows.Interop;

namespace ZalvaRo
{
	[NGObjectMapped("NGPicture")]
	public class NGPicture : NGFile
	{
		public enum PictureTypes { Undefined, JPEG, PNG, BMP, GIF, TIFF };
		public enum PictureClickBehaviours { DoNothing = 1, Enlarge = 2, Link = 3 };


		public const string DomainPicture = "picture";
		public const string ObjectClassPicture = "NGPicture";
		private const string ValueUndefined = "undefined";

		public const string ClipboardFormat = "NGPicture";

		
		/// <summary>
		/// Assigns FileWeb and FileThumb through their setters so their PropertyChanged handlers
		/// are attached from the start; all strings start empty rather than null, and JPEGQuality
		/// starts at -1.
		/// </summary>
		public NGPicture()
		{
			FileWeb = new NGFileData();
			FileThumb = new NGFileData();
			Width = 0;
			Height = 0;
			WidthWeb = 0;
			HeightWeb = 0;
			this.editSettings = "";
			this.cropSettings = new Dictionary<CropSetting.CropRatios, CropSetting>();
			Alt = "";
			Title = "";
			JPEGQuality = -1;
			Copyright = "";
			CopyrightUrl = "";
		}

		/// <summary>
		/// The extension is lower-cased first, so the mapping ignores case: "Photo.JPG" gives JPEG.
		/// A name without an extension, or with an unlisted one such as ".webp", gives Undefined.
		/// </summary>
		public static PictureTypes FilenameToPictureType(string filename)
		{
			switch (System.IO.Path.GetExtension(filename).ToLower())
			{
				case ".jpg": return PictureTypes.JPEG;
				case ".jpeg": return PictureTypes.JPEG;
				case ".png": return PictureTypes.PNG;
				case ".gif": return PictureTypes.GIF;
				case ".bmp": return PictureTypes.BMP;
				case ".tif": return PictureTypes.TIFF;
				case ".tiff": return PictureTypes.TIFF;
			}
			return PictureTypes.Undefined;
		}

		#region "Crop Handling"
		/// <summary>
		/// Describes a crop as margins cut from each edge of an image of a recorded size; for crops
		/// built by DefaultCropSetting, Left + crop width + Right equals ImageWidth, and likewise
		/// Top + crop height + Bottom equals ImageHeight.
		/// </summary>
		public struct CropSetting
		{
			public enum CropRatios { RatioUnknown, Ratio3by1, Ratio4by3, Ratio1by1, Ratio3by4, Ratio1by3, Ratio16by9, Ratio3by2, Ratio2by1, Ratio2by3, Ratio1by2 };

			private int imageWidth;
			private int imageHeight;
			private int left;
			private int right;
			private int top;
			private int bottom;
			/// <summary>
			/// Set only by the first DefaultCropSetting overload; such crops serialise to an empty
			/// Value and are left out of cropValue.
			/// </summary>
			private bool isDefault;

			public int Left
			{
				get { return left; }
			}
			public int Right
			{
				get { return right; }
			}
			public int Top
			{
				get { return top; }
			}
			public int Bottom
			{
				get { return bottom; }
			}
			public int ImageHeight
			{
				get { return imageHeight; }
			}
			public int ImageWidth
			{
				get { return imageWidth; }
			}
			public bool IsDefault
			{
				get { return isDefault; }
			}


			/// <summary>
			/// Serialises in the order Left,Top,Right,Bottom,ImageWidth,ImageHeight, the same order
			/// FromValue reads back; margins 0,19,0,19 on a 1000x600 image give
			/// "0,19,0,19,1000,600".
			/// </summary>
			public string Value
			{
				get
				{
					if (isDefault)
					{
						return string.Empty;
					}
                    else
					{
						return string.Format("{0},{1},{2},{3},{4},{5}", Left, Top, Right, Bottom, ImageWidth, ImageHeight);
                    }
				}
			}

			/// <summary>
			/// Built with the public constructor, so all six numbers are -1 and IsDefault is false.
			/// </summary>
			public static CropSetting Undefined
			{
				get { return new CropSetting(-1, -1, -1, -1, -1, -1); }
			}

			/// <summary>
			/// A string that does not split into exactly six comma-separated parts, including an
			/// empty string, yields Undefined. Six parts that are not all integers make int.Parse
			/// throw a FormatException. Parsed crops are never marked default.
			/// </summary>
			public static CropSetting FromValue(string value)
			{
				string[] components = value.Split(",".ToCharArray());
				if (components.Length == 6)
				{
					return new CropSetting(int.Parse(components[0]),
						int.Parse(components[1]),
						int.Parse(components[2]),
						int.Parse(components[3]),
						int.Parse(components[4]),
						int.Parse(components[5]));
				}
				else
				{
					return CropSetting.Undefined;
				}
			}

			/// <summary>
			/// Centres the largest crop of the requested ratio (width divided by height) that fits
			/// the image. It first keeps the full width; if the resulting height is too tall, it
			/// keeps the full height instead. For a 1000x600 image and Ratio16by9 the height is
			/// (int)(1000 / 1.778) = 562, which fits, so the margins are 0 left and right and 19
			/// top and bottom. For Ratio1by1 the height of 1000 is too tall, so the crop is 600x600
			/// with margins of 200 left and right and 0 top and bottom. Odd differences are halved
			/// with integer division.
			/// </summary>
			public static CropSetting DefaultCropSetting(CropRatios ratio, int imageWidth, int imageHeight)
			{

				if (ratio == CropRatios.RatioUnknown)
				{
					return CropSetting.Undefined;
				}
				

				int resWidth = imageWidth;
				int resHeight = (int)(resWidth / CropRatioToDouble(ratio));
				if (resHeight > imageHeight)
				{
					resHeight = imageHeight;
					resWidth = (int)(resHeight * CropRatioToDouble(ratio));
				}

				int hDiff = (imageWidth - resWidth) / 2;
				int vDiff = (imageHeight - resHeight) / 2;

				return new CropSetting(hDiff, vDiff, hDiff, vDiff, imageWidth, imageHeight, true);
			}

			/// <summary>
			/// Uses the same crop size as the centred overload but places the crop around the given
			/// point and clamps it inside the image; right and bottom get whatever margin remains.
			/// For a 1000x600 image, Ratio1by1 and centre (900, 300), the 600x600 crop starts at
			/// left 600, is clamped to 400, and ends with right, top and bottom all 0. The result
			/// is not marked default.
			/// </summary>
			public static CropSetting DefaultCropSetting(CropRatios ratio, int imageWidth, int imageHeight, double centerX, double centerY)
			{

				if (ratio == CropRatios.RatioUnknown)
				{
					return CropSetting.Undefined;
				}
				

				int resWidth = imageWidth;
				int resHeight = (int)(resWidth / CropRatioToDouble(ratio));
				if (resHeight > imageHeight)
				{
					resHeight = imageHeight;
					resWidth = (int)(resHeight * CropRatioToDouble(ratio));
				}

				// The fractional part of the centre is dropped before half the crop size is
				// subtracted.
				int left = (int)centerX - resWidth / 2;
				int top = (int)centerY - resHeight / 2;

				// The low edge is clamped first and the high edge second, which keeps the crop
				// inside the image as long as the crop is no larger than the image; the size
				// computation above ensures this for any positive ratio.
				if (left < 0) left = 0;
				if (top < 0) top = 0;
				if (left > imageWidth - resWidth) left = imageWidth - resWidth;
				if (top > imageHeight - resHeight) top = imageHeight - resHeight;

				return new CropSetting(left, top, imageWidth - resWidth - left, imageHeight - resHeight - top, imageWidth, imageHeight, false);
			}

			/// <summary>
			/// Only the recorded image size is compared, not the margins, so a crop saved for a
			/// 1000x600 image fails this check for an 800x480 image even if its margins would still
			/// fit.
			/// </summary>
			public bool IsValidForImage(int imageWidth, int imageHeight)
			{
				if (imageWidth != ImageWidth) return false;
				if (imageHeight != ImageHeight) return false;
				return true;
			}


			/// <summary>
			/// Private, so only DefaultCropSetting can create crops flagged as default.
			/// </summary>
			private CropSetting(int left, int top, int right, int bottom, int imageWidth, int imageHeight, bool isDefault)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
				this.imageWidth = imageWidth;
				this.imageHeight = imageHeight;
				this.isDefault = isDefault;
			}

			/// <summary>
			/// Construction from outside the struct never sets the default flag.
			/// </summary>
			public CropSetting(int left, int top, int right, int bottom, int imageWidth, int imageHeight)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
				this.imageWidth = imageWidth;
				this.imageHeight = imageHeight;
				this.isDefault = false;
			}

			/// <summary>
			/// Returns width divided by height, for example 16/9 ≈ 1.778 for Ratio16by9;
			/// RatioUnknown and any unlisted value fall back to 1.
			/// </summary>
			public static double CropRatioToDouble(CropRatios ratio)
			{
				switch (ratio)
				{
					case CropRatios.Ratio1by1: return 1;
					case CropRatios.Ratio1by3: return (double)1 / 3;
					case CropRatios.Ratio3by1: return 3;
					case CropRatios.Ratio3by4: return (double)3 / 4;
					case CropRatios.Ratio4by3: return (double)4 / 3;
					case CropRatios.Ratio16by9: return (double)16 / 9;
					case CropRatios.Ratio3by2: return (double)3 / 2;
					case CropRatios.Ratio2by1: return 2;
					case CropRatios.Ratio2by3: return (double)2 / 3;
					case CropRatios.Ratio1by2: return (double)1 / 2;
					default: return 1;
				}
			}
			/// <summary>
			/// Produces the member name, such as "Ratio4by3", which StringToCropRatio parses back;
			/// these names are the keys used by cropValue.
			/// </summary>
			public static string CropRatioToString(CropRatios ratio)
			{
				return System.Enum.GetName(typeof(CropRatios), ratio);
			}
			/// <summary>
			/// Parsing is case-sensitive because no ignoreCase flag is passed; any string that does
			/// not parse becomes RatioUnknown, which the cropValue setter skips.
			/// </summary>
			public static CropRatios StringToCropRatio(string value)
			{
				CropRatios result;
				if (System.Enum.TryParse<CropRatios>(value, out result))
				{
					return result;
				}
				else
				{
					return CropRatios.RatioUnknown;
				}
			}

			#region EqualsAndHashCode
			/// <summary>
			/// Two crops with identical numbers are still unequal if only one of them is marked
			/// default.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (!(obj is CropSetting)) return false;
				CropSetting other = (CropSetting)obj;

				return this.Left == other.Left
					&& this.Right == other.Right
					&& this.Top == other.Top
					&& this.Bottom == other.Bottom
					&& this.ImageWidth == other.ImageWidth
					&& this.ImageHeight == other.ImageHeight
					&& this.IsDefault == other.IsDefault;
			}
			/// <summary>
			/// The XOR of all fields is consistent with Equals, since equal crops have equal
			/// fields; different crops can share a hash, for example when two margins are swapped.
			/// </summary>
			public override int GetHashCode()
			{
				return Left ^ Right ^ Top ^ Bottom ^ ImageWidth ^ ImageHeight ^ (IsDefault ? 1 : 0);
			}
			#endregion
		}

		/// <summary>
		/// Raised by OnCropChanged with null event arguments.
		/// </summary>
		public event CropChangedDelegate CropChanged;
		public delegate void CropChangedDelegate(object sender, EventArgs args);

		/// <summary>
		/// Holds at most one crop per ratio; it starts empty and is filled by the cropValue setter
		/// or by callers through CropSettings, which returns this same dictionary instance.
		/// </summary>
		private Dictionary<CropSetting.CropRatios, CropSetting> cropSettings;
		public Dictionary<CropSetting.CropRatios, CropSetting> CropSettings
		{
			get { return this.cropSettings; }
		}

		#endregion

		#region "Properties"

		/// <summary>
		/// Recomputed from File.Filename on every read, so it always reflects the current filename.
		/// </summary>
		public PictureTypes PictureType
		{
			get { return NGPicture.FilenameToPictureType(this.File.Filename); }
		}

		[NGObjectMappedProperty("alt", NGProperty.PropertyTypes.TypeString, Domain = DomainPicture, Localized = true)]
		public string Alt
		{
			get;
			set;
		}

		[NGObjectMappedProperty("title", NGProperty.PropertyTypes.TypeString, Domain = DomainPicture, Localized = true)]
		public string Title
		{
			get;
			set;
		}

		[NGObjectMappedProperty("jpegquality", NGProperty.PropertyTypes.TypeInt, Domain = DomainPicture)]
		public int JPEGQuality
		{
			get;
			set;
		}

		/// <summary>
		/// Turns cropSettings into ratio-name keys and Value strings for the mapped property; the
		/// getter builds a new dictionary on each read, so changes to the returned dictionary do
		/// not reach cropSettings.
		/// </summary>
		[NGObjectMappedProperty("cropvalue", NGProperty.PropertyTypes.TypeString, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainPicture)]
		public Dictionary<string, string> cropValue
		{
			get
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				foreach(var item in this.cropSettings)
				{
					// Default crops are skipped, so only crops that were set explicitly or parsed
					// from stored values are written out.
					if (!item.Value.IsDefault)
					{
						result.Add(CropSetting.CropRatioToString(item.Key), item.Value.Value);
					}
				}
				return result;
			}
			set
			{
				// Merges rather than replaces: ratios already in cropSettings but missing from
				// value are kept, keys that are not ratio names are ignored, and ratios already
				// present are overwritten. For example, "0,19,0,19,1000,600" under key
				// "Ratio16by9" becomes a non-default CropSetting for that ratio.
				foreach(var item in value)
				{
					CropSetting.CropRatios ratio = CropSetting.StringToCropRatio(item.Key);
					if (ratio != CropSetting.CropRatios.RatioUnknown)
					{
						if (this.cropSettings.ContainsKey(ratio))
						{
							this.cropSettings[ratio] = CropSetting.FromValue(item.Value);
						}
						else
						{
							this.cropSettings.Add(ratio, CropSetting.FromValue(item.Value));
						}
					}
				}
			}
		}

		private NGFileData fileWeb;
		/// <summary>
		/// Detaches the handler from the previous file data before attaching it to the new one. A
		/// replaced instance therefore stops reporting to this picture, and reassigning the same
		/// instance does not subscribe twice. Null is accepted and leaves no handler attached.
		/// </summary>
		[NGObjectMappedProperty("fileweb", NGProperty.PropertyTypes.TypeFile, Domain = DomainPicture)]
		public NGFileData FileWeb
		{
			get { return fileWeb; }
			set
			{
				if (fileWeb != null) fileWeb.PropertyChanged -= this.OnProgressChanged;
				fileWeb = value;
				if (fileWeb != null) fileWeb.PropertyChanged += this.OnProgressChanged;
			}
		}

		private string editSettings;
		[NGObjectMappedProperty("editsettings", NGProperty.PropertyTypes.TypeString, Domain = DomainPicture)]
		public string EditSettings
		{
			get { return editSettings; }
			set
			{
				editSettings = value;
			}
		}

		private NGFileData fileThumb;
		/// <summary>
		/// Swaps the PropertyChanged handler in the same way as FileWeb.
		/// </summary>
		[NGObjectMappedProperty("filethumb", NGProperty.PropertyTypes.TypeFile, Domain = DomainPicture)]
		public NGFileData FileThumb
		{
			get { return fileThumb; }
			set
			{
				if (fileThumb != null) fileThumb.PropertyChanged -= this.OnProgressChanged;
				fileThumb = value;
				if (fileThumb != null) fileThumb.PropertyChanged += this.OnProgressChanged;
			}
		}

		[NGObjectMappedProperty("width", NGProperty.PropertyTypes.TypeInt, Domain = DomainPicture)]
		public int Width
		{
			get;
			set;
		}

		[NGObjectMappedProperty("height", NGProperty.PropertyTypes.TypeInt, Domain = DomainPicture)]
		public int Height
		{
			get;
			set;
		}

		[NGObjectMappedProperty("widthweb", NGProperty.PropertyTypes.TypeInt, Domain = DomainPicture)]
		public int WidthWeb
		{
			get;
			set;
		}

		[NGObjectMappedProperty("heightweb", NGProperty.PropertyTypes.TypeInt, Domain = DomainPicture)]
		public int HeightWeb
		{
			get;
			set;
		}

		[NGObjectMappedProperty("copyright", NGProperty.PropertyTypes.TypeString, Domain = DomainPicture, Localized = true)]
		public string Copyright
		{
			get;
			set;
		}

		[NGObjectMappedProperty("copyrighturl", NGProperty.PropertyTypes.TypeString, Domain = DomainPicture, Localized = true)]
		public string CopyrightUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Picture for Preview in Application
		/// </summary>
		private ImageSource displayPicture;
		/// <summary>
		/// Raises a DisplayPicture change notification on every assignment, even when the value is
		/// unchanged.
		/// </summary>
		public ImageSource DisplayPicture
		{
			get { return displayPicture; }
            set
            {
                displayPicture = value;
                this.OnPropertyChanged("DisplayPicture");
            } 
		}

		/// <summary>
		/// Weights the original file 4, the web version 2 and the thumbnail 1, then divides with
		/// integer division: progress values of 100, 50 and 0 give (400 + 100 + 0) / 7 = 71.
		/// </summary>
		public override int Progress
		{
			get { return (File.Progress * 4 + FileWeb.Progress * 2 + FileThumb.Progress) / 7; }
		}
		/// <summary>
		/// Combines the three file states by priority: any Error wins, then any Saving, then any
		/// NotInitialized; the result is Normal only when none of these appears.
		/// </summary>
		public LoadStates LoadStatePictures
		{
			get
			{
				if ((File.LoadState == LoadStates.Error) || (FileThumb.LoadState == LoadStates.Error) || (FileWeb.LoadState == LoadStates.Error))
				{
					return LoadStates.Error;
				}
				else if ((File.LoadState == LoadStates.Saving) || (FileThumb.LoadState == LoadStates.Saving) || (FileWeb.LoadState == LoadStates.Saving))
				{
					return LoadStates.Saving;
				}
				else if ((File.LoadState == LoadStates.NotInitialized) || (FileThumb.LoadState == LoadStates.NotInitialized) || (FileWeb.LoadState == LoadStates.NotInitialized))
				{
					return LoadStates.NotInitialized;
				}
				else
				{
					return LoadStates.Normal;
				}
			}
		}

		/// <summary>
		/// Returns the first non-null exception in the order original file, web version, thumbnail,
		/// or null when none has one.
		/// </summary>
		public Exception LoadExceptionPictures
		{
			get
			{
				if (File.LoadException != null)
				{
					return File.LoadException;
				}
				else if (fileWeb.LoadException != null)
				{
					return fileWeb.LoadException;
				}
				else if (fileThumb.LoadException != null)
				{
					return fileThumb.LoadException;
				}
				else
				{
					return null;
				}
			}
		}

		#endregion

		#region "Methoden"
		//Routine wird bei Neuskalierung des Crops aufgerufen, damit die Voransichten neu gerendert werden können.
		public void OnCropChanged()
		{
			// The null check avoids invoking the event when it has no subscribers.
			if (CropChanged != null)
			{
				CropChanged(this, null);
			}
		}

		/// <summary>
		/// Creates an empty picture through the constructor and lets CloneTo copy the state onto
		/// it; the other Clone overrides in this file follow the same pattern.
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGPicture result = new NGPicture();
			CloneTo(result);
			return result;
		}


		#endregion
	}
}

namespace ZalvaRo
{
	/// <summary>
	/// Generic base for plugin page factories. T needs a parameterless constructor so CreateNew can
	/// create it, and all saving and loading goes through pageController, which also holds the
	/// factory's Session.
	/// </summary>
	public abstract class NGPluginFactoryPage<T> : IPluginPageFactory where T : NGPluginPage, new()
	{
		
		protected NGObjectController<T> pageController = new NGObjectController<T>();
		protected List<NGPluginPagePropertyPage> propertyPages = new List<NGPluginPagePropertyPage>();

		/// <summary>
		/// Each call returns a new page whose Factory points back to this factory.
		/// </summary>
		public NGPluginPage CreateNew()
		{
			T result = new T();
			result.Factory = this;
			return result;
		}

		#region Images/Icons
		private System.Windows.Media.Imaging.BitmapImage pluginImage;

		protected abstract string ImageRessourceURL { get; }

		/// <summary>
		/// Loads the icon from ImageRessourceURL on first access and caches it; BitmapImage only
		/// applies UriSource inside the BeginInit/EndInit pair.
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource Image
		{
			get
			{
				if (pluginImage == null)
				{
					pluginImage = new System.Windows.Media.Imaging.BitmapImage();
					pluginImage.BeginInit();
					pluginImage.UriSource = new Uri(ImageRessourceURL);
					pluginImage.EndInit();
				}
				return pluginImage;
			}
		}
		#endregion "Images/Icons"

		#region Save and Restore Handling
		public NGSession Session
		{
			get { return pageController.Session; }
			set { pageController.Session = value; }
		}

		/// <summary>
		/// Passes false for collision resolution to the controller whatever the caller passes; the
		/// caller's resolveCollisions only reaches OnSaved. The cast to T throws
		/// InvalidCastException when objectToSave is a different page type.
		/// </summary>
		public virtual void QueueSave(NGQueue queue, NGPluginPage objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			pageController.QueueSave(queue, (T)objectToSave, saveProperties, saveGrants, changeOwner, false,
				delegate (NGObjectChange r, object p) { this.OnSaved(queue, objectToSave, saveProperties, saveGrants, changeOwner, resolveCollisions, success, error, p, r); },
				error, callParameter);
		}

		/// <summary>
		/// Synchronous counterpart of QueueSave that passes every flag, including resolveCollisions
		/// and updateObjectProperties, straight to the controller.
		/// </summary>
		public NGObjectChange Save(NGPluginPage objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, bool updateObjectProperties)
		{
			return pageController.Save((T)objectToSave, saveProperties, saveGrants, changeOwner, resolveCollisions, updateObjectProperties);
		}

		/// <summary>
		/// Override point that runs after a queued save; the base version only forwards the change
		/// and the call parameter to success when a callback was given.
		/// </summary>
		protected virtual void OnSaved(NGQueue queue, NGPluginPage objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter, NGObjectChange result)
		{
			if (success != null) success(result, callParameter);
		}

		/// <summary>
		/// Wraps the caller's callback so the controller's typed T result is delivered as an
		/// NGPluginPage; a null success callback is allowed.
		/// </summary>
		public virtual void QueueLoad(NGQueue queue, string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, NGQueuedTask.SuccessDelegateWithParameters<NGPluginPage> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			pageController.QueueLoad(queue, objectUID, revisionUID, loadProperties, loadGrants, loadPermissions, delegate (T r, object p) { if (success != null) success(r, p); }, error, callParameter);
		}
		#endregion

		#region Property Page handling
		/// <summary>
		/// Returns this factory's own list instance, so pages added to it are kept.
		/// </summary>
		public List<NGPluginPagePropertyPage> PropertyPages
		{
			get { return propertyPages; }
		}
		#endregion

		/// <summary>
		/// Returns null unless a subclass overrides it.
		/// </summary>
		public virtual NGPluginPageEditorControl CreateEditorControl()
		{
			return null;
		}

		public abstract string Caption { get; }
		public abstract string Summary { get; }
		public abstract string Name { get; }
		public abstract string CategoryCaption { get; }
	}

	/// <summary>
	/// Fallback factory for the base NGPluginPage type, with fixed placeholder texts and no icon
	/// URL.
	/// </summary>
	public class NGPluginPageFactoryUnknown : NGPluginFactoryPage<NGPluginPage>
	{
		public override string Caption { get { return "(Unbekannt)"; } }
		public override string Summary { get { return ""; } }
		public override string Name { get { return "NGPluginPage"; } }
		public override string CategoryCaption { get { return ""; } }
		protected override string ImageRessourceURL { get { return null; } }
	}

	public class NGPluginPagePropertyPage
	{
		private string caption;
		private Func<NGPluginPagePropertyPageControl> createControlDelegate;

		public string Caption { get { return caption; } }

		/// <summary>
		/// Invokes the stored delegate on every call, so each call can produce a new control;
		/// nothing is cached.
		/// </summary>
		public NGPluginPagePropertyPageControl CreateControl()
		{
			return createControlDelegate();
		}

		public NGPluginPagePropertyPage(string caption, Func<NGPluginPagePropertyPageControl> createControlDelegate)
		{
			this.caption = caption;
			this.createControlDelegate = createControlDelegate;
		}
	}

	public class NGPluginPagePropertyPageControl : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Registered with a null default, so Session stays null until it is set on the control.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(NGPluginPagePropertyPageControl), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// The default hooks do nothing and Validate accepts, so subclasses override only the hooks
		/// they need.
		/// </summary>
		public virtual void WriteToControls(NGPluginPage page) {}
		public virtual void ReadFromControls(NGPluginPage page) { }
		public virtual bool Validate(bool displayWarnings) { return true; }
	}
}

namespace ZalvaRo
{
	/// Security Principal ist die Basisklasse fuer alle Sicherheitsprinzipale im System (Nutzer, Gruppen, KSE-Dienste, Gast)
	[NGObjectMapped("NGSecurityPrincipal")]
	public class NGSecurityPrincipal : NGObjectNamed
	{
		/// <summary>
		/// Exact string comparison against fixed object UIDs; every other principal gets false.
		/// </summary>
		public bool PreventJoin
		{
			get
			{
				// Gruppen NG_ALLE und NG_ADMINISTRATOREN
				if (ObjectUID == "w0000000000000000000000000000002") return true;
				if (ObjectUID == "w0000000000000000000000000000001") return true;
				return false;
			}
		}

        /// <summary>
        /// Checks the two UIDs of PreventJoin plus two more, so any principal that prevents joining
        /// also prevents granting.
        /// </summary>
        public bool PreventGrant
        {
            get
            {
                // Gruppen NG_ALLE und NG_ADMINISTRATOREN
                if (ObjectUID == "w0000000000000000000000000000002") return true;
                if (ObjectUID == "w0000000000000000000000000000001") return true;
                // Gruppen NG_EDITOREN
                if (ObjectUID == "w0000000000000000000000000000008") return true;
                // Gruppen NG_WEBMASTERUSERS
                if (ObjectUID == "w0000000000000000000000000000009") return true;
                return false;
            }
        }

		public override NGObjectMapped Clone()
		{
			NGSecurityPrincipal result = new NGSecurityPrincipal();
			CloneTo(result);
			return result;
		}
	}
}

namespace ZalvaRo
{
	/// <summary>
	/// Folder type that sets SubFolderClass to its own class name and adds localized summary texts,
	/// manual sort strings, SEO dictionaries and bouquet settings.
	/// </summary>
	[NGObjectMapped("NGTopic")]
	public class NGTopic : NGFolder
	{
		public const string ObjectClassTopic = "NGTopic";

		/// <summary>
		/// Plain fields without mapping attributes; they are stored through the string properties
		/// BouquetSourceVerbose and BouquetSortModeVerbose.
		/// </summary>
		public NGBouquet.ItemSources BouquetSource;
		public NGBouquet.SortModes BouquetSortMode;
		/// <summary>
		/// Sets every mapped string to empty and every dictionary to a new instance, so none of
		/// them is null after construction; the bouquet settings start at Manual and Natural.
		/// </summary>
		public NGTopic()
		{
			SubFolderClass = ObjectClassTopic;
			Summary = "";
			LinkPreview = "";
			Picture = "";
			IndexUID = "";
			SortManualPages = "";
			SortManualTopics = "";
			TemplateOverwrite = "";
			MetaTags = new Dictionary<string, string>();
			HTMLCode = new Dictionary<string, string>();
			LinkedMedia = new Dictionary<string, string>();
			BouquetSource = NGBouquet.ItemSources.Manual;
			BouquetSortMode = NGBouquet.SortModes.Natural;
			BouquetParentUID = "";
			BouquetItems = "";
			HideEyecatcher = false;
		}

		private string linkPreview;
		private string picture;
		private string summary;
		private bool hideEyecatcher;
		[NGObjectMappedProperty("summary", NGProperty.PropertyTypes.TypeFullText, Domain = "summary", Localized = true)]
		public string Summary
		{
			get { return summary; }
			set
			{
				summary = value;
				OnPropertyChanged("Summary");
			}
		}

		[NGObjectMappedProperty("linkpreview", NGProperty.PropertyTypes.TypeText, Domain = "summary", Localized = true)]
		public string LinkPreview
		{
			get { return linkPreview; }
			set
			{
				linkPreview = value;
				OnPropertyChanged("LinkPreview");
			}
		}

		[NGObjectMappedProperty("sortmanualpages", NGProperty.PropertyTypes.TypeText, Domain = "topic")]
		public string SortManualPages { get; set; }

		[NGObjectMappedProperty("indexuid", NGProperty.PropertyTypes.TypeUID, Domain = "topic")]
		public string IndexUID { get; set; }

		[NGObjectMappedProperty("templateoverwrite", NGProperty.PropertyTypes.TypeString, Domain = "topic")]
		public string TemplateOverwrite { get; set; }

		[NGObjectMappedProperty("sortmanualtopics", NGProperty.PropertyTypes.TypeText, Domain = "topic")]
		public string SortManualTopics { get; set; }

		/// <summary>
		/// Joins the ObjectUIDs of Children in their current order with single spaces: children a
		/// and b give "a b", and no children give an empty string. Unlike SortManualPages and
		/// SortManualTopics, it is not mapped.
		/// </summary>
		public string ManualSort
		{
			get
			{
				StringBuilder result = new StringBuilder();
				foreach (var item in this.Children)
				{
					if (result.Length > 0) { result.Append(" "); }
					result.Append(item.ObjectUID);
				}

				return result.ToString();
			}
		}

		[NGObjectMappedProperty("picture", NGProperty.PropertyTypes.TypeUID, Domain = "picture", Localized = false)]
		public string Picture
		{
			get { return picture; }
			set 
			{ 
				picture = value;
				OnPropertyChanged("Picture");
			}
		}

		[NGObjectMappedProperty("metatags", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = "seo", Localized = true)]
		public Dictionary<string, string> MetaTags { get; set; }
		[NGObjectMappedProperty("htmlcode", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = "seo")]
		public Dictionary<string, string> HTMLCode { get; set; }

		[NGObjectMappedProperty("bouquetitemssource", NGProperty.PropertyTypes.TypeString, Domain = "topic")]
		public string BouquetSourceVerbose
		{
			get { return NG.EnumToString(this.BouquetSource); }
			// Manual is passed as the fallback value for strings that NG.StringToEnum cannot
			// convert.
			set { this.BouquetSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); }
		}

		[NGObjectMappedProperty("bouqetsortmode", NGProperty.PropertyTypes.TypeString, Domain = "topic")]
		public string BouquetSortModeVerbose
		{
			get { return NG.EnumToString(this.BouquetSortMode); }
			// Natural is passed as the fallback value for strings that NG.StringToEnum cannot
			// convert.
			set { this.BouquetSortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural); }
		}

		[NGObjectMappedProperty("bouquetparentuid", NGProperty.PropertyTypes.TypeUID, Domain = "topic")]
		public string BouquetParentUID { get; set; }

		[NGObjectMappedProperty("bouquetitems", NGProperty.PropertyTypes.TypeText, Domain = "topic")]
		public string BouquetItems { get; set; }

		[NGObjectMappedProperty("linkedmedia", NGProperty.PropertyTypes.TypeUID, Domain = "topic", Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary)]
		public Dictionary<string, string> LinkedMedia { get; set; }

		[NGObjectMappedProperty("hideeyecatcher", NGProperty.PropertyTypes.TypeBool, Domain = "topic")]
		public bool HideEyecatcher
		{
			get { return hideEyecatcher; }
			set 
			{
				hideEyecatcher = value;
				OnPropertyChanged("HideEyecatcher");
			}
		}

		public override NGObjectMapped Clone()
		{
			NGTopic result = new NGTopic();
			CloneTo(result);
			return result;
		}
	}
}

namespace ZalvaRo
{
	/// Benutzer
	[NGObjectMapped("NGUser")]
	public class NGUser : NGSecurityPrincipal
	{
		public const string ObjectClassUser = "NGUser";
		public const string DomainUser = "user";

		/// <summary>
		/// New users start enabled, with an empty login and an empty group list; Maingroup is left
		/// null.
		/// </summary>
		public NGUser()
		{
			Login = "";
			ParentUID = "w0000000000000000000000000000003";
			Groups = new List<string>();
			Enabled = true;
		}

		[NGObjectMappedProperty("login", NGProperty.PropertyTypes.TypeString, Domain = DomainUser, Unique=true)]
		public string Login
		{
			get;
			set;
		}

		[NGObjectMappedProperty("groups", NGProperty.PropertyTypes.TypeUID, NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainUser)]
		public List<string> Groups
		{
			get;
			set;
		}

		[NGObjectMappedProperty("maingroup", NGProperty.PropertyTypes.TypeUID, Domain = DomainUser)]
		public string Maingroup
		{
			get;
			set;
		}

		[NGObjectMappedProperty("enabled", NGProperty.PropertyTypes.TypeBool, Domain = DomainUser)]
		public bool Enabled
		{
			get;
			set;
		}

		public override NGObjectMapped Clone()
		{
			NGUser result = new NGUser();
			CloneTo(result);
			return result;
		}
	}

    /// Credentials für das Login
    [NGObjectMapped("NGUser")]
    public class NGUserCredetialsPassword : NGObjectMapped
    {
        public const string DomainSecurity = "security";

        /// <summary>
        /// Uses the same fixed ParentUID as NGUser; its only mapped property is in the security
        /// domain.
        /// </summary>
        public NGUserCredetialsPassword()
        {
            ParentUID = "w0000000000000000000000000000003";
        }

        [NGObjectMappedProperty("password", NGProperty.PropertyTypes.TypeString, Domain = DomainSecurity)]
        public string Password
        {
            get;
            set;
        }
    }
}
