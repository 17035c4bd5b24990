using System;
using System.Windows;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing corner radii. Its text form is either one number for all corners,
	/// e.g. "10", or four numbers in the order top left, top right, bottom left, bottom right,
	/// separated by single spaces. The default value has square corners.
	/// </summary>
	public struct NGRoundedCorners : IEquatable<NGRoundedCorners>
	{
		/// <summary>
		/// False when one radius (All) is used for every corner.
		/// </summary>
		public bool IndividualCorners;
		public int All;
		public int TopLeft;
		public int TopRight;
		public int BottomLeft;
		public int BottomRight;

		/// <summary>
		/// Same radius for all corners.
		/// </summary>
		public NGRoundedCorners(int all)
		{
			IndividualCorners = false;
			All = all;
			TopLeft = all;
			TopRight = all;
			BottomLeft = all;
			BottomRight = all;
		}

		/// <summary>
		/// One radius per corner; All takes the top left radius.
		/// </summary>
		public NGRoundedCorners(int topLeft, int topRight, int bottomLeft, int bottomRight)
		{
			IndividualCorners = true;
			All = topLeft;
			TopLeft = topLeft;
			TopRight = topRight;
			BottomLeft = bottomLeft;
			BottomRight = bottomRight;
		}

		/// <summary>
		/// Parses the text written by ToString. Any other part count falls back to square corners.
		/// </summary>
		public NGRoundedCorners(string data)
			: this(0)
		{
			string[] parts = (data ?? "").Split(' ');
			if (parts.Length == 1)
				this = new NGRoundedCorners(NG.StringToInt(parts[0]));
			else if (parts.Length == 4)
				this = new NGRoundedCorners(NG.StringToInt(parts[0]), NG.StringToInt(parts[1]), NG.StringToInt(parts[2]), NG.StringToInt(parts[3]));
		}

		public CornerRadius ToCornerRadius()
		{
			return new CornerRadius(TopLeft, TopRight, BottomRight, BottomLeft);
		}

		public bool Equals(NGRoundedCorners other)
		{
			if (IndividualCorners != other.IndividualCorners) return false;
			if (All != other.All) return false;
			if (TopLeft != other.TopLeft) return false;
			if (TopRight != other.TopRight) return false;
			if (BottomLeft != other.BottomLeft) return false;
			if (BottomRight != other.BottomRight) return false;
			return true;
		}

		public override string ToString()
		{
			if (IndividualCorners)
				return String.Format("{0} {1} {2} {3}", NG.IntToString(TopLeft), NG.IntToString(TopRight), NG.IntToString(BottomLeft), NG.IntToString(BottomRight));
			return NG.IntToString(All);
		}
	}
}
