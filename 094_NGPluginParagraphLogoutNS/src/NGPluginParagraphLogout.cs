/*
 * Factory and paragraph type for a logout paragraph plugin. The factory takes its display texts
 * from a PluginResources table, gives fixed pack URIs for its images, and builds the editor
 * control with its own Session. The paragraph type is mapped under the name NGPluginParagraph,
 * holds one localized string setting, clones through CloneTo and creates a Preview control.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphLogoutNS {
	public class NGPluginParagraphFactoryLogout : NGPluginFactoryParagraph<NGPluginParagraphLogout> {

        public override string Caption {
            get {
                // The caption is looked up under the key factoryCaption, and the cast expects that
                // entry to be a string.
                return (string)pluginResources["factoryCaption"];
            }
        }
 
        public override string Summary {
            get {
                return (string)pluginResources["factorySummary"];
            }
        }

        public override string Name {
            get {
                return "NGPluginParagraphLogout";
            }
        }
		
        public override string CategoryCaption {
            get {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        protected override string ImageRessourceURL {
            get {
                return "pack://application:,,,/NGPluginParagraphLogout;component/Images/PluginPreview/PluginPreview.png";
            }
        }

		protected override string PreviewRessourceURL { 
			get {
				return "pack://application:,,,/NGPluginParagraphLogout;component/Images/PluginPreview/BigPreview.png"; 
			}
		}

        public override string Author {
			get {
                return "Example Publisher";
            }        
        }

		/// <summary>
		/// Caption, Summary and CategoryCaption all read from this table, which is created with the
		/// factory so that those getters work straight after construction.
		/// </summary>
		PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryLogout ()  {
		}

		public override NGPluginParagraphEditorControl CreateEditorControl() {
			// The editor receives this factory's Session rather than a new one.
			return new EditorControlDefault(Session);
		}
		
		public override string HelpFile { 
			get { 
				return HelpFileHelper; 
			} 
		}
				
		internal static string HelpFileHelper { 
			get { 
				// The path is built from the executing assembly's folder and name, so an assembly
				// named A in folder D gives D\A.chm; the editor's help link also uses this path.
				return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");
			} 
		}
		
		public override string InitialVersion {
			get {
				return "3.0";
			}
		}
	}

	[NGObjectMapped("NGPluginParagraph")]	
	public class NGPluginParagraphLogout : NGPluginParagraph  {

		public const string DomainParagraphLogout = "paragraphlogout";

		public NGPluginParagraphLogout () : base () { 
			// This value matches the string returned by the factory's Name.
			PluginName = "NGPluginParagraphLogout";
		}
		
		/// <summary>
		/// The setting is stored as a localized string property named setting in the
		/// paragraphlogout domain.
		/// </summary>
		[NGObjectMappedProperty("setting", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogout, Localized = true)]
		public string Setting { 
			get; 
			set; 
		}
				
		public override NGObjectMapped Clone () {
			NGPluginParagraphLogout pluginParagraphLogoutClone = new NGPluginParagraphLogout ();
			// A new concrete instance is created first, so the copy made by CloneTo stays a logout
			// paragraph.
			CloneTo (pluginParagraphLogoutClone);
			return pluginParagraphLogoutClone;
		}

		public override FrameworkElement CreatePreview() {
			return new Preview();
		}
	}
}
