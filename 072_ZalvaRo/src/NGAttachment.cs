/*
 * Holds an attachment entry made of an object UID and an optional display name, and raises
 * PropertyChanged whenever a property is set to a new value. It is filled from a LINQ to XML
 * element through ParseXml or from a DOM element through the private DOM parser, and it is written
 * back in either form. Both writers always emit objectuid but leave out displayname when it is
 * empty.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace ZalvaRo
{
	public class NGAttachment: INotifyPropertyChanged
	{
		internal const string NodeAttachment = "attachment";
		internal const string NodeCaption = "caption";
		internal const string NodeObjectUID = "objectuid";
		internal const string NodeDisplayName = "displayname";

		#region Properties
		public event PropertyChangedEventHandler PropertyChanged;

		private string displayName;

		public string DisplayName
		{
			get { return displayName; }
			set
			{
				if(displayName != value)
				{
					displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		private string objectUID;

		public string ObjectUID
		{
			get { return objectUID; }
			set
			{
				if(objectUID != value)
				{
					objectUID = value;
					OnPropertyChanged("ObjectUID");
					// Bindings on DisplayName are also told to re-read it whenever the UID
					// changes, although the display name field itself is not touched.
					OnPropertyChanged("DisplayName");
				}
			}
		}

		private NGObject.LoadStates loadState;

		public NGObject.LoadStates LoadState
		{
			get { return loadState; }
			set
			{
				if(loadState != value)
				{
					loadState = value;
					OnPropertyChanged("LoadState");
				}
			}
		}

		#endregion

		#region Construction

		public NGAttachment()
		{
			DisplayName = "";
			ObjectUID = "";
			loadState = NGObject.LoadStates.NotInitialized;
		}

		/// <summary>
		/// Chains to the default constructor so every field starts initialized before the XML is
		/// applied.
		/// </summary>
		public NGAttachment(XElement root):
			this()
		{
			ParseXml(root);
		}

		public NGAttachment(System.Xml.XmlElement root)
		{
			ParseDomXml(root);
		}
		#endregion

		#region public Methods
		public void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		internal void ParseXml(XElement root)
		{
			// An empty-string fallback is passed to SafeValue for each child element read here.
			DisplayName = root.Element(NodeDisplayName).SafeValue("");
			ObjectUID = root.Element(NodeObjectUID).SafeValue("");
		}

		private void ParseDomXml(System.Xml.XmlElement root)
		{
			// Every child node must be an element, because the loop casts each one to XmlElement.
			// Other names are ignored, and a repeated name leaves the last one's text in place.
			foreach(System.Xml.XmlElement child in root.ChildNodes)
			{
				if(child.Name == NodeObjectUID)
					ObjectUID = child.InnerText;
				if(child.Name == NodeDisplayName)
					DisplayName = child.InnerText;
			}
		}

		internal XElement toXml()
		{
			XElement childNode = new XElement(NodeAttachment);
			childNode.Add(new XElement(NodeObjectUID, ObjectUID));
			if(DisplayName != "")
				childNode.Add(new XElement(NodeDisplayName, DisplayName));
			return childNode;
		}

		internal void ToDomXml(System.Xml.XmlElement node)
		{
			System.Xml.XmlElement childNode = NGRest.AddElement(node, NodeAttachment);
			NGRest.AddElement(childNode, NodeObjectUID, ObjectUID);
			if (DisplayName != "")
				NGRest.AddElement(childNode, NodeDisplayName, DisplayName);
		}
		#endregion
	}
}
