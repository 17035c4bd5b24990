/*
 * Holds one custom field of a shop order. Its entered value is stored as element text, while its
 * UID, caption, field type and mandatory flag are stored as attributes of that same element. Clear
 * sets the defaults, and both the constructor and ParseXml start from it. Every setter raises
 * PropertyChanged only when the value actually changes, and IsEqual, CloneTo and Clone work
 * property by property, so a fresh clone compares equal to its source.
 */
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
	public class NGShopOrderCustomField: INotifyPropertyChanged
	{
		private const string NodeCaption = "caption";
		private const string NodeMandatory = "mandatory";
		private const string NodeFieldType = "fieldtype";
		private const string NodeObjectUID = "objectuid";
		internal const string NodeCustomField = "customfield";

		#region Properties

		public event PropertyChangedEventHandler PropertyChanged;


			private string objectUID;

			public string ObjectUID
			{
			get { return objectUID; }
			set
			{
					if (objectUID != value)
					{
						objectUID = value;
						OnPropertyChanged("ObjectUID");
					}
				}
			}

		private string caption;

		public string Caption
		{
			get { return caption; }
			set
			{
				if(caption != value)
				{
					caption = value;
					OnPropertyChanged("Caption");
				}
			}
		}

		private bool mandatory;

		public bool Mandatory
		{
			get { return mandatory; }
			set
			{
				if(mandatory != value)
				{
					mandatory = value;
					OnPropertyChanged("Mandatory");
				}
			}
		}

		private string value;

		public string Value
		{
			get { return value; }
			set
			{
				// The field shares its name with the setter's implicit parameter, so this.value is
				// needed to reach the stored field. Without it the comparison would test the
				// parameter against itself.
				if(this.value != value)
				{
					this.value = value;
					OnPropertyChanged("Value");
				}
			}
		}

		private NGCustomField.FieldTypes fieldType;

		public NGCustomField.FieldTypes FieldType
		{
			get { return fieldType; }
			set
			{
				if(fieldType != value)
				{
					fieldType = value;
					OnPropertyChanged("FieldType");
				}
			}
		}
		#endregion

		#region Construction

		private void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Stellt sicher, dass alle Felder auf ihrem Ausgangswert stehen.
		/// </summary>
		public void Clear()
		{
			// Each reset goes through the property setter, so subscribers get a notification for
			// every field that differed from its default.
			ObjectUID = "";
			Caption = "";
			Mandatory = false;
			FieldType = NGCustomField.FieldTypes.Text;
			Value = "";
			ObjectUID = "";
		}


		public bool IsEqual(NGShopOrderCustomField other)
		{
			if(other == null)
				return false;
			// Strings are compared with !=, which compares contents, so a null caption counts as
			// different from an empty one.
			if(other.ObjectUID != this.ObjectUID)
				return false;
			if(other.Caption != this.Caption)
				return false;
			if(other.Mandatory != this.Mandatory)
				return false;
			if(other.FieldType != this.FieldType)
				return false;
			if(other.Value != this.Value)
				return false;
			if(other.ObjectUID != ObjectUID)
				return false;
			return true;
		}

		/// <summary>
		/// Standard-Konstruktor. Stellt sicher, das alle Felder einen initialen Wert haben.
		/// </summary>
		public NGShopOrderCustomField()
		{
			Clear();
		}
		#endregion

		#region Xml

		public void ToXml(XmlElement parentNode)
		{
			// The layout written here, with text plus attributes on one element, is the layout
			// ParseXml reads back.
			XmlElement node = NGRest.AddElement(parentNode, NodeCustomField, Value);
			NGRest.AddAttribute(node, NodeObjectUID, ObjectUID);
			NGRest.AddAttribute(node, NodeCaption, Caption);
			NGRest.AddAttribute(node, NodeFieldType, NG.EnumToString(FieldType));
			NGRest.AddAttribute(node, NodeMandatory, NG.BoolToString(Mandatory));
		}

		/// <summary>
		/// Liest das angegebene XML ein und parst es in die lokalen Variablen.
		/// </summary>
		public void ParseXml(XmlElement rootNode)
		{
			// Clearing first means any attribute missing from the input leaves its default: empty
			// UID and caption, type Text, not mandatory.
			Clear();
			Value = rootNode.InnerText;
			if(rootNode.HasAttribute(NodeObjectUID))
				ObjectUID = rootNode.GetAttribute(NodeObjectUID);
			if(rootNode.HasAttribute(NodeCaption))
				Caption = rootNode.GetAttribute(NodeCaption);
			if(rootNode.HasAttribute(NodeFieldType))
				FieldType = NG.StringToEnum<NGCustomField.FieldTypes>(rootNode.GetAttribute(NodeFieldType), NGCustomField.FieldTypes.Text);
			if(rootNode.HasAttribute(NodeMandatory))
				Mandatory = NG.StringToBool(rootNode.GetAttribute(NodeMandatory));
		}
		#endregion

		#region IClone
		public void CloneTo(NGShopOrderCustomField other)
		{
			// Writing through the target's setters means the target raises PropertyChanged only
			// for fields that differ from this instance.
			other.ObjectUID = ObjectUID;
			other.Caption = Caption;
			other.Mandatory = Mandatory;
			other.FieldType = FieldType;
			other.Value = Value;
			other.ObjectUID = ObjectUID;
		}

		public NGShopOrderCustomField Clone()
		{
			NGShopOrderCustomField newInstance = new NGShopOrderCustomField();
			CloneTo(newInstance);
			return newInstance;
		}
		#endregion
	}
}
