/*
 * Holds one standard topic's caption and object UID, both starting as empty strings. CloneTo
 * copies the two strings onto an existing topic, and Clone uses it to return a separate instance.
 */
using System.Windows.Controls;

namespace ZalvaRo
{
	public class NGStandardTopic
	{
		#region Public properties ..................................................

		public string Caption { get; set; }

		public string ObjectUID { get; set; }

		#endregion

		#region Public constructor ..................................................

		public NGStandardTopic()
		{
			Caption   = "";
			ObjectUID = "";
		}
		#endregion

		#region Public methods ...........................................................

		public void CloneTo(NGStandardTopic other)
		{
			other.Caption = Caption;
			other.ObjectUID = ObjectUID;
		}

		public NGStandardTopic Clone()
		{
			NGStandardTopic clone = new NGStandardTopic();
			CloneTo(clone);
			return clone;
		}
		#endregion
	}
}
