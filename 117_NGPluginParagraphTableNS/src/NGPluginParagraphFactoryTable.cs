/*
 * Describes the table paragraph plugin to the host. It supplies display texts read from the
 * plugin's resources, fixed names and version, preview images, the help file path and the language
 * resource path. It creates the editor control for a paragraph. Through OnShowConfigGUI it also
 * lets the user set a new table's layout in a properties dialog. The dialog works on a temporary
 * FlexTable, and only that table's table-wide settings are copied to the paragraph.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Brush = System.Windows.Media.Brush;
using ZalvaRo;
using System.Reflection;
using ZalvaRo.UI;

namespace NGPluginParagraphTableNS
{
	public class NGPluginParagraphFactoryTable : NGPluginFactoryParagraph<NGPluginParagraphTable>
	{

		// ################################################################################
		#region CLASSVARIABLES
		// ################################################################################

		private PluginResources pluginResources = new PluginResources();

		// ################################################################################
		#endregion CLASSVARIABLES
		// ################################################################################



		// ################################################################################
		#region NGPLUGINFACTORYPARAGRAPH
		// ################################################################################

		public override string Author
		{
			get
			{
				return "Example Software Company";
			}
		}

		public override string Caption
		{
			get
			{
				return (string) pluginResources["factoryCaption"];
			}
		}

		public override string Summary
		{
			get
			{
				return (string) pluginResources["factorySummary"];
			}
		}

		public override string Name
		{
			get
			{
				// Matches the PluginName that NGPluginParagraphTable sets in its constructor.
				return "NGPluginParagraphTable";
			}
		}

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        /// <summary>
        /// Pack URIs that point into the plugin's own assembly resources.
        /// </summary>
        protected override string ImageRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphTable;component/Images/Preview/PluginPreview.png";
			}
		}

		protected override string PreviewRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphTable;component/Images/Preview/BigPreview.png";
			}
		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			// Passes the factory's Session to the new editor.
			return new EditorControlDefault(Session);
		}

		public override bool OnShowConfigGUI(NGPluginParagraphTable paragraph, NGSession session)
		{
			// A fresh FlexTable supplies the dialog's starting values and is discarded afterwards.
			FlexTable table = new FlexTable();
			table.Session = session;
			// On false the paragraph is left unchanged. On true, cells, column widths and column
			// flags are not copied, so the per-column lists may be shorter than the new Columns
			// value. WriteToControls handles this by checking each list's length.
			if (WindowEditTableProperties.EditTableProperties(table, true))
			{
				paragraph.ColumnHeaders = table.ColumnHeaders;
				paragraph.RowHeaders = table.RowHeaders;
				paragraph.Columns = table.ColumnCount;
				paragraph.Rows = table.RowCount;
				paragraph.AltMode = table.AltMode;
				paragraph.Pivot = table.Pivot;
				paragraph.BulletStyle = table.BulletStyle;
				paragraph.BulletColor = table.BulletColor;
				paragraph.SortStyle = table.SortStyle;
				return true;
			}
			else
				return false;
		}

		public override string HelpFile
		{
			get
			{
				return HelpFileHelper;
			}
		}

		/// <summary>
		/// Built from the executing assembly's folder and name. For example,
		/// NGPluginParagraphTable.dll in folder D gives D\NGPluginParagraphTable.chm.
		/// </summary>
		public static string HelpFileHelper
		{
			get
			{
				return System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
					Assembly.GetExecutingAssembly().GetName().Name + ".chm"
				);
			}
		}

		protected override string LanguageResourceDictionaryURL
		{
			get
			{
				return "classes/plugins/ngpluginparagraph/ngpluginparagraphtable/language/langtable.xml";
			}
		}

		public override string InitialVersion
		{
			get
			{
				return "1.0";
			}
		}

		// ################################################################################
		#endregion NGPLUGINFACTORYPARAGRAPH
		// ################################################################################



	}
}
