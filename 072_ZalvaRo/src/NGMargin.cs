using System;
using System.Windows;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing the four sides of a margin, padding or border width. Its text form is
	/// either one number for all sides, e.g. "10", or four numbers in the order top, right,
	/// bottom, left, separated by single spaces, e.g. "0 10 10 0".
	/// </summary>
	public struct NGMargin : IEquatable<NGMargin>
	{
		/// <summary>
		/// False when one value (All) is used for every side.
		/// </summary>
		public bool IndividualMargins;
		public int All;
		public int Top;
		public int Right;
		public int Bottom;
		public int Left;

		/// <summary>
		/// Same value for all sides.
		/// </summary>
		public NGMargin(int all)
		{
			IndividualMargins = false;
			All = all;
			Top = all;
			Right = all;
			Bottom = all;
			Left = all;
		}

		/// <summary>
		/// One value per side, clockwise from the top; All takes the top value.
		/// </summary>
		public NGMargin(int top, int right, int bottom, int left)
		{
			IndividualMargins = true;
			All = top;
			Top = top;
			Right = right;
			Bottom = bottom;
			Left = left;
		}

		/// <summary>
		/// Parses the text written by ToString. Any other part count falls back to 0 for all sides.
		/// </summary>
		public NGMargin(string data)
			: this(0)
		{
			string[] parts = (data ?? "").Split(' ');
			if (parts.Length == 1)
				this = new NGMargin(NG.StringToInt(parts[0]));
			else if (parts.Length == 4)
				this = new NGMargin(NG.StringToInt(parts[0]), NG.StringToInt(parts[1]), NG.StringToInt(parts[2]), NG.StringToInt(parts[3]));
		}

		/// <summary>
		/// Space taken horizontally, left plus right.
		/// </summary>
		public int TotalWidth
		{
			get { return Left + Right; }
		}

		/// <summary>
		/// Space taken vertically, top plus bottom.
		/// </summary>
		public int TotalHeight
		{
			get { return Top + Bottom; }
		}

		public Thickness ToThickness()
		{
			return new Thickness(Left, Top, Right, Bottom);
		}

		public bool Equals(NGMargin other)
		{
			if (IndividualMargins != other.IndividualMargins) return false;
			if (All != other.All) return false;
			if (Top != other.Top) return false;
			if (Right != other.Right) return false;
			if (Bottom != other.Bottom) return false;
			if (Left != other.Left) return false;
			return true;
		}

		public override string ToString()
		{
			if (IndividualMargins)
				return String.Format("{0} {1} {2} {3}", NG.IntToString(Top), NG.IntToString(Right), NG.IntToString(Bottom), NG.IntToString(Left));
			return NG.IntToString(All);
		}
	}
}
