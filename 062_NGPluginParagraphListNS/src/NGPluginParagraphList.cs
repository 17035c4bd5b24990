using System;
using System.Collections.Generic;
using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;

namespace NGPluginParagraphListNS
{
	/// <summary>
	/// Der ist der Absatz in der Implementation des Plugins. Dies ist ein NGPluginParagraph,
	/// welches eine Liste von HTML-Einträgen enthält.
	/// </summary>
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphList : NGPluginParagraph
	{
		public const string DomainParagraphList = "paragraphlist";

		/// <summary>
		/// Erzeugt einen neuen NGPluginParagraph.
		/// </summary>
		public NGPluginParagraphList()
			: base()
		{
			this.PluginName = "NGPluginParagraphList";
			
			this.Items = new List<string>();
			this.PluginStyle = "default";

			// The default icon colour used for new paragraphs differs from the fallback used when
			// a stored web colour cannot be parsed.
			this.ColorIcon = Color.FromRgb(85,85,85);

			this.Ordered = false;
		}

		/// <summary>
		/// Gets or sets the list items.
		/// </summary>
		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphList,
		Localized = true, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
		public List<string> Items { get; set; }

		[NGObjectMappedProperty("pluginstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphList)]    
		public string PluginStyle { get; set; }

		[NGObjectMappedProperty("ordered", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphList)]
		public bool Ordered { get; set; }

		public Color ColorIcon { get;set; }

		/// <summary>
		/// The colour is persisted as a web colour string, while ColorIcon itself carries no
		/// mapping attribute, so only this property reaches storage.
		/// </summary>
		[NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphList)]    
		public string ColorValueIcon
		{
			get {
				return NGColor.ConvertRGBToWebColor(this.ColorIcon);
		}
			set {
				// An unreadable stored value falls back to RGB 48,48,48, not to the constructor
				// default.
				this.ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(48,48,48));
	}
		}

		/// <summary>
		/// Erzeugt einen flachen Klon / shallow copy of this object.
		/// </summary>
		/// <returns>Liefert eine flache Kopie des NGPluginParagraph als NGObjectMapped</returns>
		public override NGObjectMapped Clone()
		{
			NGPluginParagraphList objectMapped = new NGPluginParagraphList();
			// The copy is shallow, so the clone may share the Items list with this paragraph; give
			// each its own list before mutating one of them in place.
			this.CloneTo(objectMapped);

			return objectMapped;


		}

		/// <summary>
		/// Liefert die Vorschau des Plugins.
		/// </summary>
		public override FrameworkElement CreatePreview()
		{

			Preview preview = new Preview();
			// The preview binds to PreviewData, which the editor sets to the item count, so the
			// preview only refreshes once that property changes.
			Binding binding = new Binding("PreviewData");
			binding.Source = this;

			// Assign the binding to the placeholder
			preview.SetBinding(Preview.PreviewDataProperty, binding);

			return preview;
		}

		/// <summary>
		/// Returns an IDataObject with the raw data provided by this plugin.
		/// Contained data is plugin dependent.
		/// Example: A plugin representing a collage might 
		/// return a string containing coordinates or a list of UIElements
		/// representing several items inside the plugin.
		/// May return null if no suitable data is available at the moment.
		/// </summary>
		/// <returns>the raw data</returns>
		public override System.Windows.IDataObject GetRelatedData()
		{
			DataObject ret = new DataObject();
			// The items are copied into a new list so the drag data does not change when this
			// paragraph is edited later.
			List<string> lst = new List<string>();
			lst.AddRange(Items);
			ret.SetData("NGHTMLList", lst);
			return ret;
		}

		/// <summary>
		/// Must overwrite method if other plugins may be dropped into this plugin.
		/// The parameter contains either a string or a list of objects
		/// representing a selection of one or more plugins.
		/// As a testing flag to easily check if usable data arrived you can use
		/// the GetData(string format) method with a String.Empty parameter:
		/// if (passedData.GetDataPresent(System.String.Empty)
		/// Check the passedData content to decide if data is usable and if use it.
		/// Use ApplyDraggedData(IDataObject passedData from within PluginViewer.
		/// See the plugin manual for details.
		/// </summary>
		public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
		{
			// If the data is absent or not a List of strings the paragraph stays unchanged; a null
			// draggedObject would throw here.
			List<string> lst = draggedObject.GetData("NGHTMLList") as List<string>;
			if (lst != null) {
				// Replaces the list instead of appending, so a drop overwrites all existing items.
				Items = new List<string>();
				Items.AddRange(lst);
			}
		}
	}

	public class ListItemHTML:INotifyPropertyChanged
	{
		public string HTML
		{	
			get { return html;}
			// Clearing plainText makes PlainText rebuild from the new HTML on next access; the
			// constructor sets the field directly and raises no event.
			set { html = value; plainText = null; OnPropertyChanged("HTML"); OnPropertyChanged("PlainText");}
		}

		private string plainText;
		public string PlainText
		{	
			get { 
				if (plainText == null) {
					// The result is cached, so repeated sorts convert each item's HTML only once.
					plainText = HTMLSerializer.HTMLToPlainText(html);
				}
				return plainText;}
		}
		
		private string html = string.Empty;

		public ListItemHTML(string html)
		{
			this.html = html;
		}
		
		// INotifyPropertyChanged implementation
		public event PropertyChangedEventHandler PropertyChanged;		
		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Sorts by the plain text of the items rather than their HTML markup, so tags do not
		/// affect the order. Both items must be non-null.
		/// </summary>
		public class ComparerAlpha:IComparer<ListItemHTML>
		{
			bool descending;
			public int Compare(ListItemHTML x, ListItemHTML y)
			{
							if (descending)
					return y.PlainText.CompareTo(x.PlainText);
				else
					return x.PlainText.CompareTo(y.PlainText);
			}
			public ComparerAlpha(bool descending)
			{
				this.descending = descending;
			}
		}
	}
	
}
