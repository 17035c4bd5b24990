/*
 * Holds the settings of one video teaser paragraph: up to three video sources stored as object
 * UIDs, playback flags, a poster picture UID, a link string and two colors. Attributes map each
 * setting to a named property in the paragraphvideoteaser domain. The two colors are mapped
 * through string properties that convert to and from web color text. ApplyDraggedData fills the
 * video sources from dropped download objects or an "NGVideo" dictionary, and GetRelatedData emits
 * that same dictionary format.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginParagraphVideoTeaserNS
{
	[NGObjectMappedAttribute("NGPluginParagraph")]
	public class NGPluginParagraphVideoTeaser : NGPluginParagraph
	{
		/// <summary>
		/// Domain shared by the mapped properties; the two color properties repeat it as a literal
		/// string, so both spellings must change together.
		/// </summary>
		public const string DomainParagraphVideoTeaser = "paragraphvideoteaser";

		/// <summary>
		/// New paragraphs start with empty sources, poster and link, with controls shown and
		/// restart on, looping, closer and panorama off, and white on black colors.
		/// </summary>
		public NGPluginParagraphVideoTeaser()
		{
			PluginName = "NGPluginParagraphVideoTeaser";

			MP4 = "";
			Ogg = "";
			WebM = "";
			Loop = false;
			Controls = true;
			Restart = true;
			Poster = "";
			Link = "";
			Closer = false;
			Panorama = false;

			ColorBackground = Colors.Black;
			ColorForeground = Colors.White;
		}

		[NGObjectMappedProperty("mp4", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public string MP4 { get; set; }
		[NGObjectMappedProperty("ogg", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public string Ogg { get; set; }
		[NGObjectMappedProperty("webm", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public string WebM { get; set; }
		[NGObjectMappedProperty("loop", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public bool Loop { get; set; }
		[NGObjectMappedProperty("closer", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public bool Closer { get; set; }
		[NGObjectMappedProperty("controls", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public bool Controls { get; set; }
		[NGObjectMappedProperty("restart", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public bool Restart { get; set; }
		[NGObjectMappedProperty("poster", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public string Poster { get; set; }
		[NGObjectMappedProperty("link", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public string Link { get; set; }
		/// <summary>
		/// This field has no mapping attribute of its own and is stored through
		/// ColorForegroundVerbose below; ColorBackground works the same way.
		/// </summary>
		public Color ColorForeground;
		[NGObjectMappedPropertyAttribute("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = "paragraphvideoteaser")]
		public string ColorForegroundVerbose
		{
			get {
				return NGColor.ConvertRGBToWebColor(ColorForeground);
			}
			// The second argument matches the constructor's default of white; the background
			// setter likewise passes black.
			set {
				ColorForeground = NGColor.ConvertWebColorToRGB(value, Colors.White);
			}
		}

		public Color ColorBackground;
		[NGObjectMappedPropertyAttribute("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = "paragraphvideoteaser")]
		public string ColorBackgroundVerbose
		{
			get {
				return NGColor.ConvertRGBToWebColor(ColorBackground);
			}
			set {
				ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Black);
			}
		}

		PluginResources pluginResources = new PluginResources();

		#region NG Members

		/// <summary>
		/// Starts from a new instance, so constructor defaults apply before CloneTo copies the
		/// current values over them.
		/// </summary>
		public override ZalvaRo.NGObjectMapped Clone()
		{
			NGPluginParagraphVideoTeaser item = new NGPluginParagraphVideoTeaser();
			CloneTo(item);
			return item;
		}

		/// <summary>
		/// Mapped like the other flags despite sitting in this region, and edited through the
		/// panorama check box.
		/// </summary>
		[NGObjectMappedProperty("panorama", ZalvaRo.NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphVideoTeaser.DomainParagraphVideoTeaser)]
		public bool Panorama { get; set; }

		#endregion

		#region Specific members

		public override System.Windows.FrameworkElement CreatePreview()
		{
			return new Preview();
		}

		/// <summary>
		/// Later matches overwrite earlier ones: with two .mp4 downloads dropped, MP4 ends up with
		/// the UID of the last one. Both .ogg and .ogv fill Ogg. The NGVideo dictionary is read
		/// after the download list, so its entries win when both are present. Keys missing from it
		/// leave the existing value unchanged.
		/// </summary>
		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			DragDataMovableMulti ddm = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			string downloadClass = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGDownload));

			if (ddm != null)
			{
				foreach (var item in ddm.MovedObjects)
				{
					if (item.ObjectClass == downloadClass)
					{
						if (item.Name.EndsWith(".mp4"))
							MP4 = item.ObjectUID;
						if (item.Name.EndsWith(".ogg"))
							Ogg = item.ObjectUID;
						if (item.Name.EndsWith(".ogv"))
							Ogg = item.ObjectUID;
						if (item.Name.EndsWith(".webm"))
							WebM = item.ObjectUID;
					}
				}
			}

			var dataNGVideo = draggedObject.GetData("NGVideo") as Dictionary<string, string>;
			if (dataNGVideo != null)
			{
				if (dataNGVideo.ContainsKey("mp4"))
					MP4 = dataNGVideo["mp4"];
				if (dataNGVideo.ContainsKey("ogg"))
					Ogg = dataNGVideo["ogg"];
				if (dataNGVideo.ContainsKey("webm"))
					WebM = dataNGVideo["webm"];
			}
		}

		/// <summary>
		/// All three UIDs are packed, empty ones included, under the keys that ApplyDraggedData
		/// reads. A paragraph with only MP4 set therefore passes "" for ogg and webm, which clears
		/// those sources on the receiving paragraph.
		/// </summary>
		public override IDataObject GetRelatedData()
		{
			DataObject dob = new DataObject();
			Dictionary<string, string> ngVideo = new Dictionary<string, string>();
			ngVideo["mp4"] = MP4;
			ngVideo["ogg"] = Ogg;
			ngVideo["webm"] = WebM;

			dob.SetData("NGVideo", ngVideo);

			return dob;
		}

		#endregion
	}
}
