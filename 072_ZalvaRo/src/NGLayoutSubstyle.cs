/*
 * Describes one substyle whose preview file names are combined with its Path each time they are
 * read. DependencyOverrides is created in the constructor and cannot be replaced from outside.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGLayoutSubstyle
	{
		public string Id { get; set; }
		public string Caption { get; set; }
		public string Preview { get; set; }
		public string PreviewBig { get; set; }
		public string Path { get; set; }
		public string PreviewPath { 
			get { return NG.CombinePathsUnix(Path, Preview); }
		}
		public string PreviewBigPath
		{
			get { return NG.CombinePathsUnix(Path, PreviewBig); }
		}
		public List<NGDependency> DependencyOverrides { get; private set; }

		public NGLayoutSubstyle()
		{
			DependencyOverrides = new List<NGDependency>();
			Id = "";
			Caption = "";
			Preview = "";
			PreviewBig = "";
			Path = "";
		}

	}
}
