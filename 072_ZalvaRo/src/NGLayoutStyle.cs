/*
 * Describes a layout style together with its substyles, keyed by id, and its dependencies. The
 * constructor gives every string an empty value and every collection a new empty instance, so none
 * of them starts as null.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGLayoutStyle
	{
		public string Caption { get; set; }
		public string Summary { get; set; }
		public string Id { get; set; }
		public string Preview { get; set; }
		public string Path { get; set; }
		public string LayoutType { get; set; }
		public string InitialVersion { get; set; }
		public string Author { get; set; }
		public bool Responsive { get; set; }
		public string Product { get; set; }
		public Dictionary<string, NGLayoutSubstyle> Substyles { get; set; }
		public List<NGDependency> Dependencies { get; set; }

		public NGLayoutStyle()
		{
			Caption = "";
			Summary = "";
			Preview = "";
			LayoutType = "";
			Id = "";
			Path = "";
			Author = "";
			SelectedPaletteId = "";
			SelectedSubstyleId = "";
			InitialVersion = "";
			Product = "";
			Responsive = false;
			Substyles = new Dictionary<string, NGLayoutSubstyle>();
			Dependencies = new List<NGDependency>();
			// A new style starts NotInitialized with no load error. LoadError can only be set from
			// inside this class.
			LoadError = null;
			LoadState = NGObject.LoadStates.NotInitialized;
		}

		public NGObject.LoadStates LoadState { get; set; }
		public Exception LoadError { get; private set; }
		public string SelectedSubstyleId { get; set; }

		public string SelectedPaletteId { get; set; }

		public string PreviewPath
		{
			get { return NG.CombinePathsUnix(Path, Preview); }
		}
	}
}
