/*
 * Keeps plugin settings as a string-to-string dictionary and maps it to a pluginsettings element
 * with one setting child per entry, holding the key in an id attribute and the value as text.
 * Typed GetSetting and SetSetting overloads convert bools and ints through NG helpers on the way
 * in and out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZalvaRo
{
	public class NGPaymentPluginSettings : Dictionary<String, String> 
	{
		internal const string NodePluginSettings = "pluginsettings";
		internal const string NodeSetting = "setting";
		internal const string NodeId = "id";

		public NGPaymentPluginSettings()
			: base()
		{
		}

		/// <summary>
		/// root must be the pluginsettings element itself. Clear runs first, so the result holds
		/// only what the XML lists. A repeated id makes Add throw, and a setting without an id
		/// attribute fails on .Value.
		/// </summary>
		public void ParseXml(XElement root)
		{
			this.Clear();
			foreach (XElement node in root.Elements(NodeSetting))
			{
				this.Add(node.Attribute(NodeId).Value, node.Value);
			}
		}

		public XElement ToXml()
		{
			XElement rootNode = new XElement(NodePluginSettings);
			foreach (KeyValuePair<string, string> workingSetting in this)
			{
				rootNode.Add(new XElement(NodeSetting, new XAttribute(NodeId, workingSetting.Key), workingSetting.Value));
			}

			return rootNode;
		}

		/// <summary>
		/// Replaces the contents of other with a copy of these entries; other stays the same
		/// object.
		/// </summary>
		public void CloneTo(NGPaymentPluginSettings other)
		{
			other.Clear();
			foreach (KeyValuePair<string, string> workingSetting in this)
			{
				other.Add(workingSetting.Key, workingSetting.Value);
			}
		}

		public string GetSetting(string id, string defaultValue)
		{
			// The default is returned only when the key is missing; a key that is present is
			// always returned or converted, even when its value is empty.
			if (!this.ContainsKey(id))
			{
				return defaultValue;
			}

			return this[id];
		}

		public bool GetSetting(string id, bool defaultValue)
		{
			if (!this.ContainsKey(id))
			{
				return defaultValue;
			}

			return NG.StringToBool(this[id]);
		}

		public int GetSetting(string id, int defaultValue)
		{
			if (!this.ContainsKey(id))
			{
				return defaultValue;
			}

			return NG.StringToInt(this[id]);
		}

		public void SetSetting(string id, string value)
		{
			// The indexer adds a new key or overwrites an existing one, whereas Add would throw on
			// an existing key.
			this[id] = value;
		}

		public void SetSetting(string id, bool value)
		{
			this[id] = NG.BoolToString(value);
		}

		public void SetSetting(string id, int value)
		{
			this[id] = NG.IntToString(value);
		}
	}
}
