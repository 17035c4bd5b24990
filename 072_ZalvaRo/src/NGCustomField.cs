/*
 * Describes one extra customer or order field through four properties that each raise
 * PropertyChanged on a real change, and reads or writes the field as one XML element that carries
 * all four as attributes. The default constructor gives a new field a fresh id starting with "w",
 * an empty caption, the Text type and no mandatory flag. The XElement constructor runs that first,
 * then ParseXml overwrites every property, the id included. Clone builds a default field and lets
 * CloneTo copy all four values into it.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace ZalvaRo
{
	/// <summary>
	/// Definition of one extra customer or order field. Values entered for it are keyed by its
	/// ObjectUID (NGShopCustomer.CustomFields, NGShopOrderCustomField), so the id is created with the
	/// field and kept by Clone.
	/// </summary>
	public class NGCustomField : INotifyPropertyChanged
	{
		public enum FieldTypes
		{
			Text = 0,
			TextArea = 1,
			CheckBox = 2,
			Info = 3
		}

		internal const string NodeCustomField = "customfield";
		private const string NodeObjectUID = "objectuid";
		private const string NodeCaption = "caption";
		private const string NodeFieldType = "fieldtype";
		private const string NodeMandatory = "mandatory";

		private string objectUID;
		/// <summary>
		/// The setter compares before assigning, so setting the same value again raises no event;
		/// the other three properties follow the same pattern.
		/// </summary>
		public string ObjectUID { get { return objectUID; } set { if (objectUID != value) { objectUID = value; OnPropertyChanged("ObjectUID"); } } }

		private string caption;
		public string Caption { get { return caption; } set { if (caption != value) { caption = value; OnPropertyChanged("Caption"); } } }

		private bool mandatory;
		public bool Mandatory { get { return mandatory; } set { if (mandatory != value) { mandatory = value; OnPropertyChanged("Mandatory"); } } }

		private FieldTypes fieldType;
		public FieldTypes FieldType { get { return fieldType; } set { if (fieldType != value) { fieldType = value; OnPropertyChanged("FieldType"); } } }

		public NGCustomField()
		{
			this.objectUID = "w" + NG.CreateLocalUIDShort();
			this.caption = "";
			this.mandatory = false;
			this.fieldType = FieldTypes.Text;
		}

		public NGCustomField(XElement element)
			: this()
		{
			this.ParseXml(element);
		}

		/// <summary>
		/// Same layout as NGShopOrderCustomField, without the value: everything travels as
		/// attributes of one "customfield" element.
		/// </summary>
		public XElement ToXml()
		{
			return new XElement(NodeCustomField,
				new XAttribute(NodeObjectUID, this.ObjectUID),
				new XAttribute(NodeCaption, this.Caption),
				new XAttribute(NodeFieldType, NG.EnumToString(this.FieldType)),
				new XAttribute(NodeMandatory, NG.BoolToString(this.Mandatory)));
		}

		public void ParseXml(XElement element)
		{
			// A missing objectuid attribute leaves the id empty, replacing the one the constructor
			// generated.
			this.ObjectUID = element.SafeAttribute(NodeObjectUID, "");
			this.Caption = element.SafeAttribute(NodeCaption, "");
			// A missing or unrecognised fieldtype text falls back to Text.
			this.FieldType = NG.StringToEnum(element.SafeAttribute(NodeFieldType, ""), FieldTypes.Text);
			this.Mandatory = element.SafeAttribute(NodeMandatory, false);
		}

		public void CloneTo(NGCustomField other)
		{
			other.ObjectUID = this.ObjectUID;
			other.Caption = this.Caption;
			other.Mandatory = this.Mandatory;
			other.FieldType = this.FieldType;
		}

		public NGCustomField Clone()
		{
			// The id generated here is replaced in CloneTo, so the copy ends up with this field's
			// id.
			NGCustomField result = new NGCustomField();
			this.CloneTo(result);
			return result;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// With no subscribers the event is null and nothing is raised.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
