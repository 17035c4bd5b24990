/*
 * Represents one object a coupon applies to. It holds either a stored UID, class and caption, or a
 * live linked object whose UID and class take precedence over the stored ones. When an object is
 * linked, the item listens to its PropertyChanged and rebuilds the caption when its caption or id
 * changes; it stops listening to the previous object. Items serialize as an item element with four
 * children and can be cloned, compared and reset.
 */
using System.Xml;
using System.ComponentModel;
using ZalvaRo;

namespace ZalvaRo
{
	public class NGShopCouponItem : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;


		public const string NodeItem = "item";

		private const string NodeCaption = "caption";
		private const string NodeObjectClass = "objectclass";
		private const string NodeObjectUID = "objectuid";
		private const string NodeIncludeChildren = "includechildren";
		private string objectUID;
		private string objectClass;
		private NGObject.LoadStates loadstate;
		private NGObjectNamed item;
		private bool includeChildren;
		private string caption = "";

		public string ObjectUID
		{
			get
			{
				// A linked object overrides the stored UID. Setting a different UID clears the
				// link field directly.
				return item != null ? item.ObjectUID : objectUID;
			}
			set
			{
				if (objectUID != value)
				{
					objectUID = value;
					item = null;
					OnPropertyChanged("ObjectUID");
				}
			}
		}

		public bool IncludeChildren
		{
			get
			{
				return includeChildren;
			}
			set
			{
				if (includeChildren != value)
				{
					includeChildren = value;
					OnPropertyChanged("IncludeChildren");
				}
			}
		}

		public string ObjectClass
		{
			get
			{
				// A linked object overrides the stored class name, and setting the class does not
				// remove the link.
				return item != null ? item.ObjectClass : objectClass;
			}
			set
			{
				if (objectClass != value)
				{
					objectClass = value;
					OnPropertyChanged("ObjectClass");
				}
			}
		}

		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				if (caption != value)
				{
					caption = value;
					OnPropertyChanged("Caption");
				}
			}
		}

		public NGObject.LoadStates LoadState
		{
			get
			{
				return loadstate;
			}
			// Unlike the other setters, this one raises a change even when the value is the same.
			set
			{
				loadstate = value;
				OnPropertyChanged("LoadState");
			}
		}

		public NGObjectNamed Item
		{
			get
			{
				return item;
			}
			// The handler is detached from the old object before the swap, so that object's later
			// changes no longer reach this item.
			set
			{
				// Unregister events
				if (item != null) item.PropertyChanged -= HandlePropertyChanged;
				
				// Do assignment
				item = value;

				// Update caption
				UpdateCaption();

				// Register events
				if (item != null) item.PropertyChanged += HandlePropertyChanged;
			}
		}

		private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Caption" || e.PropertyName == "Id")
			{
				UpdateCaption();
			}
		}



		/// <summary>
		/// Takes the linked object's caption and adds a product's non-empty Id, e.g. caption Shirt
		/// with Id S1 gives Shirt (S1). With no link, the caption stays as it is.
		/// </summary>
		public void UpdateCaption()
		{
			if (item != null)
			{
				string updatedCaption = item.Caption;
				if (item is NGProduct)
				{
					NGProduct itemAsProduct = (NGProduct)item;
					if (itemAsProduct.Id != "")
					{
						updatedCaption += " (" + itemAsProduct.Id + ")";
					}
				}
				
				Caption = updatedCaption;
			}
		}



		/// <summary>
		/// Each constructor runs Clear first through this(). Most then set fields directly, so they
		/// raise no change events.
		/// </summary>
		public NGShopCouponItem()
		{
			Clear();
		}

		public NGShopCouponItem(string objectUID, string caption, string objectClass)
			: this()
		{
			this.objectUID = objectUID;
			this.caption = caption;
			this.objectClass = objectClass;
		}

		public NGShopCouponItem(NGShopCouponItemClipboard item)
			: this()
		{
			objectUID = item.ObjectUID;
			caption = item.Caption;
			includeChildren = item.IncludeChildren;
			objectClass = item.ObjectClass;
		}

		/// <summary>
		/// Caption is set before linking, and Item then rebuilds it from the object. The load state
		/// is marked normal.
		/// </summary>
		public NGShopCouponItem(NGObjectNamed item)
			: this()
		{
			Caption = item.Caption;
			Item = item;
			loadstate = NGObject.LoadStates.Normal;
		}

		public NGShopCouponItem(XmlElement nodeItem)
			: this()
		{
			ParseXml(nodeItem);
		}

		/// <summary>
		/// Clear does not reset Caption, so a missing caption element keeps the current caption.
		/// Unknown elements are ignored.
		/// </summary>
		private void ParseXml(XmlElement nodeItem)
		{
			Clear();
			foreach (XmlElement xmlItem in nodeItem.ChildNodes)
			{
				if (xmlItem.Name == NodeCaption) Caption = xmlItem.InnerText;
				if (xmlItem.Name == NodeObjectClass) ObjectClass = xmlItem.InnerText;
				if (xmlItem.Name == NodeObjectUID) ObjectUID = xmlItem.InnerText;
				if (xmlItem.Name == NodeIncludeChildren) IncludeChildren = NG.StringToBool(xmlItem.InnerText);
			}
		}

		/// <summary>
		/// Writes the effective UID and class, which come from the linked object when there is one.
		/// </summary>
		internal void ToXml(XmlElement nodeItems)
		{
			XmlElement nodeItem = NGRest.AddElement(nodeItems, NodeItem);
			NGRest.AddElement(nodeItem, NodeCaption, Caption);
			NGRest.AddElement(nodeItem, NodeObjectClass, ObjectClass);
			NGRest.AddElement(nodeItem, NodeObjectUID, ObjectUID);
			NGRest.AddElement(nodeItem, NodeIncludeChildren, IncludeChildren);
		}

		/// <summary>
		/// Compares only the four serialized values; load state and the linked object are not
		/// compared.
		/// </summary>
		internal bool IsEqual(object otherObject)
		{
			NGShopCouponItem otherItem = otherObject as NGShopCouponItem;
			if (otherItem == null) return false;

			if (otherItem.ObjectUID != ObjectUID) return false;
			if (otherItem.ObjectClass != ObjectClass) return false;
			if (otherItem.Caption != Caption) return false;
			if (otherItem.IncludeChildren != IncludeChildren) return false;

			return true;
		}



		public NGShopCouponItem Clone()
		{
			NGShopCouponItem clone = new NGShopCouponItem();
			CloneTo(clone);
			return clone;
		}

		/// <summary>
		/// Copies effective values into the clone's stored fields. Setting ObjectUID clears any
		/// link, so the clone has no linked object.
		/// </summary>
		public void CloneTo(NGShopCouponItem clone)
		{
			clone.ObjectUID = ObjectUID;
			clone.ObjectClass = ObjectClass;
			clone.Caption = Caption;
			clone.IncludeChildren = IncludeChildren;
		}

		/// <summary>
		/// Caption is not reset here.
		/// </summary>
		public void Clear()
		{
			ObjectUID = "";
			ObjectClass = "";
			LoadState = NGObject.LoadStates.NotInitialized;
			Item = null;
			IncludeChildren = false;
		}

		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
