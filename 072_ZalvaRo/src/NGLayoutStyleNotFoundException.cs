/*
 * An exception that carries the ids of a style, its type, a substyle and a palette, though its
 * Message reports only the style id.
 */
using System;

namespace ZalvaRo
{
	public class NGLayoutStyleNotFoundException : Exception
	{
		public string LayoutStyleId { get; set; }
		public string LayoutStyleType { get; set; }
		public string LayoutSubstyleId { get; set; }
		public string PaletteID { get; set; }

		public override string Message
		{
			get
			{
				return string.Format("A part of style {0} was not found on Server", LayoutStyleId);
			}
		}

		public NGLayoutStyleNotFoundException(string layoutStyleId, string layoutStyleType, string layoutSubstyleId, string paletteId)
		{
			LayoutStyleId = layoutStyleId;
			LayoutSubstyleId = layoutSubstyleId;
			LayoutStyleType = layoutStyleType;
			PaletteID = paletteId;
		}

	}
}
