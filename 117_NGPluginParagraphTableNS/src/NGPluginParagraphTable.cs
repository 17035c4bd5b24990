/*
 * Holds a table paragraph's data, which the host persists through NGObjectMapped attributes under
 * the "paragraphtable" domain. Table-wide settings are single values. Cells form a dictionary
 * keyed "column:row" by the editor, and the width and three column flags are parallel lists
 * indexed by column. Enum and colour values are stored through string properties that convert on
 * every read and write, with a default for bad input. The constructor sets up a 3 by 3 table whose
 * lists already hold one entry per column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Controls;
using Brushes = System.Windows.Media.Brushes;
using Brush = System.Windows.Media.Brush;
using System.Windows.Data;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTableNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphTable : NGPluginParagraph
	{
		public enum AltModes
		{
			None,
			Row,
			Column
		}

        /// <summary>
        /// Domain shared by every mapped property below.
        /// </summary>
        public const string DomainParagraphTable = "paragraphtable";

		#region INSTANCE VARIABLES
		/// <summary>
		/// Not mapped itself; AltmodeVerbose persists it as a string.
		/// </summary>
		public AltModes AltMode { get; set; }

		[NGObjectMappedProperty("altmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTable)]
		public string AltmodeVerbose {
			get {
				return NG.EnumToString(AltMode);
			}
			set {
				// None is passed as the fallback when the string does not convert.
				AltMode = NG.StringToEnum(value, AltModes.None);
			}
		}

		public System.Windows.Media.Color BulletColor { get; set; }

		[NGObjectMappedProperty("bulletcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTable)]
		public string BulletColorVerbose
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(BulletColor);
			}
			set
			{
				// Uses the constructor's default colour as the fallback for the conversion.
				BulletColor = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(0x4F, 0x81, 0xBD));
			}
		}

		[NGObjectMappedProperty("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTable)]
		public string BulletStyle { get; set; }

		[NGObjectMappedProperty("sortstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTable)]
		public string SortStyle { get; set; }

		[NGObjectMappedProperty("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTable)]
		public int Columns { get; set; }

		[NGObjectMappedProperty("rows", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTable)]
		public int Rows { get; set; }
        
		/// <summary>
		/// Keys are "column:row" strings, and the editor adds only non-empty cells. This is the
		/// only property marked Localized.
		/// </summary>
		[NGObjectMappedProperty("cells", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTable, Localized = true, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary)]
		public Dictionary<string, string> Cells { get; set; }

		/// <summary>
		/// Holds one offset from -3 to 3 per column, where 0 means Default width;
		/// ColumnDefinitionEx converts these offsets.
		/// </summary>
		[NGObjectMappedProperty("columnwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTable, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
		public List<int> ColumnWidth { get; set; }

		[NGObjectMappedProperty("columnsortable", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTable, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
		public List<bool> ColumnSortable { get; set; }

        [NGObjectMappedProperty("columnfilterable", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTable, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<bool> ColumnFilterable { get; set; }

        [NGObjectMappedProperty("columnsearchable", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTable, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<bool> ColumnSearchable { get; set; }

        [NGObjectMappedProperty("columnheaders", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTable)]
		public bool ColumnHeaders { get; set; }

		[NGObjectMappedProperty("rowheaders", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTable)]
		public bool RowHeaders { get; set; }

		[NGObjectMappedProperty("pivot", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTable)]
		public bool Pivot { get; set; }
		#endregion

		#region CONSTRUCTORS
		public NGPluginParagraphTable()
			 : base()
        {
			this.PluginName = "NGPluginParagraphTable";
			// Columns must be set before the loop below, which adds one entry to each list per
			// column.
			this.Columns = 3;
			this.Rows = 3;
			this.ColumnHeaders = false;
			this.RowHeaders = false;
			this.Cells = new Dictionary<string, string>();
			this.ColumnWidth = new List<int>();
			this.ColumnSortable = new List<bool>();
            this.ColumnFilterable = new List<bool>();
            this.ColumnSearchable = new List<bool>();
            this.AltMode = AltModes.None;
			this.Pivot = false;
			this.BulletStyle = "default";
			this.SortStyle = "default";
			this.BulletColor = System.Windows.Media.Color.FromRgb(0x4F, 0x81, 0xBD);
			for (int i = 0; i < Columns; i++)  {
                // 0 is the Default width offset, and the three flags start false.
                ColumnWidth.Add(0);
                ColumnSortable.Add(false);
                ColumnFilterable.Add(false);
                ColumnSearchable.Add(false);
            }

            
		}
		#endregion

        /// <summary>
        /// Creates a default instance and lets CloneTo overwrite its values from this one.
        /// </summary>
        public override NGObjectMapped Clone()
		{
			NGPluginParagraphTable result = new NGPluginParagraphTable();
			CloneTo(result);
			return result;
		}
		#region OVERRIDDEN
		public override FrameworkElement CreatePreview()
		{
			Preview result = new Preview();
			// Binds the preview to this paragraph's PreviewData, which ReadFromControls in the
			// editor fills.
			Binding binding = new Binding("PreviewData");
			binding.Source = this;
            result.SetBinding(Preview.PreviewDataProperty, binding);
			return result;
		}
		#endregion

	}

}
