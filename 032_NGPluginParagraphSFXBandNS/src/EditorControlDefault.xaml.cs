/*
 * Editor panel for an SFX band paragraph. WriteToControls loads the paragraph's picture bouquet
 * into the bouquet editor and copies size, gutter, effect and inertia into a private Settings
 * object, and ReadFromControls writes both back to the paragraph. The advanced-settings button
 * opens WindowSettings on that same Settings object, and the dialog edits it in place, so its
 * values reach the paragraph only at the next ReadFromControls. The drag-source toggle is stored
 * on the factory, so every editor that factory creates shares it.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXBandNS
{
	/// <summary>
	/// Interaktionslogik für EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Assigned only in WriteToControls, while ReadFromControls and the settings button
		/// dereference it, so WriteToControls must run first.
		/// </summary>
		WindowSettings.Settings settings;
		NGPluginParagraphFactorySFXBand factory;

		public EditorControlDefault(ZalvaRo.NGSession session, NGPluginParagraphFactorySFXBand factory)
		{
			InitializeComponent();

			Session = session;
			this.factory = factory;
		}

		#region Method ReadFromControls
		public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			// The paragraph must be an NGPluginParagraphSFXBand: for any other type the as-cast
			// gives null and the next assignment throws.
			NGPluginParagraphSFXBand scrollingBand = paragraph as NGPluginParagraphSFXBand;
			NGBouquet bouquet = editorBouqet.Bouquet;

			scrollingBand.ItemsSource = bouquet.ItemSource;
			scrollingBand.SortMode = bouquet.SortMode;
			scrollingBand.ItemsParentUID = bouquet.ParentUID;
			scrollingBand.Items = bouquet.ItemsXML;

			scrollingBand.Size = settings.Size;
			scrollingBand.Gutter = settings.Gutter;
			scrollingBand.Effect = settings.Effect;
			scrollingBand.Inertia = settings.Inertia;

			factory.ShowDragSource = editorBouqet.ShowDragSource;

			// The preview arrow follows the sign of Effect: the default -20 gives "l", 5 gives
			// "r", and 0 gives an empty string, for which Preview hides both arrows.
			if (settings.Effect < 0)
			{
				scrollingBand.PreviewData = "l";
			}
			else if (settings.Effect > 0)
			{
				scrollingBand.PreviewData = "r";
			}
			else
			{
				scrollingBand.PreviewData = "";
			}
		} 
		#endregion

		#region Method WriteToControls
		public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			NGPluginParagraphSFXBand scrollingBand = paragraph as NGPluginParagraphSFXBand;

			editorBouqet.Bouquet = new NGBouquet() { 
				ItemSource = scrollingBand.ItemsSource,
				SortMode = scrollingBand.SortMode,
				ParentUID = scrollingBand.ItemsParentUID,
				ItemsXML = scrollingBand.Items
			};

			settings = new WindowSettings.Settings() { 
				Size = scrollingBand.Size, 
				Gutter = scrollingBand.Gutter,
				Inertia = scrollingBand.Inertia,
				Effect = scrollingBand.Effect
			};

			editorBouqet.ShowDragSource = factory.ShowDragSource;
		} 
		#endregion

		private void advancedSettings_Click(object sender, RoutedEventArgs e)
		{
			WindowSettings.Show(settings, this);
		}
	}
}
