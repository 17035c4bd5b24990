/*
 * Describes a module property whose value is either a color or a picture reference, held as
 * strings. The static factories choose the type, and Clone copies every field into a new instance
 * through CloneTo.
 */
using System.Windows.Media;

namespace ZalvaRo
{
	public class NGDependency
	{
		public enum DependencyTypes
		{
			Color,
			Picture
		} 

		public string Module { get; set; }
		public string Property { get; set; }
		public string Value { get; set; }
		public string Filename { get; set; }
		public DependencyTypes DependencyType { get; set; }

		public NGDependency()
		{
			Property = "";
			Value = "";
			DependencyType = DependencyTypes.Color;
			Filename = "";
			Module = "";
		}

		/// <summary>
		/// Chains to the parameterless constructor, so Filename starts as an empty string; no
		/// factory sets it.
		/// </summary>
		public NGDependency(DependencyTypes dependencyType, string module, string id, string value):this()
		{
			DependencyType = dependencyType;
			Property = id;
			Module = module;
			Value = value;
		}

		public static NGDependency NewColor(string module, string id, string value)
		{
			return new NGDependency(DependencyTypes.Color, module, id, value);
		}

		public static NGDependency NewColor(string module, string id, Color value)
		{
			// The Color is stored in the string form returned by NGColor.ConvertRGBToWebColor.
			return new NGDependency(DependencyTypes.Color, module, id, NGColor.ConvertRGBToWebColor(value));
		}

		public static NGDependency NewPicture(string module, string id, string value)
		{
			return new NGDependency(DependencyTypes.Picture, module, id, value);
		}

		public void CloneTo(NGDependency clone)
		{
			clone.Property = Property;
			clone.Value = Value;
			clone.DependencyType = DependencyType;
			clone.Filename = Filename;
			clone.Module = Module;
		}

		public NGDependency Clone()
		{
			NGDependency clone = new NGDependency();
			CloneTo(clone);
			return clone;
		}
	}

}
