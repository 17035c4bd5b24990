/*
 * Paragraph model that stores a picture UID and a border radius as mapped properties in the
 * "paragraphsfxpop" domain, starting as an empty UID and 25. It makes a fresh instance for cloning
 * and a Preview element for display. It publishes its picture to drag targets and takes a new
 * picture from dropped data.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXPopNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphSFXPop : NGPluginParagraph
	{
		/// <summary>
		/// Same value as the Domain given in both property attributes below.
		/// </summary>
		public const string DomainParagraphSFXPop = "paragraphsfxpop";

		public NGPluginParagraphSFXPop()
		{
			base.PluginName = "NGPluginParagraphSFXPop";
			this.PictureUID = "";
			this.BorderRadius = 25;
		}

		[NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeString, Domain = "paragraphsfxpop")]
		public string PictureUID
		{
			get;
			set;
		}

		[NGObjectMappedProperty("borderradius", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphsfxpop")]
		public int BorderRadius
		{
			get;
			set;
		}
		public override NGObjectMapped Clone()
		{
			NGPluginParagraphSFXPop nGPluginParagraphSFXPop = new NGPluginParagraphSFXPop();
			// The new instance starts with the constructor defaults before base.CloneTo is applied
			// to it.
			base.CloneTo(nGPluginParagraphSFXPop);
			return nGPluginParagraphSFXPop;
		}

		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}

		/// <summary>
		/// Offers the picture in two formats: a one-item bouquet with a manual item source under
		/// "NGPictureBouquet", and the bare UID under "NGPicture".
		/// </summary>
		public override System.Windows.IDataObject GetRelatedData()
		{
			System.Windows.DataObject dataObject = new System.Windows.DataObject();
			NGBouquet nGBouquet = new NGBouquet();
			nGBouquet.Items.Add(new NGBouquetItem(this.PictureUID, "", "NGPicture"));
			nGBouquet.ItemSource = NGBouquet.ItemSources.Manual;
			dataObject.SetData("NGPictureBouquet", nGBouquet);
			dataObject.SetData("NGPicture", this.PictureUID);
			return dataObject;
		}
		public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
		{
			DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if (dragDataMovableMulti != null && dragDataMovableMulti.MovedObjects.Count == 1 && dragDataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
			{
				this.PictureUID = dragDataMovableMulti.MovedObjects[0].ObjectUID;
			}
			// Checked after the moved-object case, so when both kinds of data are present, the
			// "NGPicture" string decides the picture UID.
			string text = draggedObject.GetData("NGPicture") as string;
			if (text != null)
			{
				this.PictureUID = text;
			}
		}
	}
}
