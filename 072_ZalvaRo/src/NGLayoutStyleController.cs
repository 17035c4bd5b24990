/*
 * Loads layout styles from the server as XML and parses them into NGLayoutStyle objects. The
 * public Queue methods track a load state: the first call sets Loading and adds the fetch to the
 * session's tertiary queue. Later calls answer from the cached result or the stored error, or,
 * while loading, queue a task that checks the state again. LoadStylesFromServer reads the style
 * list and keeps entries by product and permission. LoadStyleFromServer reads one style's
 * style.xml to fill its summary, dependencies and substyles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace ZalvaRo
{
	/// <summary>
	/// Caches the style list and shares one recorded error between list loads and single-style
	/// loads.
	/// </summary>
	public class NGLayoutStyleController : NGSettingsController<NGSettingsLayoutStyle>
	{
		#region Internal Constants
		/// <summary>
		/// Element and attribute names read from the server XML.
		/// </summary>
		private const string NodeStyle = "style";
		private const string NodeType = "type";
		private const string NodePreview = "preview";
		private const string NodeSummary = "summary";
		private const string NodeDependencies = "dependencies";
		private const string NodeDependency = "dependency";
		private const string NodeURL = "url";
		private const string NodeId = "id";
		private const string NodeProperty = "property";
		private const string NodeModule = "module";
		private const string NodeFilename = "filename";
		private const string NodeSubstyles = "substyles";
		private const string NodeSubstyle = "substyle";
		private const string NodeCaption = "caption";
		private const string NodePreviewBig = "previewbig";
		private const string NodeAuthor = "author";
		private const string NodeProduct = "product";
		private const string NodeInitalVersion = "initialversion";
		private const string NodeResponisve = "responsive";

		/// <summary>
		/// Fetched from under each style's own path for the detail load.
		/// </summary>
		private const string FilenameStyle = "style.xml";
		#endregion

		#region Properties
		/// <summary>
		/// Set to Loading only by QueueLoadStylesFromServer, then to Normal or Error only by the
		/// queued task's callbacks.
		/// </summary>
		private NGObject.LoadStates loadState = NGObject.LoadStates.NotInitialized;
		private Exception loadError = default(Exception);

		/// <summary>
		/// Replaced as a whole by the parsed result and keyed by style id.
		/// </summary>
		private Dictionary<string, NGLayoutStyle> items = new Dictionary<string, NGLayoutStyle>();
		public Dictionary<string, NGLayoutStyle> Items
		{
			get
			{
				return items;
			}

		}

		public NGObject.LoadStates LoadState
		{
			get
			{
				return loadState;
			}
		}

		public Exception LoadError
		{
			get
			{
				return loadError;
			}
		}

		protected string serverPath = default(string);
		public string ServerPath
		{
			get
			{
				return serverPath;
			}

		}
		#endregion

		#region Constructor

		public NGLayoutStyleController(NGSession session, string serverPath) : base(session)
		{
			this.session = session;
			this.serverPath = serverPath;
		}
		#endregion

		#region Load
		public void QueueLoadStylesFromServer(NGQueuedTask.SuccessDelegate<Dictionary<string, NGLayoutStyle>> success, NGQueuedTask.ErrorDelegate error)
		{
			switch (this.loadState)
			{
				case NGObject.LoadStates.NotInitialized:
					this.loadState = NGObject.LoadStates.Loading;
					// The success callback stores the result before calling success, so later
					// calls take the Normal branch.
					session.TertiaryQueue.Add(new NGQueuedTask<string, Dictionary<string, NGLayoutStyle>>(LoadStylesFromServer, serverPath, delegate (Dictionary<string, NGLayoutStyle> r)
				{
					this.loadState = NGObject.LoadStates.Normal;
					this.items = r;
					if (success != null) success(r);
				}

					, delegate (Exception x)
				{
					this.loadState = NGObject.LoadStates.Error;
					this.loadError = x;
					if (error != null) error(x);
				}

					));
					break;
				case NGObject.LoadStates.Normal:
					if (success != null) success(this.items);
					break;
				case NGObject.LoadStates.Error:
					if (error != null) error(this.loadError);
					break;
				// The added task checks loadState when it runs and reports nothing if the load is
				// still unfinished.
				case NGObject.LoadStates.Loading:
					this.session.TertiaryQueue.Add(new NGSimpleQueuedTask<NGQueuedTask.SuccessDelegate<Dictionary<string, NGLayoutStyle>>, NGQueuedTask.ErrorDelegate>(ReQueueLoadStylesFromServer, success, error));
					break;
			}
		}



		/// <summary>
		/// Uses the same state pattern, but keeps the state on the style itself; a failure still
		/// goes into the controller-wide loadError.
		/// </summary>
		public void QueueLoadStyleFromServer(NGLayoutStyle style, NGQueuedTask.SuccessDelegate<NGLayoutStyle> success, NGQueuedTask.ErrorDelegate error)
		{
			switch (style.LoadState)
			{
				case NGObject.LoadStates.NotInitialized:
					style.LoadState = NGObject.LoadStates.Loading;
					session.TertiaryQueue.Add(new NGQueuedTask<NGLayoutStyle, NGLayoutStyle>(LoadStyleFromServer, style, delegate (NGLayoutStyle r)
				{
					style.LoadState = NGObject.LoadStates.Normal;
					if (success != null) success(r);
				}

					, delegate (Exception x)
				{
					style.LoadState = NGObject.LoadStates.Error;
					this.loadError = x;
					if (error != null) error(x);
				}

					));
					break;
				case NGObject.LoadStates.Normal:
					if (success != null) success(style);
					break;
				case NGObject.LoadStates.Error:
					if (error != null) error(this.loadError);
					break;
				case NGObject.LoadStates.Loading:
					this.session.TertiaryQueue.Add(new NGSimpleQueuedTask<NGLayoutStyle, NGQueuedTask.SuccessDelegate<NGLayoutStyle>, NGQueuedTask.ErrorDelegate>(ReQueueLoadStyleFromServer, style, success, error));
					break;
			}
		}
		#endregion

		#region Load from Server
		private Dictionary<string, NGLayoutStyle> LoadStylesFromServer(string path)
		{
			XDocument stylesList = NG.LoadDocumentFromServer(NG.CombinePathsUnix(session.ServerURL, path));
			return LoadStylesFromXML(stylesList, path);
		}

		private NGLayoutStyle LoadStyleFromServer(NGLayoutStyle style)
		{
			// For example, a style path "styles/a" gives ServerURL/styles/a/style.xml.
			XDocument document = NG.LoadDocumentFromServer(NG.CombinePathsUnix(session.ServerURL, style.Path, FilenameStyle));

			this.LoadStyleFromXML(document, style);

			// Copies the parent's path onto each substyle so its files resolve relative to the
			// style folder.
			foreach (NGLayoutSubstyle substyle in style.Substyles.Values)
			{
				substyle.Path = style.Path;
			}
			return style;


		}


		private void LoadStyleFromXML(XDocument document, NGLayoutStyle style)
		{
			LoadStyleSummaryFromXML(document.Root, style);
		}

		/// <summary>
		/// First() throws if summary, dependencies or substyles is missing, which fails the whole
		/// detail load.
		/// </summary>
		private void LoadStyleSummaryFromXML(XElement root, NGLayoutStyle style)
		{

			style.Summary = root.Descendants(NodeSummary).First().Value;
			LoadDependencies(style.Dependencies, root.Descendants(NodeDependencies).First());
			LoadSubstyles(style.Substyles, root.Descendants(NodeSubstyles).First());
		}

		private void LoadSubstyles(Dictionary<string, NGLayoutSubstyle> substyles, XElement substylesNode)
		{
			// Cleared first so a reload replaces the old entries instead of adding to them.
			substyles.Clear();
			foreach (XElement item in substylesNode.Descendants(NodeSubstyle))
			{
				NGLayoutSubstyle substyle = LoadSubstyle(item);
				// The substyle's own dependencies element becomes its override list.
				LoadDependencies(substyle.DependencyOverrides, item.Descendants(NodeDependencies).First());
				// A repeated substyle id overwrites the earlier entry.
				substyles[substyle.Id] = substyle;
			}
		}

		private NGLayoutSubstyle LoadSubstyle(XElement substyleNode)
		{
			return new NGLayoutSubstyle()
			{
				Id = substyleNode.Attribute(NodeId).Value,
				Caption = substyleNode.Descendants(NodeCaption).First().Value,
				Preview = substyleNode.Descendants(NodePreview).First().Value,
				PreviewBig = substyleNode.Descendants(NodePreviewBig).First().Value,
			};
		}

		private void LoadDependencies(List<NGDependency> dependencies, XElement dependenciesNode)
		{
			dependencies.Clear();
			foreach (XElement item in dependenciesNode.Descendants(NodeDependency))
			{
				dependencies.Add(LoadDependency(item));
			}
		}

		private NGDependency LoadDependency(XElement dependencyNode)
		{
			NGDependency dependency = new NGDependency();
			// Color is passed as the fallback value for the type text.
			dependency.DependencyType = NG.StringToEnum<NGDependency.DependencyTypes>(dependencyNode.Attribute(NodeType).Value, NGDependency.DependencyTypes.Color);
			// The property and module attributes are required, because `.Value` on a missing
			// attribute throws; filename is optional.
			dependency.Property = dependencyNode.Attribute(NodeProperty).Value;
			dependency.Module = dependencyNode.Attribute(NodeModule).Value;
			if (dependencyNode.Attribute(NodeFilename) != null)
			{
				dependency.Filename = dependencyNode.Attribute(NodeFilename).Value;
			}
			// The element's text content becomes the dependency value.
			dependency.Value = dependencyNode.Value;
			return dependency;
		}

		#endregion

		#region Load Xml Data

		private Dictionary<string, NGLayoutStyle> LoadStylesFromXML(XDocument document, string path)
		{
			Dictionary<string, NGLayoutStyle> list = new Dictionary<string, NGLayoutStyle>();

			// Descendants matches style elements at any depth under the root.
			foreach (XElement node in document.Root.Descendants(NodeStyle))
			{
				// The empty catch skips any style with a missing required attribute, such as id,
				// type, preview, initialversion, responsive or url, and the loop moves on to the
				// next node.
				try
				{
					// Only entries whose product attribute equals this exact string are kept.
					if ((node.Attribute(NodeProduct) != null) && (node.Attribute(NodeProduct).Value == "RALTAVIK Pro 8"))
					{
						NGLayoutStyle style = new NGLayoutStyle();
						style.Id = node.Attribute(NodeId).Value;
						style.LayoutType = node.Attribute(NodeType).Value;
						style.Preview = node.Attribute(NodePreview).Value;
						style.InitialVersion = node.Attribute(NodeInitalVersion).Value;
						style.Product = node.Attribute(NodeProduct).Value;
						style.Responsive = NG.StringToBool(node.Attribute(NodeResponisve).Value);
						style.Caption = node.Value;
						if (node.Attribute(NodeAuthor) != null)
						{
							style.Author = node.Attribute(NodeAuthor).Value;
						}

						// The url attribute is taken relative to the list's own path.
						style.Path = NG.CombinePathsUnix(path, node.Attribute(NodeURL).Value);

						// A style by the fixed author needs the "style_"+id permission to be above
						// 0. Any style whose layout type permission is 0 is dropped whatever its
						// author. For example, id "x" with style_x = 0 is denied.
						bool grant = true;
						if (style.Author == "RALTAVIK GmbH & Co. KG")
						{
							grant = (session.GetAppPermission("style_" + style.Id) > 0);
						}
						if (session.GetAppPermission(style.LayoutType) == 0)
						{
							grant = false;
						}
						if (grant)
						{
							// A repeated style id overwrites the earlier entry.
							list[style.Id] = style;
						}
					}
				}
				catch (Exception)
				{
				}
			}
			return list;
		}

		#endregion

		#region ReQueue
		/// <summary>
		/// Reached from the Loading branch only; a state that is still Loading or NotInitialized
		/// invokes no callback.
		/// </summary>
		private void ReQueueLoadStylesFromServer(NGQueuedTask.SuccessDelegate<Dictionary<string, NGLayoutStyle>> success, NGQueuedTask.ErrorDelegate error)
		{
			switch (this.loadState)
			{

				case NGObject.LoadStates.Normal:
					if (success != null) success(this.items);
					break;
				case NGObject.LoadStates.Error:
					if (error != null) error(this.loadError);
					break;
			}
		}

		/// <summary>
		/// The single-style version of the state check above, again reporting the controller-wide
		/// loadError.
		/// </summary>
		private void ReQueueLoadStyleFromServer(NGLayoutStyle style, NGQueuedTask.SuccessDelegate<NGLayoutStyle> success, NGQueuedTask.ErrorDelegate error)
		{
			switch (style.LoadState)
			{

				case NGObject.LoadStates.Normal:
					if (success != null) success(style);
					break;
				case NGObject.LoadStates.Error:
					if (error != null) error(this.loadError);
					break;
			}
		}



		#endregion
	}
}
