/*
 * Factory that registers the SFX band paragraph with the host. It supplies caption, summary and
 * category text from plugin resources, along with image URLs, the help file path and the initial
 * version. It also builds the editor control and decides whether a drag may create a paragraph. It
 * holds the ShowDragSource flag that each EditorControlDefault it creates reads and writes.
 */
using System.Reflection;
using System.IO;
using ZalvaRo;

namespace NGPluginParagraphSFXBandNS
{
	public class NGPluginParagraphFactorySFXBand : NGPluginFactoryParagraph<NGPluginParagraphSFXBand>
	{
		private PluginResources pluginResources = new PluginResources();


		#region Factory Parameters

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
			get { return "NGPluginParagraphSFXBand"; }
		}

		public override string CategoryCaption
		{
			get { return (string)pluginResources["factoryCategoryCaption"]; }
		}

		protected override string ImageRessourceURL
		{
			get { return "pack://application:,,,/NGPluginParagraphSFXBand;component/Images/PluginPreview/PluginPreview.png"; }
		}

		protected override string PreviewRessourceURL
		{
			get { return "pack://application:,,,/NGPluginParagraphSFXBand;component/Images/PluginPreview/BigPreview.png"; }
		}

		public override string Author
		{
			get { return "Example Plugins Ltd."; }
		}

		public override string HelpFile
		{
			get
			{
				string codeBase = Assembly.GetExecutingAssembly().Location;
				string pluginName = Assembly.GetExecutingAssembly().GetName().Name;
				// The help file sits beside the plugin assembly and shares its name: an assembly
				// named X in folder D gives D\X.chm.
				return Path.Combine(Path.GetDirectoryName(codeBase), pluginName + ".chm");
			}
		}

		public override string InitialVersion
		{
			get { return "5.0"; }
		}

		/// <summary>
		/// Returns 100 to accept a drop and -1 to refuse it. A gallery multi-drag is accepted only
		/// with more than four pictures, counting only objects whose class matches NGPicture: five
		/// pictures gives 100, four gives -1. When no multi-drag data is present, data in the
		/// NGPictureBouquet format, as produced by a band paragraph's GetRelatedData, is accepted.
		/// Null input is refused.
		/// </summary>
		public override int HandleDragOver(System.Windows.IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				ZalvaRo.UI.DragDataMovableMulti dragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
				string cClassPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));
				int iCount = 0;

				if (dragData != null)
				{
					foreach (NGObjectNamed nAsset in dragData.MovedObjects)
					{
						if (nAsset.ObjectClass == cClassPicture)
						{
							iCount++;
						}
					}

					if (iCount > 4)
					{
						return 100;
					}
					else
					{
						return -1;
					}
				}

				else if (draggedObject.GetDataPresent("NGPictureBouquet"))
				{
					return 100;
				}
			}

			return -1;
		}

		#endregion Factory Parameters


		#region Make Editor Control

		/// <summary>
		/// Shared by all editor controls of this factory. WriteToControls copies it into the
		/// bouquet editor and ReadFromControls stores the editor's state back, so the choice
		/// carries over to later editor instances.
		/// </summary>
		internal bool ShowDragSource = true;

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(Session, this);
		}

		#endregion Make Editor Control
	}
}
