/*
 * Connects a FlexMatrix paragraph to its editing controls: a bouquet editor for the picture
 * selection and a LayoutSettings object for the layout values. WriteToControls copies the
 * paragraph into both, and ReadFromControls copies them back. The advanced-settings dialog edits
 * the same LayoutSettings instance in place, so its changes reach the paragraph only at the next
 * ReadFromControls.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphFlexMatrixNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		// das Controlelement weiss auf welchem Paragraph es operiert


		NGPluginParagraphFlexMatrix paragraph;
		NGPluginParagraphFactoryFlexMatrix factory;

		/// <summary>
		/// Holds the layout values between WriteToControls and ReadFromControls, and is passed by
		/// reference to WindowConfig, which overwrites its fields when the user presses OK.
		/// </summary>
		WindowConfig.LayoutSettings layoutSettings;

		public EditorControlDefault(NGSession session, NGPluginParagraphFactoryFlexMatrix factory)
		{
			InitializeComponent();
			Session = session;
			this.factory = factory;
			layoutSettings = new WindowConfig.LayoutSettings();
		}

		

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			NGPluginParagraphFlexMatrix flexMatrix = (NGPluginParagraphFlexMatrix)paragraph;

			// Bilderauswahl
			NGBouquet bouquet = editorBouqet.Bouquet;
			flexMatrix.ItemsSource = bouquet.ItemSource;
			flexMatrix.SortMode = bouquet.SortMode;
			flexMatrix.ItemsParentUID = bouquet.ParentUID;
			flexMatrix.Items = bouquet.ItemsXML;

			// Layouteinstellungen
			flexMatrix.MaxRowCount = layoutSettings.MaxRowCount;
			flexMatrix.EmphasizeFirst = layoutSettings.EmphasizeFirst;
			flexMatrix.ShowCaptions = layoutSettings.ShowCaptions;
			flexMatrix.Gutter = layoutSettings.Gutter;
			flexMatrix.MatrixBorderColor = layoutSettings.BorderColor;

			// The drag-source flag is stored on the shared factory, so the value chosen here
			// carries over to every editor that factory creates later.
			factory.ShowDragSource = editorBouqet.ShowDragSource;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphFlexMatrix flexMatrix = (NGPluginParagraphFlexMatrix)paragraph;

			// Bilderauswahl
			NGBouquet bouquet = new NGBouquet();
			bouquet.ItemSource = flexMatrix.ItemsSource;
			bouquet.SortMode = flexMatrix.SortMode;
			bouquet.ParentUID = flexMatrix.ItemsParentUID;
			bouquet.ItemsXML = flexMatrix.Items;

			// Layouteinstellungen
			layoutSettings.MaxRowCount = flexMatrix.MaxRowCount;
			layoutSettings.EmphasizeFirst = flexMatrix.EmphasizeFirst;
			layoutSettings.ShowCaptions = flexMatrix.ShowCaptions;
			layoutSettings.Gutter = flexMatrix.Gutter;
			layoutSettings.BorderColor = flexMatrix.MatrixBorderColor;

			editorBouqet.ShowDragSource = factory.ShowDragSource;
			// An emphasized first picture forces a 1:1 crop in the picture editor; otherwise no
			// ratio is imposed.
			editorBouqet.CropRatio = layoutSettings.EmphasizeFirst ? NGPicture.CropSetting.CropRatios.Ratio1by1 : NGPicture.CropSetting.CropRatios.RatioUnknown;
			
			this.paragraph = flexMatrix;
			editorBouqet.Bouquet = bouquet;
		}

		private void advancedSettings_Click(object sender, RoutedEventArgs e)
		{
			// The dialog's result is ignored: on cancel, layoutSettings is left unchanged, so the
			// crop ratio below is recomputed from the same value and stays as it was.
			WindowConfig.Show(Session, layoutSettings, this);
			editorBouqet.CropRatio = layoutSettings.EmphasizeFirst ? NGPicture.CropSetting.CropRatios.Ratio1by1 : NGPicture.CropSetting.CropRatios.RatioUnknown;
		}
		
	}
}
