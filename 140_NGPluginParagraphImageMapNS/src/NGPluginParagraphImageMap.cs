/*
 * Defines the image-map paragraph: a picture reference and a localized text holding the stage
 * data, both mapped as persistent properties. A drag that carries a picture sets the reference.
 * GetRelatedData offers the reference back under the same NGPicture format that the factory and
 * ApplyDraggedData accept.
 */
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
	/// <summary>
	/// PluginParagraph
	/// </summary>
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphImageMap : NGPluginParagraph
	{
		public const string DomainParagraphImageMap = "paragraphimagemap";
		public const string DomainParagraphPicture = "paragraphpicture";

		public NGPluginParagraphImageMap()
			: base()
		{
			this.PluginName = "NGPluginParagraphImageMap";
			// Both properties default to empty strings rather than null.
			PictureUID = "";
			Data = "";
			// New paragraphs default to the global standard border.
			this.SettingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.GlobalStandard;
		}

		#region auto generated properties
		/// <summary>
		/// The literal domain here equals DomainParagraphPicture.
		/// </summary>
		[NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = "paragraphpicture")]
		public string PictureUID { get; set; }
		[NGObjectMappedProperty("data", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphImageMap, Localized = true)]
		public string Data { get; set; }
		#endregion auto generated properties

		public override NGObjectMapped Clone()
		{
			NGPluginParagraphImageMap nGPluginParagraphImageMap = new NGPluginParagraphImageMap();
			CloneTo(nGPluginParagraphImageMap);

			return nGPluginParagraphImageMap;
		}

		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}

		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			// Both checks run in turn, so when a drag carries both forms, the NGPicture string is
			// applied last and wins.
			DragDataMovableMulti dataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if (dataMovableMulti != null
				&& dataMovableMulti.MovedObjects.Count == 1
				&& dataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
			{
				PictureUID = dataMovableMulti.MovedObjects[0].ObjectUID;
			}
			string pictureUID = draggedObject.GetData("NGPicture") as string;
			if (pictureUID != null)
			{
				PictureUID = pictureUID;
			}
		}

		public override IDataObject GetRelatedData()
		{
			DataObject dataObject = new DataObject();
			dataObject.SetData("NGPicture", PictureUID);

			return dataObject;
		}
	}
}
