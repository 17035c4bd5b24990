/*
 * Builds the list of project templates offered when a new project is created, starting with a
 * localized blank entry and adding one entry for each subfolder whose template.xml is valid. A
 * single lazily created instance loads the list from the ProjectTemplates folder next to the
 * executing assembly when it is first used. LoadTemplates can be called again later to rebuild the
 * list from any folder. Category filtering and the category list are computed on each call from
 * the current Templates list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ZalvaRo.UI.Project
{
    public class NGProjectTemplateController
    {

        /// <summary>
        /// Holds the blank entry first, then the templates read from disk, kept sorted by the
        /// template type's default comparison; it is replaced as a whole on each load.
        /// </summary>
        public List<NGProjectTemplate> Templates { get; private set; }


        private const string FolderTemplates = "ProjectTemplates";
        private const string FilenameTemplateInfo = "template.xml";
        private const string NodeTemplate = "template";
        private const string NodeTemplateFile = "templatefile";
        private const string NodeVersion = "version";
        private const string NodeCaption = "caption";
        private const string NodeSummary = "summary";
        private const string NodeCategory = "category";
        private const string NodeId = "id";
        private const string NodePreview = "preview";
        private const string NodePreviewBig = "previewbig";
        /// <summary>
        /// Only template.xml files whose root carries version="1.0" are accepted.
        /// </summary>
        private const string FileVersion = "1.0";

        private static NGProjectTemplateController instance;

        public static NGProjectTemplateController Instance
        {
            get {
                // Created on first access, which also loads templates from the default folder
                // through the constructor.
                if (instance == null)
                {
                    instance = new NGProjectTemplateController();
                }
                return instance;
            }
        }


        private NGProjectTemplateController()
	    {
            LoadTemplates();
	    }

        /// <summary>
        /// Load templates from default path (execution\ProjectTemplates\)
        /// </summary>
        public void LoadTemplates()
        {
            // The folder is resolved from the executing assembly's location, so it does not depend
            // on the process working directory.
            LoadTemplates(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),FolderTemplates));
        }

        /// <summary>
        /// Load templates from path to a list
        /// </summary>
        /// <param name="path">Root path</param>
        public void LoadTemplates(string path)
        {
            // A new list is built on each call, so templates from an earlier load are dropped.
            Templates = new List<NGProjectTemplate>();
        
            // Insert blank template

            Templates.Add(new NGProjectTemplate { Caption = (string)LanguageResources.Instance["BlankCaption"], Summary=(string)LanguageResources.Instance["BlankSummary"],Id="",Preview="",PreviewBig="",Location="" });
            
            // A missing folder is not an error: the list then holds only the blank template.
            if (Directory.Exists(path))
            {
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    LoadTemplate(subDir);
                    // Sorting runs after every folder, so the list is sorted once the loop ends;
                    // this does not affect the duplicate-Id check, which searches the whole list.
                    Templates.Sort();
                }
            }
        }

        /// <summary>
        /// Filter all project templates by category
        /// </summary>
        /// <param name="category">Category</param>
        public List<NGProjectTemplate> GetTemplatesByCategory(string category)
        {
            List<NGProjectTemplate> filteredList = new List<NGProjectTemplate>();
            
            foreach (NGProjectTemplate template in Templates)
            {
                // Matching uses exact, case-sensitive string equality.
                if (template.Category == category)
                {
                    filteredList.Add(template);
                }
            }

            return filteredList;
        }

        /// <summary>
        /// Get a distinct list of all template categories
        /// </summary>
        public List<string> Categories
        {
            get
            {
                List<string> categories = new List<string>();
                foreach (NGProjectTemplate template in Templates)
                {
                    // Empty categories are skipped and each category appears once, in the order it
                    // is first met in the sorted list.
                    if (template.Category != "" && !categories.Contains(template.Category))
                    {
                        categories.Add(template.Category);
                    }
                }

                return categories;
            }

        }
        
        /// <summary>
        /// Load a project template from a path
        /// </summary>
        private void LoadTemplate(string path)
        {
            string templateXmlFilename = System.IO.Path.Combine(path, FilenameTemplateInfo);
            if (File.Exists(templateXmlFilename))
            {
                XDocument doc;
                try
                {
                    doc = XDocument.Load(templateXmlFilename);
                }
                catch (System.Xml.XmlException)
                {
                    // A template.xml that is not well-formed is skipped silently, and loading
                    // continues with the next folder.
                    return;
                }
                // Both the root element name and its version attribute must match; otherwise the
                // folder is ignored.
                if (doc.Root.Name == NodeTemplate && doc.Root.SafeAttribute(NodeVersion, "") == FileVersion)
                {
                    NGProjectTemplate t = new NGProjectTemplate
                    {
                        Caption = doc.Root.Element(NodeCaption).SafeValue(""),
                        Summary = doc.Root.Element(NodeSummary).SafeValue(""),
                        Category = doc.Root.Element(NodeCategory).SafeValue(""),
                        Id = doc.Root.Element(NodeId).SafeValue(""),
                        Preview = doc.Root.Element(NodePreview).SafeValue(""),
                        PreviewBig = doc.Root.Element(NodePreviewBig).SafeValue(""),
                        TemplateFile = doc.Root.Element(NodeTemplateFile).SafeValue(""),
                        Location = path,
                    };

                    // A template without an Id is dropped, and so is one whose Id is already
                    // listed, so the first folder loaded wins. For example, two folders both
                    // declaring Id "web" yield one entry.
                    if (t.Id != "" && Templates.Find(r => r.Id == t.Id) == null)
                    {
                        Templates.Add(t);
                    }
                }
            }

        }
        

    }
}
