/*
 * Describes one product field offered on the search screen: its caption, internal name, type,
 * width, visibility flags and the cell type that chooses its templates. The entered Value, the
 * upper bound ValueTo and the Copy flag raise PropertyChanged so that bound controls refresh. The
 * other properties do not notify, so they must be set before the object is bound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalvaRo.UI {
	public class WindowSearchProductsCriteria : INotifyPropertyChanged {

		public string Caption { get; set; } = "";

		/// <summary>
		/// The leading underscore turns the first letter into a WPF access key, so the caption
		/// "Price" becomes "_Price:" and Alt+P focuses the field. This property is computed and
		/// raises no change notification.
		/// </summary>
		public string CaptionWithColonAndShortcut { get { return "_" + Caption + ":"; } }

		public string Name { get; set; } = "";

		public string Domain { get; set; } = "";

		public NGProperty.PropertyTypes PropertyType { get; set; } = NGProperty.PropertyTypes.TypeText;

		public int Width { get; set; } = 100;

		public string DefaultValue { get; set; }

		public bool ShowInSearch { get; set; }

		public bool ShowInResults { get; set; }

		public bool AllowShowInSearch { get; set; }

		public bool AllowShowInResults { get; set; }

		/// <summary>
		/// WindowSearchProductsTemplateSelectorCriteria appends NG.EnumToString of the value to
		/// "TemplateSearch" to find a resource, so every member needs a matching template resource.
		/// </summary>
		public enum CellTypes {
			TextBox,
			Currency,
			VatRate,
			CheckBox,
			Folder,
			ComboBox,
			Weight,
			Int,
			Amount,
			PackagingUnit,
			ObjectUID,
			DateTime,
			Filename,
			BasePrice,
			BulkPrices,
			ProhibitedCountries,
			ProhibitedShippingMethods,
			BouquetItems,
			AdvancedPropertyBool,
			AdvancedPropertyInt,
			AdvancedPropertyFloat,
			AdvancedPropertySelect,
			AdvancedPropertyPicture,
			AdvancedPropertyPage,
			AdvancedPropertyTopic,
			AdvancedPropertyDownload,
			AdvancedPropertyColor,
			Keywords
		}

		public CellTypes CellType { get; set; }

		public IEnumerable<KeyValuePair<string, string>> ItemsSource { get; set; }

		public IEnumerable<KeyValuePair<string, string>> ItemsSourceWithAll { get; set; }

		public NGAdvancedPropertyDefinition AdvancedPropertyDefinition { get; set; }

		private string value = "";

		/// <summary>
		/// The setter raises PropertyChanged only when the new string differs, so assigning the
		/// current value again triggers no binding update.
		/// </summary>
		public string Value {
			get {
				return value;
			}
			set {
				if(this.value != value) {
					this.value = value;
					OnPropertyChanged("Value");
				}
			}
		}

		private string valueTo = "";

		public string ValueTo {
			get {
				return valueTo;
			}
			set {
				if(this.valueTo != value) {
					this.valueTo = value;
					OnPropertyChanged("ValueTo");
				}
			}
		}

		private bool copy = false;

		public bool Copy {
			get {
				return copy;
			}
			set {
				if(copy != value) {
					copy = value;
					OnPropertyChanged("Copy");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The null check keeps the call from throwing when no handler is attached yet.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

	}

}
