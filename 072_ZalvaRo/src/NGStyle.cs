/*
 * Plain data holders for styles and named style collections; every string property starts as ""
 * rather than null.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGStyle
	{
		public string Caption { get; set;}
		public string Preview { get; set;}
		public string UID { get; set;}

		public NGStyle()
		{
			Caption = "";
			Preview = "";
			UID = "";
		}
	}

	public class NGStyleCollection
	{
		public Dictionary<string,NGStyle> Items { get; set;}
		public string Caption { get; set;}
		public string UID { get; set;}

		public NGStyleCollection()
		{
			// Created empty so callers can add entries at once without a null check.
			Items = new Dictionary<string, NGStyle>();
			Caption = "";
			UID = "";
		}
	}
}
