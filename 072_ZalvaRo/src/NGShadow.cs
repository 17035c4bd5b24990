/*
 * Holds a shadow's opacity, offset, blur and compass direction. It converts to and from a
 * space-separated string in the order offset, blur, opacity, direction.
 */
using System;

namespace ZalvaRo
{
	public struct NGShadow : IEquatable<NGShadow>
	{
		public enum Directions
		{
			N,
			NE,
			E,
			SE,
			S,
			SW,
			W,
			NW
		} 

		public int Opacity;
		public int Offset;
		public int Blur;
		public Directions Direction;

		public NGShadow(int opacity, int offset, int blur, Directions direction)
		{
			Opacity = opacity;
			Offset = offset;
			Blur = blur;
			Direction = direction;
		}

		/// <summary>
		/// Example: "3 5 40 SE" gives Offset 3, Blur 5, Opacity 40, Direction SE. Any part count
		/// other than four, or an exception while parsing, falls back to opacity 0, offset 3, blur
		/// 3 and SE.
		/// </summary>
		public NGShadow(string data)
		{
			string[] parts = data.Split(' ');
			try
			{
				if (parts.Length == 4)
				{
					Offset = NG.StringToInt(parts[0]);
					Blur = NG.StringToInt(parts[1]);
					Opacity = NG.StringToInt(parts[2]);
					Direction = NG.StringToEnum<Directions>(parts[3], Directions.SE);
				}
				else
				{
					Opacity = 0;
					Offset = 3;
					Blur = 3;
					Direction = Directions.SE;
				}
			}
			catch(Exception)
			{
				Opacity = 0;
				Offset = 3;
				Blur = 3;
				Direction = Directions.SE;
			}
		}

		public bool Equals(NGShadow other)
		{
			if (Opacity != other.Opacity) return false;
			if (Offset != other.Offset) return false;
			if (Blur != other.Blur) return false;
			if (Direction != other.Direction) return false;
			return true;
		}

		public override string ToString()
		{
			return String.Format("{0} {1} {2} {3}", Offset, Blur, Opacity, NG.EnumToString(Direction));
		}
	}
}
